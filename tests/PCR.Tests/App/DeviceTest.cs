using System.Diagnostics;
using PCR.Tests.Libraries;
using Xunit;

namespace PCR.Tests.App
{
    /// <summary>
    /// Runs the app on a fresh stand-in device, in the device shell's own process as a phone runs it,
    /// with its own storage (so its own installation id), against the stand-in servers.
    /// </summary>
    [Collection("servers")]
    public abstract class DeviceTest : IDisposable
    {
        static readonly DirectoryInfo saida = new DirectoryInfo(AppContext.BaseDirectory);
        /// <summary>
        /// The path climbs five folders from the test output (framework, configuration, bin,
        /// project, tests) to the root, then takes the host's build with the same configuration and
        /// framework folder names.
        /// </summary>
        static readonly string host = Path.Combine(saida.Parent.Parent.Parent.Parent.Parent.FullName,
            "stubs", "AndroidHost", "bin", saida.Parent.Name, saida.Name, "AndroidHost.dll");

        protected readonly ServersFixture servers;
        protected readonly string dados = Directory.CreateTempSubdirectory("pcr-device-").FullName;
        Process device;

        protected DeviceTest(ServersFixture servers)
        {
            this.servers = servers;
            Ligar();
        }

        /// <summary>
        /// Desligar stops any running device first, so one test never drives two devices; abrir
        /// false adds --no-launch, and Ler consumes the startup output up to its first empty line.
        /// </summary>
        protected void Ligar(bool abrir = true, int sdk = 33)
        {
            Desligar();
            var inicio = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var arg in new[] { host, "--data", dados, "--sdk", sdk.ToString() }.Concat(abrir ? [] : new[] { "--no-launch" }))
                inicio.ArgumentList.Add(arg);
            device = Process.Start(inicio);
            // Standard error is read and thrown away so that a full pipe cannot block the device
            // process.
            device.ErrorDataReceived += (s, e) => { };
            device.BeginErrorReadLine();
            Ler();
        }

        string Ler()
        {
            var linhas = new List<string>();
            // An empty line ends a reply; null means the process ended, and the assertion fails
            // with whatever it had printed.
            for (string linha; (linha = device.StandardOutput.ReadLine()) != ""; linhas.Add(linha))
                Assert.True(linha != null, "the device stopped: " + string.Join("\n", linhas));
            return string.Join("\n", linhas);
        }

        protected string Run(string comando)
        {
            device.StandardInput.WriteLine(comando);
            return Ler();
        }

        protected string Tela() => Run("screen");

        protected bool EsperarTela(string texto, double segundos = 15)
        {
            // It sends "screen" about every 200 ms until the text shows up or the deadline passes,
            // then gives false.
            for (var fim = DateTime.Now.AddSeconds(segundos); DateTime.Now < fim; Thread.Sleep(200))
                if (Tela().Contains(texto)) return true;
            return false;
        }

        /// <summary>
        /// A failure reports the current screen as its message.
        /// </summary>
        protected void Esperar(string texto, double segundos = 15) => Assert.True(EsperarTela(texto, segundos), Tela());

        /// <summary>
        /// Walkthrough (on a new device), then registration with the key, from Registrar or Principal;
        /// ends on Principal with the success message closed.
        /// </summary>
        protected void Registrar(string chave, bool novo = true)
        {
            // A new device first shows the walkthrough, which takes two taps to pass.
            if (novo)
            {
                Run("tap btnShookFingerPrints");
                Run("tap btnShookFingerPrints");
            }
            Run("tap btnRegistrar");
            Run("type etChave " + chave);
            Run("tap btnRegistrar");
            Esperar("Registro efetuado com sucesso!");
            Run("dialog Ok");
        }

        void Desligar()
        {
            if (device == null) return;
            device.StandardInput.WriteLine("quit");
            // The device gets 10 seconds to exit after "quit" before it is killed.
            if (!device.WaitForExit(10000)) device.Kill();
            device.Dispose();
        }

        public void Dispose()
        {
            Desligar();
            // The device is stopped first, so it no longer runs on the directory when the
            // directory is deleted with all its contents.
            Directory.Delete(dados, true);
        }
    }
}
