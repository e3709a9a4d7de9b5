// Stand-in for the game's server: the console start of GameServer.
// dotnet run --project stubs/PVPServer -- [--http-port 8700] [--tcp-port 8701] [--country us]
using System;
using System.Threading;
using PVPServer;

int httpPort = 8700;
int tcpPort = 8701;
string country = "us";
for (int i = 0; i + 1 < args.Length; i += 2)
{
    switch (args[i])
    {
        case "--http-port": httpPort = int.Parse(args[i + 1]); break;
        case "--tcp-port": tcpPort = int.Parse(args[i + 1]); break;
        case "--country": country = args[i + 1]; break;
        default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
    }
}
GameServer server = new GameServer(httpPort, tcpPort, country);
server.Start();
Console.WriteLine("Game server stand-in: sign-in http://127.0.0.1:" + httpPort + "/, game server 127.0.0.1:" + tcpPort + ", country " + country + ". Ctrl+C stops it.");
ManualResetEvent stop = new ManualResetEvent(false);
Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e)
{
    e.Cancel = true;
    stop.Set();
};
stop.WaitOne();
server.Stop();
return 0;
