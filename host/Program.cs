// The start: dotnet run --project host -- [--server URI] [--prefs FILE] [--facebook-user ID] [--frame-ms N]
//   [--online-config NAME=VALUE]... [--log-level LEVEL]
// then one command a line on standard input (see Session).
using System;
using Host;

var settings = new Settings();
for (int i = 0; i + 1 < args.Length; i += 2)
{
    switch (args[i])
    {
        case "--server": settings.Server = args[i + 1]; break;
        case "--prefs": settings.PrefsFile = args[i + 1]; break;
        case "--facebook-user": settings.FacebookUser = args[i + 1]; break;
        case "--frame-ms": settings.FrameMs = int.Parse(args[i + 1]); break;
        case "--online-config":
            string[] pair = args[i + 1].Split('=', 2);
            settings.OnlineConfig[pair[0]] = pair.Length > 1 ? pair[1] : string.Empty;
            break;
        case "--log-level": settings.LogLevel = Enum.Parse<LogLevel>(args[i + 1], true); break;
        default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
    }
}
var session = new Session();
session.Start(settings);
string line;
while (!session.Quit && (line = Console.ReadLine()) != null)
{
    Console.Write(session.Execute(line));
    Console.Out.Flush();
}
session.Stop();
return 0;
