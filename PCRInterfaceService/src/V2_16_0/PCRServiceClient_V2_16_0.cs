/*
 * Gives the app typed calls for device registration and for each step of a case, keyed by
 * installation id; nothing is checked or cached on this side, so failures come back in the
 * answer's Erro or as WCF exceptions.
 */
using PCRInterfaceService.V2_16_0.DataContracts;
using System.ServiceModel;

namespace PCRInterfaceService.V2_16_0
{
    /// <summary>
    /// Client of the 2.16.0 contract; each operation hands its arguments unchanged to the channel.
    /// </summary>
    public class PCRServiceClient_V2_16_0 : ClientBase<IPCRServiceWCF_V2_16_0>, IPCRServiceWCF_V2_16_0
    {
        /// <summary>
        /// Binding and address stay fixed for the client's life; ClientBase opens the channel on
        /// the first call.
        /// </summary>
        public PCRServiceClient_V2_16_0(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        public DCRespRegistraDispositivo RegistraDispositivo(string chave, string instalacao) => base.Channel.RegistraDispositivo(chave, instalacao);

        public DCRespConsultaDispositivo ConsultaDispositivo(string instalacao) => base.Channel.ConsultaDispositivo(instalacao);

        public DCRespGenericaPCR AtualizaRegistroFCM(string instalacao, DCFCMData fcm) => base.Channel.AtualizaRegistroFCM(instalacao, fcm);

        public DCRespGenericaPCR ConfirmaPCR(string instalacao, int codPaciente) => base.Channel.ConfirmaPCR(instalacao, codPaciente);

        public DCRespGenericaPCR RecusaPCR(string instalacao, int codPaciente) => base.Channel.RecusaPCR(instalacao, codPaciente);

        /// <summary>
        /// Only AceitaPCR returns the case details; the other case steps return the generic answer.
        /// </summary>
        public DCRespAceitaPCR AceitaPCR(string instalacao, int codPaciente) => base.Channel.AceitaPCR(instalacao, codPaciente);

        public DCRespGenericaPCR ACaminhoPCR(string instalacao, int codPaciente) => base.Channel.ACaminhoPCR(instalacao, codPaciente);

        public DCRespGenericaPCR DesistePCR(string instalacao, int codPaciente) => base.Channel.DesistePCR(instalacao, codPaciente);

        public DCRespGenericaPCR NoLocalPCR(string instalacao, int codPaciente) => base.Channel.NoLocalPCR(instalacao, codPaciente);
    }
}
