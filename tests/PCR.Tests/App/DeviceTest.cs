using Device = Android.Device;
using PCR.Tests.Libraries;
using Xunit;

namespace PCR.Tests.App
{
    /// <summary>
    /// Runs the app on a fresh stand-in device, with its own storage (so its own installation id),
    /// against the stand-in servers.
    /// </summary>
    [Collection("servers")]
    public abstract class DeviceTest : IDisposable
    {
        protected readonly ServersFixture servers;
        protected readonly string dados = Directory.CreateTempSubdirectory("pcr-device-").FullName;
        protected Device device;

        protected DeviceTest(ServersFixture servers)
        {
            this.servers = servers;
            Ligar();
        }

        protected void Ligar(bool abrir = true) => device = Device.Start(typeof(PCRMauiApp.MauiProgram).Assembly, dados, abrir);

        protected string Run(string comando) => device.Run(comando);

        protected string Tela() => device.Screen();

        protected void Esperar(string texto, double segundos = 15) => Assert.True(device.WaitForScreen(texto, segundos), Tela());

        /// <summary>
        /// Walkthrough, then registration with the key; ends on Principal with the success message closed.
        /// </summary>
        protected void Registrar(string chave)
        {
            Run("tap btnShookFingerPrints");
            Run("tap btnShookFingerPrints");
            Run("tap btnRegistrar");
            Run("type etChave " + chave);
            Run("tap btnRegistrar");
            Esperar("Registro efetuado com sucesso!");
            Run("dialog Ok");
        }

        public void Dispose() => device.Stop();
    }
}
