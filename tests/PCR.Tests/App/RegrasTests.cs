/*
 * Exercises the app's core classes directly: the server cache behind Broker, the mapping of
 * service error codes to exceptions, a data conversion, failed saves, error callbacks of
 * background tasks, case expiry, the bounded list of patient codes and the MAUI app's start. Each
 * test runs on a new instance whose constructor loads settings and an empty MemoryStorage into the
 * static facades. Broker lookups reach the servers of the shared "servers" collection.
 */
using PCR.Tests.Libraries;
using PCRCore;
using PCRCore.BLL;
using PCRCore.BLL.Settings;
using PCRCore.DTO;
using PCRCore.Exceptions;
using PCRCore.Extensions;
using PCRCore.Facades;
using PCRCore.Servicos;
using PCRCore.Util;
using PCRInterfaceService.V2_16_0.DataContracts;
using Xunit;

namespace PCR.Tests.App
{
    /// <summary>
    /// Rules of the app's core that its jobs rest on, run on its own classes with storage in memory.
    /// </summary>
    [Collection("servers")]
    public class RegrasTests
    {
        static AppSettings Settings => SettingsManager.Settings;

        public RegrasTests()
        {
            SettingsManager.InicializaSettingsManager();
            // xUnit builds a new instance for each test, so every test starts with empty storage
            // in the static facade.
            FacadeStorageProvider.Carrega(new MemoryStorage());
        }

        /// <summary>
        /// Stores a one-entry server list for the domain, with the validity that the test chooses.
        /// </summary>
        static void Cache(string dominio, string uri, DateTime validade) =>
            Broker.SalvaTodaListaServidor(new List<ServidorEFCM> { new ServidorEFCM(dominio, "u", "p", uri, validade, "topico") });

        [Fact]
        public void BrokerAnswersFromItsCacheUntilTheEntryExpires()
        {
            // A still valid entry is returned as stored, without asking the broker.
            Cache("pcrsp", "http://cache.invalid/", DateTime.Now.AddMinutes(5));
            Assert.Equal("http://cache.invalid/", Broker.RecuperaServidorDominio("pcrsp", false).Uri);

            // Passing true asks the broker even while the entry is valid, and the password comes
            // back readable.
            var atual = Broker.RecuperaServidorDominio("pcrsp", true);
            Assert.StartsWith(ServersFixture.Despacho, atual.Uri);
            Assert.Equal(("centralsp", "senha-sp"), (atual.UserName, atual.Password));

            // An expired entry is fetched again with a new validity of BrokerPrazoEmMinutos from
            // now. With a term of 60, it must end later than now plus 59 minutes.
            Cache("pcrsp", "http://cache.invalid/", DateTime.Now.AddMinutes(-1));
            var renovado = Broker.RecuperaServidorDominio("pcrsp", false);
            Assert.StartsWith(ServersFixture.Despacho, renovado.Uri);
            Assert.True(renovado.Validade > DateTime.Now.AddMinutes(Settings.BrokerPrazoEmMinutos - 1));

            // RecuperarServidor refreshes an expired saved server: it keeps the domain and takes
            // the broker's address and password.
            FacadeStorageProvider.Salvar(new ServidorDTO("pcrsp", "u", "p", "http://cache.invalid/", DateTime.Now.AddMinutes(-1)));
            var salvo = Broker.RecuperarServidor();
            Assert.Equal(("pcrsp", "senha-sp"), (salvo.Dominio, salvo.Password));
            Assert.StartsWith(ServersFixture.Despacho, salvo.Uri);
        }

        [Fact]
        public void BrokerRefusesEmptyAndUnknownDomains()
        {
            Assert.Throws<ServidorException>(() => Broker.RecuperaServidorDominio("", false));
            // An unknown domain fails with the message from the settings.
            var erro = Assert.Throws<ServidorException>(() => Broker.RecuperaServidorDominio("pcrxx", false));
            Assert.Equal(Settings.ServidorException, erro.Message);
        }

        /// <summary>
        /// Exact types are compared, so a subclass would not pass. Codes 102 and 103 share
        /// PcrException, while 300 and 0 become ErroException.
        /// </summary>
        [Theory]
        [InlineData(100, typeof(ValidationException))]
        [InlineData(101, typeof(CredencialException))]
        [InlineData(102, typeof(PcrException))]
        [InlineData(103, typeof(PcrException))]
        [InlineData(300, typeof(ErroException))]
        [InlineData(0, typeof(ErroException))]
        public void ServiceErrorCodesBecomeTheirExceptions(int codigo, Type excecao)
        {
            var erro = Assert.ThrowsAny<Exception>(() => ExceptionHandler.LancarExcecoesEnumerador(new DCErro { Codigo = codigo, Mensagem = "m" }));
            Assert.Equal(excecao, erro.GetType());
            Assert.Equal("m", erro.Message);
        }

