/*
 * Drives the dispatch connector through device registration, lookup, token update and the stages
 * of case 1002 after acceptance. It then checks that unknown keys and unregistered devices are
 * reported through Erro codes instead of exceptions.
 */
using PCRInterfaceService;
using PCRInterfaceService.Enumeradores;
using PCRInterfaceService.V2_16_0.DataContracts;
using Xunit;

namespace PCR.Tests.Libraries
{
    /// <summary>
    /// PCRConnectorWCF against the dispatch stand-in. Each test uses its own installations and case 1002.
    /// </summary>
    [Collection("servers")]
    public class PCRInterfaceServiceTests
    {
        static PCRConnectorWCF Connector() => new PCRConnectorWCF(ServersFixture.Despacho, "", "", 10, 10, 10, 10);

        /// <summary>
        /// Erro?.Codigo is null when Erro is missing, so the assertion fails with a message instead
        /// of throwing a NullReferenceException.
        /// </summary>
        static void AssertErro(eCodigoMensagem codigo, DCErro erro) => Assert.Equal((int)codigo, erro?.Codigo);

        [Fact]
        public void ConnectorRegistersTheDeviceAndTakesACaseThroughItsStages()
        {
            var pcr = Connector();
            Assert.Equal("2.16.0", pcr.VersaoServico());

            // Registers installation "lib-fluxo" with key SP5678, which the lookup, token update
            // and case calls below depend on.
            var registro = pcr.RegistraDispositivo("SP5678", "lib-fluxo");
            Assert.Null(registro.Erro);
            Assert.Equal(("Bruno Lima", "regiao_sp", "Central SP"), (registro.Voluntario.Nome, registro.Voluntario.FCMTopico, registro.Voluntario.Central));
            Assert.Equal("Bruno Lima", pcr.ConsultaDispositivo("lib-fluxo").Voluntario.Nome);
            Assert.Null(pcr.AtualizaRegistroFCM("lib-fluxo", new DCFCMData { Identificador = "lib-fluxo", FCMRegistrationID = "token" }).Erro);

            var aceite = pcr.AceitaPCR("lib-fluxo", 1002);
            Assert.Null(aceite.Erro);
            // The age comes back as text and the sex as a single letter.
            Assert.Equal(("Helena Costa", "58", "F"), (aceite.Info.Paciente.Nome, aceite.Info.Paciente.Idade, aceite.Info.Paciente.Sexo));
            Assert.Equal((-23.5505m, -46.6333m), (aceite.Info.Local.Latitude, aceite.Info.Local.Longitude));
            Assert.Equal(("Pedro Costa", "1133334444"), (aceite.Info.Solicitante, aceite.Info.TelefoneCentral));
            // The three stage calls that follow acceptance of the same case must each return no
            // Erro.
            Assert.Null(pcr.ACaminhoPCR("lib-fluxo", 1002).Erro);
            Assert.Null(pcr.NoLocalPCR("lib-fluxo", 1002).Erro);
            Assert.Null(pcr.ConfirmaPCR("lib-fluxo", 1002).Erro);
        }

        [Fact]
        public void UnknownKeysAndDevicesComeBackInErro()
        {
            var pcr = Connector();
            // The key XX0000 does not exist and "lib-erro" is never registered, so the calls that
            // follow for it, even one with empty token data, report DispositivoNaoRegistrado.
            AssertErro(eCodigoMensagem.ChaveInexistente, pcr.RegistraDispositivo("XX0000", "lib-erro").Erro);
            var consulta = pcr.ConsultaDispositivo("lib-erro");
            AssertErro(eCodigoMensagem.DispositivoNaoRegistrado, consulta.Erro);
            Assert.Equal("Dispositivo não registrado.", consulta.Erro.Mensagem);
            AssertErro(eCodigoMensagem.DispositivoNaoRegistrado, pcr.AtualizaRegistroFCM("lib-erro", new DCFCMData()).Erro);
        }
    }
}
