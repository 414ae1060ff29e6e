using System.Globalization;
using PCR.Tests.Libraries;
using Xunit;

namespace PCR.Tests.App
{
    /// <summary>
    /// Jobs 5, 6, 7 and 12: an alert pushed to the region, accepted into a case that runs its steps.
    /// The volunteer stands about 60 m from the seed's cases in São Paulo.
    /// </summary>
    public class AlertaTests : DeviceTest
    {
        public AlertaTests(ServersFixture servers) : base(servers)
        {
            Registrar("SP1234");
            Run("gps -23.5610 -46.6560");
        }

        /// <summary>
        /// Case codes 1005 and 1006 have their own spots, and every other code falls back to
        /// -23.5614,-46.6559, which is the marker the first test expects for case 1001.
        /// </summary>
        static string Caso(int codigo) => codigo switch { 1005 => "-23.5610,-46.6555", 1006 => "-23.5612,-46.6562", _ => "-23.5614,-46.6559" };

        /// <summary>
        /// The double braces are escaped braces of the JSON, and every value goes as a string;
        /// idadeSegundos backdates DataEnvio, so 300 sends a message already five minutes old.
        /// </summary>
        protected string Push(int codigo, int tipo = 1, int raio = 2000, int expiraSegundos = 120, double idadeSegundos = 0)
        {
            var local = Caso(codigo).Split(',');
            // The "s" pattern gives yyyy-MM-ddTHH:mm:ss from local time, with no time zone.
            var envio = DateTime.Now.AddSeconds(-idadeSegundos).ToString("s", CultureInfo.InvariantCulture);
            return Run($"push regiao_sp {{\"DataEnvio\":\"{envio}\",\"Latitude\":\"{local[0]}\",\"Longitude\":\"{local[1]}\",\"Raio\":\"{raio}\","
                + $"\"TempoExpiraPCR\":\"{expiraSegundos}\",\"TagBroker\":\"sp\",\"FCMTopico\":\"regiao_sp\",\"CodPaciente\":\"{codigo}\",\"Tipo\":\"{tipo}\","
                + "\"title\":\"PCR\",\"body\":\"Parada cardíaca perto de você\"}");
        }

        [Fact]
        public void AcceptedAlertRunsTheCaseStepsAndNeedsTwoBackPresses()
        {
            Push(1001);
            Esperar("dialog: \"True PCR\"");
            Esperar("actions: Sim, Não");
            // The alarm is expected to sound while the alert is being asked, and to stop once it
            // is accepted.
            Assert.Contains("alarm: on", Tela());
            Run("dialog Sim");
            Esperar("tvNomePaciente \"José da Silva\"");
            var tela = Tela();
            Assert.Contains("tvInformacoesPaciente \"67, Masculino\"", tela);
            Assert.Contains("tvSolicitante \"Solicitado por Maria da Silva\"", tela);
            Assert.Contains("tvEndereco \"Av. Paulista, 1000 - Bela Vista, São Paulo\"", tela);
            Assert.Contains("markers [-23.5614,-46.6559]", tela);
            Assert.Contains("\"Você aceitou uma PCR\"", tela);
            Assert.Contains("alarm: off", Tela());

            // The same button goes first from accepted to en route, and then to on site, after
            // which it is gone.
            Run("tap btnNoLocalACaminho");
            Esperar("btnNoLocalACaminho \"Estou no local\"");
            Esperar("\"Estou a caminho\"");
            Run("tap btnLigarCentral");
            // Calling the centre leaves the app for an external dial intent, and "open" brings the
            // app back before the next tap.
            Assert.Contains("external: android.intent.action.CALL tel:1133334444", Tela());
            Run("open");
            Run("tap btnNoLocalACaminho");
            Esperar("\"Estou no local\" [ongoing]");
            Assert.DoesNotContain("btnNoLocalACaminho", Tela());
            Assert.Contains("caso 1001 pcrsp aberto NoLocal titular", servers.Command("list"));
            // While a case is on site, a new alert for case 1097 must raise no dialog.
            Push(1097);
            Run("wait 1");
            Assert.DoesNotContain("dialog:", Tela());

            Run("back");
            Assert.Contains("Aperta em voltar novamente para fechar o aplicativo.", Tela());
            Run("back");
            Assert.Contains("activities: none", Tela());
        }

