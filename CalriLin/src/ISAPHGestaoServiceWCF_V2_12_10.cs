/*
 * WCF contract for the 2.12.10 operations. Every operation takes a DCLogin, and every result type
 * carries an Erro string next to its data.
 */
using System.ServiceModel;
using CalriLin.V2_12_10.DataContracts;

namespace CalriLin
{
    [ServiceContract]
    public interface ISAPHGestaoServiceWCF_V2_12_10
    {
        [OperationContract]
        DCConsultaParametrizacao ConsultaParametrizacao(DCLogin loginInfo);

        [OperationContract]
        DCConsultaFiltrosEquipes ConsultaFiltrosEquipes(DCLogin loginInfo);

        /// <summary>
        /// The filter is the FiltroEquipes type nested in the result contract, so the request and
        /// response shapes live in one class.
        /// </summary>
        [OperationContract]
        DCConsultaEquipes ConsultaEquipes(DCLogin loginInfo, DCConsultaEquipes.FiltroEquipes filtro);

        [OperationContract]
        DCConsultaDetalhesEquipes ConsultaDetalhesEquipes(DCLogin loginInfo, int CodigoEquipe);

        /// <summary>
        /// tipoGrupo is passed straight through as a plain int; ConsultaPosicoesAtendimento takes
        /// the same argument.
        /// </summary>
        [OperationContract]
        DCConsultaFilaLigacoes ConsultaFilaLigacoes(DCLogin loginInfo, int tipoGrupo);

        [OperationContract]
        DCConsultaPosicoesAtendimento ConsultaPosicoesAtendimento(DCLogin loginInfo, int tipoGrupo);

        [OperationContract]
        DCConsultaChamados ConsultaChamados(DCLogin loginInfo, DCConsultaChamados.FiltroChamados filtro);

        /// <summary>
        /// Returns only an Erro string, so the outcome of the check is carried by that field alone.
        /// </summary>
        [OperationContract]
        DCTesteLogin TesteLogin(DCLogin loginInfo);
    }
}
