/*
 * Checks how regions stay in step between the app and the servers: a server that forgets the
 * device, a push message that ends the shift, a token sent to each saved server, and the volunteer
 * state after the boot command. Installation ids and tokens are read back from the server's list
 * output.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using PCR.Tests.Libraries;
using Xunit;

namespace PCR.Tests.App
{
    /// <summary>
    /// Jobs 4, 8, 9 and 10: the regions a device is registered in, kept in step with the servers, the
    /// end of a shift, the FCM token and the device's boot.
    /// </summary>
    public class RegiaoTests : DeviceTest
    {
        public RegiaoTests(ServersFixture servers) : base(servers) { }

        /// <summary>
        /// Returns the value part of the "label: value" reply to the token command.
        /// </summary>
        string Token() => Run("token").Split(": ")[1];

        /// <summary>
        /// Captures the word after "instalacao" on this token's list line. If there is no such
        /// line, the failed match yields an empty string, and callers wait until that changes.
        /// </summary>
        string Instalacao(string token) => Regex.Match(servers.Command("list"), @"instalacao (\S+) \S+ chave \S+ token " + token).Groups[1].Value;

        [Fact]
        public void StartupRemovesARegionWhoseServerNoLongerKnowsTheDevice()
        {
            var token = Token();
            Registrar("SP5678");
            Assert.True(SpinWait.SpinUntil(() => Instalacao(token) != "", 10000));
            // The server drops the installation, so the start that follows finds the device
            // unknown.
            servers.Command("unregister " + Instalacao(token));

            Ligar();
            Esperar("não está mais registrado");
            var tela = Tela();
            Assert.Contains("fragments: RegistrarFragment", tela);
            Assert.DoesNotContain("topics: regiao_sp", tela);
        }

        [Fact]
        public void EndOfShiftUnsubscribesTheRegionAndRemovesItsDevices()
        {
            Registrar("RJ1234");
            Run("home");
            // DataEnvio uses the "s" pattern in the invariant culture, so its form does not depend
            // on the machine's settings.
            Run("push regiao_rj {\"DataEnvio\":\"" + DateTime.Now.ToString("s", CultureInfo.InvariantCulture)
                + "\",\"FCMTopico\":\"regiao_rj\",\"TagBroker\":\"rj\",\"Tipo\":\"2\",\"title\":\"Fim do turno\",\"body\":\"Obrigado\"}");
            Assert.True(SpinWait.SpinUntil(() => !Tela().Contains("\"Voluntário Ativo\""), 15000), Tela());
            Assert.DoesNotContain("topics: regiao_rj", Tela());
            Run("open");
            Esperar("fragments: RegistrarFragment");
            Assert.DoesNotContain("Voluntário Ativo", Tela());
        }

        [Fact]
        public void RefreshedTokenGoesToEverySavedServer()
        {
            Registrar("SP1234");
            Registrar("RJ5678", novo: false);

            var token = Token();
            // Exactly two entries must carry the token, one for each registration. Any other count
            // keeps the wait going until it fails.
            Assert.True(SpinWait.SpinUntil(() => Regex.Matches(servers.Command("list"), "token " + token).Count == 2, 10000), servers.Command("list"));
        }

        [Fact]
        public void BootStartsTheServiceActiveOnlyWithARegisteredDevice()
        {
            // Without a registration, the boot command must lead to the inactive state.
            Ligar(abrir: false);
            Run("boot");
            Esperar("\"Voluntário Inativo\"");

            Ligar();
            Registrar("SP1234");
            Ligar(abrir: false);
            Run("boot");
            Esperar("\"Voluntário Ativo\"");
        }
    }
}
