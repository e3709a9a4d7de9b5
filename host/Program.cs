// The start: dotnet run --project host -- [--server URI] [--prefs FILE] [--facebook-user ID] [--frame-ms N]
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
