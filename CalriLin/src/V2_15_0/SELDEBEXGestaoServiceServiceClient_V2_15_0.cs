/*
 * Exposes the ISAPHGestaoServiceWCF_V2_15_0 operations through a WCF client proxy built on
 * ClientBase. Each method passes its arguments unchanged to the matching operation on the base
 * class's Channel and returns the service's reply, with no checks, caching or conversion in
 * between. The only state is the channel held by ClientBase, so every call goes out over the
 * binding and address given to the constructor. Every operation takes a DCCredencial first, and
 * several queries and all reports also take a DCEscopo and a filter.
 */
using CalriLin.V2_15_0.DataContracts;
using System.ServiceModel;

namespace CalriLin.V2_15_0
{
    /// <summary>
    /// Derives from ClientBase of the contract and also implements that contract, so an instance
    /// can be used wherever ISAPHGestaoServiceWCF_V2_15_0 is expected.
    /// </summary>
    public class SELDEBEXGestaoServiceServiceClient_V2_15_0 : ClientBase<ISAPHGestaoServiceWCF_V2_15_0>, ISAPHGestaoServiceWCF_V2_15_0
    {
        /// <summary>
        /// The binding and address given here serve every later call; ClientBase opens the channel
        /// on the first operation call if Open was not called before.
        /// </summary>
        public SELDEBEXGestaoServiceServiceClient_V2_15_0( System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress) { }

        /// <summary>
        /// The proxy catches nothing, so service faults and communication errors reach the caller
        /// as WCF exceptions, here and in every method below.
        /// </summary>
        public DCTesteCredenciais TesteCredenciais( DCCredencial credencial)
            => Channel.TesteCredenciais(credencial);

        public DCConsultaParametrizacao_V2_15_0 ConsultaParametrizacao_V2_15_0( DCCredencial credencial)
            => Channel.ConsultaParametrizacao_V2_15_0(credencial);

        public DCConsultaAcessos ConsultaAcessos(DCCredencial credencial)
            => Channel.ConsultaAcessos(credencial);

        public DCConsultaFiltrosEquipes_V2_15_0 ConsultaFiltrosEquipes_V2_15_0( DCCredencial credencial)
            => Channel.ConsultaFiltrosEquipes_V2_15_0(credencial);

        public DCConsultaEquipes_V2_15_0 ConsultaEquipes_V2_15_0( DCCredencial credencial, DCEscopo escopo, DCConsultaEquipes_V2_15_0.FiltroEquipes filtro)
            => Channel.ConsultaEquipes_V2_15_0(credencial, escopo, filtro);

        public DCConsultaDetalhesEquipes_V2_15_0 ConsultaDetalhesEquipes_V2_15_0( DCCredencial credencial,  int codigoEquipe)
            => Channel.ConsultaDetalhesEquipes_V2_15_0(credencial, codigoEquipe);

        public DCConsultaFilaLigacoes_V2_15_0 ConsultaFilaLigacoes_V2_15_0( DCCredencial credencial,  int tipoGrupo)
            => Channel.ConsultaFilaLigacoes_V2_15_0(credencial, tipoGrupo);

        public DCConsultaPosicoesAtendimento_V2_15_0 ConsultaPosicoesAtendimento_V2_15_0( DCCredencial credencial,  int tipoGrupo)
            => Channel.ConsultaPosicoesAtendimento_V2_15_0(credencial, tipoGrupo);

        public DCConsultaChamados_V2_15_0 ConsultaChamados_V2_15_0( DCCredencial credencial, DCEscopo escopo, DCConsultaChamados_V2_15_0.FiltroChamados filtro)
            => Channel.ConsultaChamados_V2_15_0(credencial, escopo, filtro);

        public DCConsultaDetalhesChamado_V2_15_0 ConsultaDetalhesChamado_V2_15_0( DCCredencial credencial,  int codigoChamado)
            => Channel.ConsultaDetalhesChamado_V2_15_0(credencial, codigoChamado);

        /// <summary>
        /// Takes the same escopo and filter types as ConsultaBoletins_V2_15_0, so one pair of
        /// values can be sent to both calls.
        /// </summary>
        public DCConsultaQuantidadeBoletins_V2_15_0 ConsultaQuantidadeBoletins_V2_15_0( DCCredencial credencial, DCEscopo escopo, DCFiltroBoletins_V2_15_0 filtro)
            => Channel.ConsultaQuantidadeBoletins_V2_15_0(credencial, escopo, filtro);

        /// <summary>
        /// registroInicial and registroFinal are forwarded untouched; neither their order nor their
        /// range is checked here.
        /// </summary>
        public DCConsultaBoletins_V2_15_0 ConsultaBoletins_V2_15_0( DCCredencial credencial, DCEscopo escopo, DCFiltroBoletins_V2_15_0 filtro, int registroInicial, int registroFinal)
            => Channel.ConsultaBoletins_V2_15_0(credencial, escopo, filtro, registroInicial, registroFinal);

        public DCDownloadBoletim_V2_15_0 DownloadBoletim_V2_15_0( DCCredencial credencial,  int codigoPaciente)
            => Channel.DownloadBoletim_V2_15_0(credencial, codigoPaciente);

        /// <summary>
        /// This and each report method below share one signature and the return type
        /// DCRelatoriosResposta_V2_15_0, differing only in which service operation receives the
        /// call.
        /// </summary>
        public DCRelatoriosResposta_V2_15_0 RelTotalAtendimentos_V2_15_0( DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro)
            => Channel.RelTotalAtendimentos_V2_15_0(credencial, escopo, filtro);

        public DCRelatoriosResposta_V2_15_0 RelDecisoes_V2_15_0( DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro)
            => Channel.RelDecisoes_V2_15_0(credencial, escopo, filtro);

        public DCRelatoriosResposta_V2_15_0 RelMissoesPorTipoEquipe_V2_15_0( DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro)
            => Channel.RelMissoesPorTipoEquipe_V2_15_0(credencial, escopo, filtro);

        public DCRelatoriosResposta_V2_15_0 RelMissoesPorEquipe_V2_15_0( DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro)
            => Channel.RelMissoesPorEquipe_V2_15_0(credencial, escopo, filtro);

        public DCRelatoriosResposta_V2_15_0 RelMissoesPorMotivo_V2_15_0( DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro)
            => Channel.RelMissoesPorMotivo_V2_15_0(credencial, escopo, filtro);

        public DCRelatoriosResposta_V2_15_0 RelMissoesPorTipoSocorro_V2_15_0( DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro)
            => Channel.RelMissoesPorTipoSocorro_V2_15_0(credencial, escopo, filtro);

        public DCRelatoriosResposta_V2_15_0 RelMissoesPorSexo_V2_15_0( DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro)
            => Channel.RelMissoesPorSexo_V2_15_0(credencial, escopo, filtro);

        /// <summary>
        /// The class must implement every interface member, so any report operation added to the
        /// contract needs a matching forwarder like this one.
        /// </summary>
        public DCRelatoriosResposta_V2_15_0 RelMissoesPorGravidade_V2_15_0( DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro)
            => Channel.RelMissoesPorGravidade_V2_15_0(credencial, escopo, filtro);
    }
}
