// Stand-in for an Android phone: the device shell. Boots the app on the stand-in device and reads commands
// from standard input, one a line, printing each result (an empty line after each).
// Usage: dotnet run --project stubs/AndroidHost -- [--data DIR] [--app ASSEMBLY] [--sdk LEVEL] [--no-launch] [--verbose]
using System.Reflection;

string data = null, app = "PCRMauiApp";
bool launch = true, verbose = false;
int sdk = 33;
for (int i = 0; i < args.Length; i++)
{
    switch (args[i])
    {
        case "--data": data = args[++i]; break;
        case "--app": app = args[++i]; break;
        case "--sdk": sdk = int.Parse(args[++i]); break;
        case "--no-launch": launch = false; break;
        case "--verbose": verbose = true; break;
        default: Console.Error.WriteLine("usage: AndroidHost [--data DIR] [--app ASSEMBLY] [--sdk LEVEL] [--no-launch] [--verbose]"); return 2;
    }
}

var assembly = File.Exists(app) ? Assembly.LoadFrom(app) : Assembly.Load(app);
var device = Android.Device.Start(assembly, data, launch, verbose, (Android.OS.BuildVersionCodes)sdk);
Console.WriteLine($"device started (data {device.DataDir}); {Android.Device.Usage}");
Console.WriteLine();
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim() == "") continue;
    Console.WriteLine(device.Run(line));
    Console.WriteLine();
    if (line.Trim() == "quit") return 0;
}
device.Stop();
return 0;
