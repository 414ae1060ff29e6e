/*
 * WCF contract for the 2.15.0 operations. These take a DCCredencial instead of a DCLogin, and the
 * list, count and report queries also take a DCEscopo. Most operation names carry a _V2_15_0
 * suffix so they can sit beside the older contract. Bulletins are counted and listed through
 * separate calls, and the list call takes a record range. All eight Rel operations share one
 * filter type and one response type.
 */
using System.ServiceModel;
using CalriLin.V2_15_0.DataContracts;

namespace CalriLin
{
    [ServiceContract]
    public interface ISAPHGestaoServiceWCF_V2_15_0
    {
        /// <summary>
        /// The result holds only a DCErro object, with no other data.
        /// </summary>
        [OperationContract]
        DCTesteCredenciais TesteCredenciais(DCCredencial credencial);


        [OperationContract]
        DCConsultaParametrizacao_V2_15_0 ConsultaParametrizacao_V2_15_0(DCCredencial credencial);


        [OperationContract]
        DCConsultaAcessos ConsultaAcessos(DCCredencial credencial);


        [OperationContract]
        DCConsultaFiltrosEquipes_V2_15_0 ConsultaFiltrosEquipes_V2_15_0(DCCredencial credencial);


        /// <summary>
        /// The escopo sits between the credential and the filter, the same order used by the
        /// chamados, bulletin and report operations.
        /// </summary>
        [OperationContract]
        DCConsultaEquipes_V2_15_0 ConsultaEquipes_V2_15_0(DCCredencial credencial, DCEscopo escopo, DCConsultaEquipes_V2_15_0.FiltroEquipes filtro);


        [OperationContract]
        DCConsultaDetalhesEquipes_V2_15_0 ConsultaDetalhesEquipes_V2_15_0(DCCredencial credencial, int codigoEquipe);


        [OperationContract]
        DCConsultaFilaLigacoes_V2_15_0 ConsultaFilaLigacoes_V2_15_0(DCCredencial credencial, int tipoGrupo);


        [OperationContract]
        DCConsultaPosicoesAtendimento_V2_15_0 ConsultaPosicoesAtendimento_V2_15_0(DCCredencial credencial, int tipoGrupo);


        [OperationContract]
        DCConsultaChamados_V2_15_0 ConsultaChamados_V2_15_0(DCCredencial credencial, DCEscopo escopo, DCConsultaChamados_V2_15_0.FiltroChamados filtro);


        [OperationContract]
        DCConsultaDetalhesChamado_V2_15_0 ConsultaDetalhesChamado_V2_15_0(DCCredencial credencial, int codigoChamado);


        /// <summary>
        /// Takes the same escopo and filter types as ConsultaBoletins_V2_15_0, so a count and a
        /// list can be requested with identical criteria.
        /// </summary>
        [OperationContract]
        DCConsultaQuantidadeBoletins_V2_15_0 ConsultaQuantidadeBoletins_V2_15_0(DCCredencial credencial, DCEscopo escopo, DCFiltroBoletins_V2_15_0 filtro);


        /// <summary>
        /// registroInicial and registroFinal bound the slice of records returned for the given
        /// filter.
        /// </summary>
        [OperationContract]
        DCConsultaBoletins_V2_15_0 ConsultaBoletins_V2_15_0(DCCredencial credencial, DCEscopo escopo, DCFiltroBoletins_V2_15_0 filtro, int registroInicial, int registroFinal);


        /// <summary>
        /// The download is keyed by codigoPaciente, not by a bulletin code.
        /// </summary>
        [OperationContract]
        DCDownloadBoletim_V2_15_0 DownloadBoletim_V2_15_0(DCCredencial credencial, int codigoPaciente);


        /// <summary>
        /// Each Rel operation returns rows of Codigo, Nome, Percentual, Valor and colour, so one
        /// client routine can render any of them.
        /// </summary>
        [OperationContract]
        DCRelatoriosResposta_V2_15_0 RelTotalAtendimentos_V2_15_0(DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro);

        [OperationContract]
        DCRelatoriosResposta_V2_15_0 RelDecisoes_V2_15_0(DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro);

        [OperationContract]
        DCRelatoriosResposta_V2_15_0 RelMissoesPorTipoEquipe_V2_15_0(DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro);

        [OperationContract]
        DCRelatoriosResposta_V2_15_0 RelMissoesPorEquipe_V2_15_0(DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro);

        [OperationContract]
        DCRelatoriosResposta_V2_15_0 RelMissoesPorMotivo_V2_15_0(DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro);

        [OperationContract]
        DCRelatoriosResposta_V2_15_0 RelMissoesPorTipoSocorro_V2_15_0(DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro);

        [OperationContract]
        DCRelatoriosResposta_V2_15_0 RelMissoesPorSexo_V2_15_0(DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro);

        [OperationContract]
        DCRelatoriosResposta_V2_15_0 RelMissoesPorGravidade_V2_15_0(DCCredencial credencial, DCEscopo escopo, DCFiltroRelatorio_V2_15_0 filtro);



    }
}
