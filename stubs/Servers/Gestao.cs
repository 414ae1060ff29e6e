// Stands in for the centre's management service (VersaoServico and the 2.12.10, 2.15.0 and 2.18.0
// contracts at one address): users, teams and calls from the seed. Operations no caller uses are
// not served.
using CalriLin;
using CalriLin.V2_12_10.DataContracts;
using CalriLin.V2_15_0.DataContracts;
using CalriLin.V2_18_0.DataContracts;

namespace StandIn
{
    public class GestaoService : ISAPHGestaoServiceWCF, ISAPHGestaoServiceWCF_V2_12_10, ISAPHGestaoServiceWCF_V2_15_0, ISAPHGestaoServiceWCF_V2_18_0
    {
        const string CredencialInvalida = "Usuário ou senha inválidos.";

        readonly Seed seed;

        public GestaoService(Seed seed)
        {
            this.seed = seed;
        }

        bool Valida(string usuario, string senhaCodificada) => seed.Usuarios.Any(u => u.Usuario == usuario && u.SenhaCodificada == senhaCodificada);

        static DCErro ErroCredencial() => new DCErro { Codigo = 1, Mensagem = CredencialInvalida };

        /// <summary>
        /// An empty filter list or name lets everything through.
        /// </summary>
        static bool Filtra(Equipe equipe, string nome, int[] situacao, int[] tipo, int[] tipoChamado) =>
            (string.IsNullOrEmpty(nome) || equipe.Info.Nome.Contains(nome, StringComparison.OrdinalIgnoreCase))
            && Em(situacao, equipe.Situacao) && Em(tipo, equipe.Tipo) && Em(tipoChamado, equipe.TipoChamado);

        static bool Em(int[] lista, int valor) => lista == null || lista.Length == 0 || lista.Contains(valor);

        /// <summary>
        /// The service must match; region and city only when the scope gives them.
        /// </summary>
        static bool NoEscopo(DCEscopo item, int servico, int? regiao, int? cidade) =>
            item.CodServico == servico && (regiao == null || regiao == item.CodRegiao) && (cidade == null || cidade == item.CodCidade);

        public string VersaoServico() => "2.18.0";

        public DCTesteLogin TesteLogin(DCLogin loginInfo) =>
            new DCTesteLogin { Erro = Valida(loginInfo?.Usuario, loginInfo?.SenhaCodificada) ? null : CredencialInvalida };

        public DCConsultaEquipes ConsultaEquipes(DCLogin loginInfo, DCConsultaEquipes.FiltroEquipes filtro)
        {
            if (!Valida(loginInfo?.Usuario, loginInfo?.SenhaCodificada))
                return new DCConsultaEquipes { Erro = CredencialInvalida };
            return new DCConsultaEquipes
            {
                Equipes = seed.Equipes.Where(e => Filtra(e, filtro?.NomeEquipe, filtro?.SituacaoEquipe, filtro?.TipoEquipe, filtro?.TipoChamado))
                    .Select(e => new DCConsultaEquipes.InfoEquipes { Nome = e.Info.Nome, Codigo = e.Info.Codigo, CorR = e.Info.CorR, CorG = e.Info.CorG, CorB = e.Info.CorB, Latitude = e.Info.Latitude, Longitude = e.Info.Longitude })
                    .ToArray()
            };
        }

        public DCTesteCredenciais TesteCredenciais(DCCredencial credencial) =>
            new DCTesteCredenciais { Erro = Valida(credencial?.Usuario, credencial?.SenhaCodificada) ? null : ErroCredencial() };

        DCConsultaEquipes_V2_15_0 Equipes(DCCredencial credencial, int servico, int? regiao, int? cidade, DCConsultaEquipes_V2_15_0.FiltroEquipes filtro)
        {
            if (!Valida(credencial?.Usuario, credencial?.SenhaCodificada))
                return new DCConsultaEquipes_V2_15_0 { Erro = ErroCredencial() };
            return new DCConsultaEquipes_V2_15_0
            {
                Equipes = seed.Equipes.Where(e => NoEscopo(e.Escopo, servico, regiao, cidade) && Filtra(e, filtro?.NomeEquipe, filtro?.SituacaoEquipe, filtro?.TipoEquipe, filtro?.TipoChamado))
                    .Select(e => e.Info).ToArray()
            };
        }

        DCConsultaChamados_V2_15_0 Chamados(DCCredencial credencial, int servico, int? regiao, int? cidade, DCConsultaChamados_V2_15_0.FiltroChamados filtro)
        {
            if (!Valida(credencial?.Usuario, credencial?.SenhaCodificada))
                return new DCConsultaChamados_V2_15_0 { Erro = ErroCredencial() };
            return new DCConsultaChamados_V2_15_0
            {
                Chamados = seed.Chamados.Where(c => NoEscopo(c.Escopo, servico, regiao, cidade) && (c.Transporte ? filtro.ExibirChamadosTransporte : filtro.ExibirChamadosSocorro))
                    .Select(c => c.Info).ToArray()
            };
        }

        public DCConsultaEquipes_V2_15_0 ConsultaEquipes_V2_15_0(DCCredencial credencial, DCEscopo escopo, DCConsultaEquipes_V2_15_0.FiltroEquipes filtro) =>
            Equipes(credencial, escopo.CodServico, escopo.CodRegiao, escopo.CodCidade, filtro);

