/*
 * Drives the app through commands passed to Run and checks the text that Tela() returns. It covers
 * the walkthrough, registration, the alerts switch, status messages and back navigation. Effects
 * on the server side are read through servers.Command("list"), which is polled with SpinWait where
 * the effect arrives after the screen changes.
 */
using PCR.Tests.Libraries;
using Xunit;

namespace PCR.Tests.App
{
    /// <summary>
    /// Jobs 1, 2, 3, 11, 12 and 13: the app's start, registration, the Principal screen, the status
    /// bar and the back button, on the stand-in device.
    /// </summary>
    public class InicioTests : DeviceTest
    {
        public InicioTests(ServersFixture servers) : base(servers) { }

        [Fact]
        public void WalkthroughStoresItsFlagsAndOpensRegistration()
        {
            Assert.Contains("Abertura1Fragment", Tela());
            // Each tap on btnShookFingerPrints moves the walkthrough one step, and the second tap
            // leaves RegistrarFragment as the only fragment.
            Run("tap btnShookFingerPrints");
            Assert.Contains("fragments: Abertura1Fragment > Abertura1Fragment > Abertura2Fragment", Tela());
            Run("tap btnShookFingerPrints");
            Assert.Contains("fragments: RegistrarFragment", Tela());

            // After Ligar() the walkthrough must not come back, so its completion has to be kept.
            Ligar();
            Assert.Contains("fragments: RegistrarFragment", Tela());
        }

        [Fact]
        public void RegistrationShowsTheVolunteerSubscribesTheRegionAndSendsTheToken()
        {
            // Run("token") answers in the form "label: value", and index 1 after splitting on ": "
            // is the token itself.
            var token = Run("token").Split(": ")[1];
            // The leading space must not stop registration, because the checks below expect the
            // Principal screen.
            Registrar(" SP1234");
            var tela = Tela();
            Assert.Contains("fragments: PrincipalFragment", tela);
            Assert.Contains("tvFone \"(11) 987654321\"", tela);
            Assert.Contains("tvCentral \"Central SP\"", tela);
            Assert.Contains("\"Voluntário Ativo\"", tela);
            Assert.Contains("topics: regiao_sp", tela);
            // The token reaches the server later, so the list is polled for up to 10 s, and on
            // timeout the current list becomes the failure message.
            Assert.True(SpinWait.SpinUntil(() => servers.Command("list").Contains("chave SP1234 token " + token), 10000), servers.Command("list"));
        }

        [Fact]
        public void RegistrationShowsItsErrors()
        {
            Run("tap btnShookFingerPrints");
            Run("tap btnShookFingerPrints");
            Run("tap btnRegistrar");
            // Each pair is a key and the dialog text it must produce: an empty key, a badly formed
            // key, and a well formed key that the server does not know.
            foreach (var (chave, mensagem) in new[] { ("", "Informe o código de ativação"), ("XX99", "Chave invalida"), ("SP0000", "Chave de ativação inexistente.") })
            {
                Run("type etChave " + chave);
                Run("tap btnRegistrar");
                Esperar("\"" + mensagem + "\"");
                Run("dialog Ok");
            }
            // After all three refusals the registration screen is still up and no region topic is
            // subscribed.
            Assert.Contains("RegistrarAcessoFragment", Tela());
            Assert.DoesNotContain("btnRegistrar \"OK\"", Tela());
            Assert.DoesNotContain("topics: regiao_sp", Tela());
        }

        [Fact]
        public void AlertsSwitchAsksBeforeTurningOffAndPrincipalReopensWalkthroughAndRegistration()
        {
            Registrar("SP5678");
            // Turning the switch off asks first: "Não" keeps it checked and "Sim" unchecks it.
            // Turning it back on must open no dialog.
            Run("tap chkMensagemRecebidas");
            Esperar("buttons: [positive \"Sim\"] [negative \"Não\"]");
            Run("dialog Não");
            Assert.Contains("chkMensagemRecebidas \"Receber alertas de PCR\" [checked]", Tela());
            Run("tap chkMensagemRecebidas");
            Run("dialog Sim");
            Assert.DoesNotContain("[checked]", Tela());
            Run("tap chkMensagemRecebidas");
            Assert.Contains("[checked]", Tela());
            Assert.DoesNotContain("dialog:", Tela());

            // btnComoUsar stacks the walkthrough over Principal, and finishing it returns to
            // Principal rather than to registration.
            Run("tap btnComoUsar");
            Assert.Contains("> Abertura1Fragment", Tela());
            Run("tap btnShookFingerPrints");
            Run("tap btnShookFingerPrints");
            Assert.Contains("fragments: PrincipalFragment", Tela());

            Run("tap btnRegistrar");
            Assert.Contains("fragments: PrincipalFragment > RegistrarAcessoFragment", Tela());
            Run("back");
            // The "\n" makes sure PrincipalFragment is now the last fragment listed.
            Assert.Contains("fragments: PrincipalFragment\n", Tela());
            Run("back");
            Assert.Contains("activities: none", Tela());
        }

        [Fact]
        public void StatusBarShowsGpsOffMissingPermissionAndNoInternet()
        {
            Registrar("SP1234");
            Ligar();
            Run("gps off");
            Esperar("txt_gps \"Ative o GPS.\"");
            Run("gps on");
            // GPS is on again but the permission is off, so after home and open the status bar
            // must show the permission message instead.
            Run("perm android.permission.ACCESS_FINE_LOCATION off");
            Run("home");
            Run("open");
            Esperar("txt_gps \"Ative a permissão do GPS\"");

            Run("net off");
            Run("tap btnRegistrar");
            Run("type etChave SP5678");
            Run("tap btnRegistrar");
            Esperar("txt_internet \"Sem Conexão!\"");
            // With the network off, registering SP5678 must never reach the server's list for this
            // device's token.
            Assert.DoesNotContain("chave SP5678 token " + Run("token").Split(": ")[1], servers.Command("list"));
        }
    }
}