        [Fact]
        public void AcceptedCaseConvertsAPatientWithoutSex()
        {
            // The patient has no Sexo set, and the conversion must still succeed.
            var aceite = new DCRespAceitaPCR { Info = new DCInfoPCR { Paciente = new DCPaciente { Nome = "Ana", Idade = "40" } } }.ParaAceitaPCRDTO();
            Assert.Equal("Ana", aceite.InformacoesPCR.Paciente.Nome);
        }

        [Fact]
        public void UpdateOfTheCaseReportsAFailedSave()
        {
            var armazenamento = new MemoryStorage();
            FacadeStorageProvider.Carrega(armazenamento);
            // The entry is saved while saving still works, so only the update meets the failure.
            FacadeStorageProvider.Salvar(new PCREmAtendimento("pcrsp", 1, null, DateTime.Now));
            armazenamento.FalharAoSalvar = true;
            Assert.False(FacadeStorageProvider.Atualizar(new PCREmAtendimento("pcrsp", 1, null, DateTime.Now)));
        }

        [Fact]
        public async Task DomainTaskHandsCredentialFailuresOnWithTheDomain()
        {
            var falha = new TaskCompletionSource<(string, string)>();
            // The domain function throws CredencialException, and the callback in eighth position
            // must receive its message together with the domain given to ExecuteDominio.
            new BackGroundTask(null, (ct, dominio) => throw new CredencialException("m"), null, null, null, null, null,
                (mensagem, dominio) => falha.SetResult((mensagem, dominio)), null).ExecuteDominio("pcrsp");
            // A TaskCompletionSource with a 5 s limit catches the callback, whichever thread runs
            // it.
            Assert.Equal(("m", "pcrsp"), await falha.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public void CaseInProgressExpiresADayAfterAcceptance()
        {
            // Expiry starts at 24 hours: 23.9 hours after acceptance the case is still valid, and
            // at exactly 24 hours it has expired.
            Assert.False(new PCREmAtendimento("pcrsp", 1, null, DateTime.Now.AddHours(-23.9)).Expirado);
            Assert.True(new PCREmAtendimento("pcrsp", 1, null, DateTime.Now.AddHours(-24)).Expirado);
        }

        [Fact]
        public void PatientListRemembersCodesAndDropsTheOldestAtItsLimit()
        {
            Assert.False(FacadePushNotifications.ExisteCodigoPaciente(7));
            // Filling codes 1 to TamanhoListaCodPaciente reaches the limit. With a limit of 5,
            // adding 6 leaves codes 2 to 6 and drops 1.
            for (int codigo = 1; codigo <= Settings.TamanhoListaCodPaciente; codigo++)
                FacadePushNotifications.AddPacienteLista(codigo);
            Assert.True(FacadePushNotifications.ExisteCodigoPaciente(1));

            FacadePushNotifications.AddPacienteLista(Settings.TamanhoListaCodPaciente + 1);
            var lista = FacadeStorageProvider.Recuperar<List<int>>(Settings.KeyListaCodPaciente);
            Assert.Equal(Settings.TamanhoListaCodPaciente, lista.Count);
            Assert.False(FacadePushNotifications.ExisteCodigoPaciente(1));
            Assert.True(FacadePushNotifications.ExisteCodigoPaciente(Settings.TamanhoListaCodPaciente + 1));
        }

        [Fact]
        public void MainApplicationBuildsTheMauiApp()
        {
            var dados = Directory.CreateTempSubdirectory("pcr-device-").FullName;
            // The device starts with launch: false, yet the MAUI application and its IApplication
            // service must already exist.
            var aparelho = Android.Device.Start(typeof(PCRMauiApp.MauiProgram).Assembly, dados, launch: false);
            Assert.IsType<PCRMauiApp.Platforms.Android.MainApplication>(Microsoft.Maui.MauiApplication.Current);
            Assert.IsType<PCRMauiApp.App>(Microsoft.Maui.MauiApplication.Current.Services.GetService(typeof(Microsoft.Maui.IApplication)));
            aparelho.Stop();
            Directory.Delete(dados, true);
        }
    }
}