        public DCConsultaEquipes_V2_15_0 ConsultaEquipes_V2_18_0(DCCredencial credencial, DCEscopo_V2_18_0 escopo, DCConsultaEquipes_V2_15_0.FiltroEquipes filtro) =>
            Equipes(credencial, escopo.CodServico, escopo.CodRegiao, escopo.CodCidade, filtro);

        public DCConsultaChamados_V2_15_0 ConsultaChamados_V2_18_0(DCCredencial credencial, DCEscopo_V2_18_0 escopo, DCConsultaChamados_V2_15_0.FiltroChamados filtro) =>
            Chamados(credencial, escopo.CodServico, escopo.CodRegiao, escopo.CodCidade, filtro);

        public DCConsultaParametrizacao ConsultaParametrizacao(DCLogin l) => throw new NotSupportedException();
        public DCConsultaFiltrosEquipes ConsultaFiltrosEquipes(DCLogin l) => throw new NotSupportedException();
        public DCConsultaDetalhesEquipes ConsultaDetalhesEquipes(DCLogin l, int c) => throw new NotSupportedException();
        public DCConsultaFilaLigacoes ConsultaFilaLigacoes(DCLogin l, int t) => throw new NotSupportedException();
        public DCConsultaPosicoesAtendimento ConsultaPosicoesAtendimento(DCLogin l, int t) => throw new NotSupportedException();
        public DCConsultaChamados ConsultaChamados(DCLogin l, DCConsultaChamados.FiltroChamados f) => throw new NotSupportedException();
        public DCConsultaParametrizacao_V2_15_0 ConsultaParametrizacao_V2_15_0(DCCredencial c) => throw new NotSupportedException();
        public DCConsultaAcessos ConsultaAcessos(DCCredencial c) => throw new NotSupportedException();
        public DCConsultaFiltrosEquipes_V2_15_0 ConsultaFiltrosEquipes_V2_15_0(DCCredencial c) => throw new NotSupportedException();
        public DCConsultaDetalhesEquipes_V2_15_0 ConsultaDetalhesEquipes_V2_15_0(DCCredencial c, int e) => throw new NotSupportedException();
        public DCConsultaFilaLigacoes_V2_15_0 ConsultaFilaLigacoes_V2_15_0(DCCredencial c, int t) => throw new NotSupportedException();
        public DCConsultaPosicoesAtendimento_V2_15_0 ConsultaPosicoesAtendimento_V2_15_0(DCCredencial c, int t) => throw new NotSupportedException();
        public DCConsultaChamados_V2_15_0 ConsultaChamados_V2_15_0(DCCredencial c, DCEscopo e, DCConsultaChamados_V2_15_0.FiltroChamados f) => throw new NotSupportedException();
        public DCConsultaDetalhesChamado_V2_15_0 ConsultaDetalhesChamado_V2_15_0(DCCredencial c, int k) => throw new NotSupportedException();
        public DCConsultaQuantidadeBoletins_V2_15_0 ConsultaQuantidadeBoletins_V2_15_0(DCCredencial c, DCEscopo e, DCFiltroBoletins_V2_15_0 f) => throw new NotSupportedException();
        public DCConsultaBoletins_V2_15_0 ConsultaBoletins_V2_15_0(DCCredencial c, DCEscopo e, DCFiltroBoletins_V2_15_0 f, int i, int n) => throw new NotSupportedException();
        public DCDownloadBoletim_V2_15_0 DownloadBoletim_V2_15_0(DCCredencial c, int p) => throw new NotSupportedException();
        public DCRelatoriosResposta_V2_15_0 RelTotalAtendimentos_V2_15_0(DCCredencial c, DCEscopo e, DCFiltroRelatorio_V2_15_0 f) => throw new NotSupportedException();
        public DCRelatoriosResposta_V2_15_0 RelDecisoes_V2_15_0(DCCredencial c, DCEscopo e, DCFiltroRelatorio_V2_15_0 f) => throw new NotSupportedException();
        public DCRelatoriosResposta_V2_15_0 RelMissoesPorTipoEquipe_V2_15_0(DCCredencial c, DCEscopo e, DCFiltroRelatorio_V2_15_0 f) => throw new NotSupportedException();
        public DCRelatoriosResposta_V2_15_0 RelMissoesPorEquipe_V2_15_0(DCCredencial c, DCEscopo e, DCFiltroRelatorio_V2_15_0 f) => throw new NotSupportedException();
        public DCRelatoriosResposta_V2_15_0 RelMissoesPorMotivo_V2_15_0(DCCredencial c, DCEscopo e, DCFiltroRelatorio_V2_15_0 f) => throw new NotSupportedException();
        public DCRelatoriosResposta_V2_15_0 RelMissoesPorTipoSocorro_V2_15_0(DCCredencial c, DCEscopo e, DCFiltroRelatorio_V2_15_0 f) => throw new NotSupportedException();
        public DCRelatoriosResposta_V2_15_0 RelMissoesPorSexo_V2_15_0(DCCredencial c, DCEscopo e, DCFiltroRelatorio_V2_15_0 f) => throw new NotSupportedException();
        public DCRelatoriosResposta_V2_15_0 RelMissoesPorGravidade_V2_15_0(DCCredencial c, DCEscopo e, DCFiltroRelatorio_V2_15_0 f) => throw new NotSupportedException();
    }
}
