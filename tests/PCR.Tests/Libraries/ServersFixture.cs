using StandIn;
using Xunit;

namespace PCR.Tests.Libraries
{
    /// <summary>
    /// Starts the stand-in servers once for all tests of the "servers" collection, from the seed and
    /// with fresh state. Their ports are fixed: no other instance may run meanwhile.
    /// </summary>
    public sealed class ServersFixture : IDisposable
    {
        public const string Broker = "http://127.0.0.1:5081/Broker.svc";
        public const string Despacho = "http://127.0.0.1:5082/PCRService.svc";
        public const string Gestao = "http://127.0.0.1:5083/GestaoService.svc";

        public Servers Servers { get; } = Servers.Start(Path.Combine(AppContext.BaseDirectory, "seed.json"));

        /// <summary>
        /// Admin commands: list, close COD, unregister INSTALACAO.
        /// </summary>
        public string Command(string line) => Servers.Command(line);

        public void Dispose() => Servers.Dispose();
    }

    [CollectionDefinition("servers")]
    public class ServersCollection : ICollectionFixture<ServersFixture>
    {
    }
}
