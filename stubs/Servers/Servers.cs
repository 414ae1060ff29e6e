// Starts the stand-ins of the centres' servers (broker, dispatch, management) in this process, each
// on its own loopback address from the seed, and runs the admin commands.
using SoapCore;

namespace StandIn
{
    public sealed class Servers : IDisposable
    {
        readonly WebApplication app;
        readonly Estado estado;

        Servers(WebApplication app)
        {
            this.app = app;
            estado = app.Services.GetRequiredService<Estado>();
        }

        public static Servers Start(string seedPath)
        {
            var seed = Seed.Load(seedPath);
            Uri broker = new Uri(seed.Broker), despacho = new Uri(seed.Despacho), gestao = new Uri(seed.Gestao);

            var builder = WebApplication.CreateBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(new[] { broker, despacho, gestao }.Select(u => u.GetLeftPart(UriPartial.Authority)).ToArray());
            builder.Services.AddSoapCore();
            builder.Services.AddHttpContextAccessor();
            builder.Services.AddSingleton(seed);
            builder.Services.AddSingleton<Estado>();
            builder.Services.AddSingleton<BrokerService>();
            builder.Services.AddSingleton<PCRService>();
            builder.Services.AddSingleton<GestaoService>();

            var app = builder.Build();
            Serve<BrokerService>(app, broker);
            Serve<PCRService>(app, despacho);
            Serve<GestaoService>(app, gestao);
            app.Start();
            return new Servers(app);
        }

        /// <summary>
        /// Each service answers only on its own port and path.
        /// </summary>
        static void Serve<T>(WebApplication app, Uri endereco) =>
            ((IEndpointRouteBuilder)app).UseSoapEndpoint<T>(endereco.AbsolutePath, new SoapEncoderOptions(), SoapSerializer.DataContractSerializer)
                .RequireHost("*:" + endereco.Port);

        /// <summary>
        /// Admin commands: list, close COD, unregister INSTALACAO; returns the answer's text.
        /// </summary>
        public string Command(string line) => estado.Comando(line);

        public void WaitForShutdown() => app.WaitForShutdown();

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }
}
