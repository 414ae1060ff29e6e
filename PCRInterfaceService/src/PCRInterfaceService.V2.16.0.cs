using PCRInterfaceService.V2_16_0.DataContracts;
using System.ServiceModel;

namespace PCRInterfaceService
{
    /// <summary>
    /// Version-independent contract, kept apart from the versioned operations.
    /// </summary>
    [ServiceContract]
    public interface IPCRServiceWCF
    {
        [OperationContract]
        string VersaoServico();
    }

    /// <summary>
    /// The operation names and parameter names form the wire contract and must match the service's
    /// exactly.
    /// </summary>
    [ServiceContract]
    public interface IPCRServiceWCF_V2_16_0
    {
        /// <summary>
        /// Only registration takes the key; every later call identifies the device by instalacao
        /// alone.
        /// </summary>
        [OperationContract]
        DCRespRegistraDispositivo RegistraDispositivo(string chave, string instalacao);

        [OperationContract]
        DCRespConsultaDispositivo ConsultaDispositivo(string instalacao);

        [OperationContract]
        DCRespGenericaPCR AtualizaRegistroFCM(string instalacao, DCFCMData fcm);

        [OperationContract]
        DCRespGenericaPCR ConfirmaPCR(string instalacao, int codPaciente);

        [OperationContract]
        DCRespGenericaPCR RecusaPCR(string instalacao, int codPaciente);

        /// <summary>
        /// O usuário já tem o dispositivo cadastrado e as notificações já foram direcionadas para o dispositivo.
        /// Quando primeiro usuário aceita o pedido de PCR, deve primeiro ser consultada base de dados para verificar 
        /// se outro usuário aceitou o pedido e qual distância de outros pedidos estão em tela.
        /// 
        /// Caso o cidadão aceite o pedido primeiro que qualquer outro cidadão, a base deve seguir o seguinte processo:
        /// Bloquear temporariamente outros cidadãos de aceitar o pedido
        /// 
        /// Enviar notificação, direcionando aos demais cidadãos a notificação de desativaçao do botão de aceitar/negar o pedido atual de PCR
        /// 
        /// Gravar a aceitação do primeiro cidadão, 
        /// Realizar processamento para pedidos online como endereçamento, criação de link de rastreamento, etc
        /// </summary>
        [OperationContract]
        DCRespAceitaPCR AceitaPCR(string instalacao, int codPaciente);

        /// <summary>
        /// The alert answers use the same pair of arguments, the device installation and the
        /// patient code. The service can refuse an answer that comes out of order with
        /// PCRErroDeFluxo.
        /// </summary>
        [OperationContract]
        DCRespGenericaPCR ACaminhoPCR(string instalacao, int codPaciente);

        [OperationContract]
        DCRespGenericaPCR DesistePCR(string instalacao, int codPaciente);

        [OperationContract]
        DCRespGenericaPCR NoLocalPCR(string instalacao, int codPaciente);
    }
}
