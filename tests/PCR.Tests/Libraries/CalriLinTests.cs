/*
 * Calls the broker client and three versions of the management client against the running servers
 * and checks their answers from the seed data. Refusals, such as an unknown domain or a wrong
 * password, are expected inside each response's Erro field rather than as exceptions.
 */
using System.Net.NetworkInformation;
using System.ServiceModel;
using CalriLin;
using CalriLin.Broker;
using CalriLin.V2_12_10;
using CalriLin.V2_12_10.DataContracts;
using CalriLin.V2_15_0;
using CalriLin.V2_15_0.DataContracts;
using CalriLin.V2_18_0;
using CalriLin.V2_18_0.DataContracts;
using Xunit;

namespace PCR.Tests.Libraries
{
    /// <summary>
    /// The broker and management clients against the stand-ins.
    /// </summary>
    [Collection("servers")]
    public class CalriLinTests
    {
        /// <summary>
        /// One binding and one endpoint serve every version of the management client.
        /// </summary>
        static readonly BasicHttpBinding Binding = new BasicHttpBinding();
        static readonly EndpointAddress Gestao = new EndpointAddress(ServersFixture.Gestao);
        /// <summary>
        /// A valid encoded credential. SenhaErrada differs from it only in the encoded password.
        /// </summary>
        static readonly DCCredencial Credencial = new DCCredencial { Usuario = "gestor", SenhaCodificada = "c2VuaGExMjM=" };
        static readonly DCCredencial SenhaErrada = new DCCredencial { Usuario = "gestor", SenhaCodificada = "errada" };

        /// <summary>
        /// A new broker connector is created for every query.
        /// </summary>
        static DCServidor ConsultaServidor(string dominio) => new BrokerConnectorWCF(ServersFixture.Broker, "", "", 10, 10, 10, 10).ConsultaServidor(dominio);

        /// <summary>
        /// Counts the established TCP connections on this machine to the broker's port, whichever
        /// process holds them.
        /// </summary>
        static int ConexoesAbertasAoBroker() => IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
            .Count(c => c.RemoteEndPoint.Port == new Uri(ServersFixture.Broker).Port && c.State == TcpState.Established);

        [Fact]
        public void BrokerAndManagementClientsAnswerFromTheSeed()
        {
            int abertas = ConexoesAbertasAoBroker();
            var servidor = ConsultaServidor("pcrsp");
            ConsultaServidor("pcrrj");
            // Two queries must not leave more established connections than there were before, so
            // each client's connection must be closed after use.
            Assert.True(ConexoesAbertasAoBroker() <= abertas, "the broker's clients stay open");
            Assert.Null(servidor.Erro);
            // The broker answers with the dispatch address plus the domain as a query string.
            Assert.Equal(("pcrsp", ServersFixture.Despacho + "?dominio=pcrsp", "centralsp"), (servidor.Dominio, servidor.Uri, servidor.Usuario));
            // Senha is encrypted with the user name as the key and decrypts to the seeded
            // password.
            Assert.Equal("senha-sp", PCRCore.Util.Cryptography.DecryptString(servidor.Senha, servidor.Usuario));

            Assert.Equal("2.18.0", new SELDEBEXGestaoServiceServiceClient(Binding, Gestao).VersaoServico());

            var v2_12_10 = new SELDEBEXGestaoServiceServiceClient_V2_12_10(Binding, Gestao);
            // The oldest version takes a DCLogin, which is built here from the same credential
            // fields.
            var login = new DCLogin { Usuario = Credencial.Usuario, SenhaCodificada = Credencial.SenhaCodificada };
            Assert.Null(v2_12_10.TesteLogin(login).Erro);
            Assert.Equal(new[] { 2, 3 }, v2_12_10.ConsultaEquipes(login, new DCConsultaEquipes.FiltroEquipes { NomeEquipe = "usb" }).Equipes.Select(e => e.Codigo));

            var v2_15_0 = new SELDEBEXGestaoServiceServiceClient_V2_15_0(Binding, Gestao);
            Assert.Null(v2_15_0.TesteCredenciais(Credencial).Erro);
            // Scope and filter narrow the seed's teams: service 1 with region 10 gives teams 1 and
            // 2.
            Assert.Equal(new[] { 1, 2 }, v2_15_0.ConsultaEquipes_V2_15_0(Credencial, new DCEscopo { CodServico = 1, CodRegiao = 10 }, new DCConsultaEquipes_V2_15_0.FiltroEquipes()).Equipes.Select(e => e.Codigo));

            var v2_18_0 = new SELDEBEXGestaoServiceServiceClient_V2_18_0(Binding, Gestao);
            var escopo = new DCEscopo_V2_18_0 { CodServico = 1 };
            Assert.Equal(new[] { 3 }, v2_18_0.ConsultaEquipes_V2_18_0(Credencial, escopo, new DCConsultaEquipes_V2_15_0.FiltroEquipes { TipoChamado = new[] { 2 } }).Equipes.Select(e => e.Codigo));
            Assert.Equal(new[] { 5002 }, v2_18_0.ConsultaChamados_V2_18_0(Credencial, escopo, new DCConsultaChamados_V2_15_0.FiltroChamados { ExibirChamadosTransporte = true }).Chamados.Select(c => c.Codigo));
        }

        [Fact]
        public void RefusalsComeBackInErro()
        {
            var servidor = ConsultaServidor("pcrxx");
            Assert.False(string.IsNullOrEmpty(servidor.Erro));
            // The refusal carries no address, so callers must check Erro first.
            Assert.True(string.IsNullOrEmpty(servidor.Uri));

            Assert.NotNull(new SELDEBEXGestaoServiceServiceClient_V2_12_10(Binding, Gestao).TesteLogin(new DCLogin { Usuario = "gestor", SenhaCodificada = "errada" }).Erro);
            Assert.NotNull(new SELDEBEXGestaoServiceServiceClient_V2_15_0(Binding, Gestao).TesteCredenciais(SenhaErrada).Erro);
            var equipes = new SELDEBEXGestaoServiceServiceClient_V2_18_0(Binding, Gestao).ConsultaEquipes_V2_18_0(SenhaErrada, new DCEscopo_V2_18_0 { CodServico = 1 }, new DCConsultaEquipes_V2_15_0.FiltroEquipes());
            Assert.NotNull(equipes.Erro);
            // With wrong credentials the team list is null rather than empty.
            Assert.Null(equipes.Equipes);
        }
    }
}
