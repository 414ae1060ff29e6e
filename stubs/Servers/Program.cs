// Runs the stand-in servers until stopped (Ctrl+C), answering admin commands read from standard input.
using StandIn;

using var servers = Servers.Start(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "seed.json"));
Console.WriteLine(servers.Command("list"));
Console.WriteLine("comandos: list | close COD | unregister INSTALACAO");
new Thread(() =>
{
    string linha;
    while ((linha = Console.ReadLine()) != null)
        Console.WriteLine(servers.Command(linha));
}) { IsBackground = true }.Start();
servers.WaitForShutdown();
