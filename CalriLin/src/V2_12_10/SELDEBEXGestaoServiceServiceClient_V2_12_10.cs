/*
 * Typed WCF client proxy for ISAPHGestaoServiceWCF_V2_12_10, built from a binding and endpoint
 * address the caller supplies. Every operation passes its arguments unchanged to ClientBase's
 * Channel and returns the service's reply as it comes, with the DCLogin argument first on every
 * call.
 */
using System.ServiceModel;
using CalriLin.V2_12_10.DataContracts;

namespace CalriLin.V2_12_10
{
    public class SELDEBEXGestaoServiceServiceClient_V2_12_10 : ClientBase<ISAPHGestaoServiceWCF_V2_12_10>, ISAPHGestaoServiceWCF_V2_12_10
    {

        /// <summary>
        /// The binding and address come only from the caller, so both must match how the service
        /// exposes this contract.
        /// </summary>
        public SELDEBEXGestaoServiceServiceClient_V2_12_10(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        public DCTesteLogin TesteLogin(DCLogin loginInfo)
        {
            return base.Channel.TesteLogin(loginInfo);
        }

        /// <summary>
        /// The filter type is nested in the reply contract, so both come from the same
        /// DCConsultaChamados type.
        /// </summary>
        public DCConsultaChamados ConsultaChamados(DCLogin loginInfo, DCConsultaChamados.FiltroChamados filtro)
        {
            return base.Channel.ConsultaChamados(loginInfo, filtro);
        }

        public DCConsultaFiltrosEquipes ConsultaFiltrosEquipes(DCLogin loginInfo)
        {
            return base.Channel.ConsultaFiltrosEquipes(loginInfo);
        }

        public DCConsultaEquipes ConsultaEquipes(DCLogin loginInfo, DCConsultaEquipes.FiltroEquipes filtro)
        {
            return base.Channel.ConsultaEquipes(loginInfo, filtro);
        }

        /// <summary>
        /// CodigoEquipe is forwarded without any range check here, so validation rests with the
        /// service.
        /// </summary>
        public DCConsultaDetalhesEquipes ConsultaDetalhesEquipes(DCLogin loginInfo, int CodigoEquipe)
        {
            return base.Channel.ConsultaDetalhesEquipes(loginInfo, CodigoEquipe);
        }

        /// <summary>
        /// tipoGrupo is forwarded untouched, and its accepted values are decided by the service.
        /// </summary>
        public DCConsultaFilaLigacoes ConsultaFilaLigacoes(DCLogin loginInfo, int tipoGrupo)
        {
            return base.Channel.ConsultaFilaLigacoes(loginInfo, tipoGrupo);
        }

        public DCConsultaParametrizacao ConsultaParametrizacao(DCLogin loginInfo)
        {
            return base.Channel.ConsultaParametrizacao(loginInfo);
        }

        public DCConsultaPosicoesAtendimento ConsultaPosicoesAtendimento(DCLogin loginInfo, int tipoGrupo)
        {
            return base.Channel.ConsultaPosicoesAtendimento(loginInfo, tipoGrupo);
        }
    }
}