        [Fact]
        public void AcceptedFromTheNotificationTheCaseEndsWhenTheCentreClosesIt()
        {
            Run("home");
            Push(1005);
            Esperar("actions: Sim, Não");
            Run("notification Sim");
            Esperar("tvNomePaciente", 20);
            servers.Command("close 1005");
            Esperar("dialog: \"PCR Encerrada\"", 20);
            Assert.Contains("fragments: PrincipalFragment", Tela());
            Assert.Contains("\"PCR Finalizado\"", Tela());
        }

        [Fact]
        public void GivingUpAsksThenFreesTheCase()
        {
            // The alert expires after 8 seconds and the test waits 9, so an accepted case is
            // expected to outlive its alert's expiry.
            Push(1006, expiraSegundos: 8);
            Esperar("dialog: \"True PCR\"");
            Esperar("actions: Sim, Não");
            Run("dialog Sim");
            Esperar("tvNomePaciente");
            Run("wait 9");
            Assert.Contains("\"Você aceitou uma PCR\"", Tela());
            Run("tap btnDesistir");
            Assert.Contains("\"Tem certeza que deseja desistir?\"", Tela());
            Run("dialog Não");
            Assert.Contains("tvNomePaciente", Tela());
            Run("tap btnDesistir");
            Run("dialog Sim");
            Esperar("dialog: \"PCR Encerrada\"");
            Assert.Contains("fragments: PrincipalFragment", Tela());
            Assert.Contains("caso 1006 pcrsp aberto Livre titular -", servers.Command("list"));
        }

        [Fact]
        public void DeclinedOrUnansweredAlertThanksAndIsNotOfferedAgain()
        {
            // On Android 12; a second alert while the first is asked is declined at once.
            Ligar(sdk: 31);
            // Ligar started a new device process on the same data directory, so the registration
            // is kept, but the position has to be set again.
            Run("gps -23.5610 -46.6560");
            Push(1098);
            Esperar("dialog: \"True PCR\"");
            Push(1097);
            Esperar("\"Obrigado por sua colaboração.\"");
            Run("dialog Ok");
            Run("dialog Não");
            Esperar("\"Obrigado por sua colaboração.\"");
            Run("dialog Ok");
            // Case 1098 was declined a moment ago, so pushing it again must raise nothing.
            Push(1098);
            Run("wait 1");
            Assert.DoesNotContain("dialog:", Tela());

            // This alert expires in 2 seconds without an answer and should still end in the thanks
            // message.
            Push(1099, expiraSegundos: 2);
            Esperar("dialog: \"True PCR\"");
            Esperar("\"Obrigado por sua colaboração.\"", 10);
        }

        [Fact]
        public void AlertsOutOfRangeExpiredOrWithAlertsOffAreIgnored()
        {
            // The volunteer stands about 60 m away, so a 10 m range keeps this alert out; the next
            // ones are too old (300 s against a 120 s expiry), sent with GPS off, and sent with
            // alerts turned off.
            Push(1097, raio: 10);
            Run("gps off");
            Esperar("txt_gps \"Ative o GPS.\"");
            Run("gps on");
            Push(1097, idadeSegundos: 300);
            Run("gps off");
            Push(1097);
            Run("gps on");
            Run("tap chkMensagemRecebidas");
            Run("dialog Sim");
            Push(1097);
            // After six seconds, none of the four pushes may have raised a dialog, notification
            // actions or the alarm.
            Run("wait 6");
            Assert.DoesNotContain("dialog:", Tela());
            Assert.DoesNotContain("actions: Sim, Não", Tela());
            Assert.Contains("alarm: off", Tela());
        }
    }
}
