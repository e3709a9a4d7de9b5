using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Host;
using PVPServer;
using Xunit;

// The game keeps its state in statics (engine, SDK, singletons), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The game server stand-in, in this process, on free ports.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        public readonly GameServer Stand;
        public readonly string Uri;

        public TestServer(bool start = true)
        {
            // A port found free can be taken again before the server binds it (by the other pick
            // or by a connection of another player), so a server started here tries fresh ports.
            for (int tries = 1; ; tries++)
            {
                int httpPort = FreePort();
                Stand = new GameServer(httpPort, FreePort(), "us");
                Uri = "http://127.0.0.1:" + httpPort + "/";
                if (!start) return;
                try
                {
                    Stand.Start();
                    return;
                }
                catch (Exception e) when (tries < 5 && (e is SocketException || e is HttpListenerException))
                {
                    Stand.Stop();
                }
            }
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Stand.Stop();
        }
    }

    /// <summary>
    /// One player's run of the game, as the start does it: a server stand-in of its own on free
    /// ports (or a shared one), a PlayerPrefs file of its own, and the host's session.
    /// </summary>
    public sealed class Game : IDisposable
    {
        public readonly TestServer Server;
        public readonly Session Session = new Session();
        public readonly Settings Settings;
        readonly bool ownsServer;

        public Game(string facebookUser = null, TestServer server = null, bool serverUp = true)
        {
            ownsServer = server == null;
            Server = server ?? new TestServer(serverUp);
            Settings = new Settings
            {
                Server = Server.Uri,
                PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json"),
                FacebookUser = facebookUser,
                FrameMs = 0,
            };
            Session.Start(Settings);
        }

        /// <summary>
        /// Runs the typed commands in order and returns what they printed.
        /// </summary>
        public string Do(params string[] lines)
        {
            var printed = new StringBuilder();
            foreach (string line in lines) printed.Append(Session.Execute(line));
            return printed.ToString();
        }

        public string Screen()
        {
            return Session.Execute("screen");
        }

        /// <summary>
        /// Runs frames until the condition holds (answers from the server take real time).
        /// </summary>
        public void Until(Func<bool> condition, float realSeconds = 15)
        {
            Assert.True(Session.RunUntil(condition, realSeconds), "timed out");
        }

        /// <summary>
        /// Runs frames until an active object with that name or path shows up.
        /// </summary>
        public void UntilShown(string name, float realSeconds = 15)
        {
            Until(() => Session.Find(name) != null, realSeconds);
        }

        /// <summary>
        /// The game closed and started again on the same PlayerPrefs file.
        /// </summary>
        public void Restart()
        {
            Session.Stop();
            Session.Start(Settings);
        }

        public void Dispose()
        {
            Session.Stop();
            if (ownsServer) Server.Dispose();
            File.Delete(Settings.PrefsFile);
        }
    }

    /// <summary>
    /// A second player: the start as its own process (the game's statics allow one player a
    /// process), driven through standard input like a person typing.
    /// </summary>
    public sealed class OtherPlayer : IDisposable
    {
        readonly Process process;
        readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

        public OtherPlayer(TestServer server, string facebookUser = null)
        {
            string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            foreach (string arg in new[] { host, "--server", server.Uri, "--prefs", prefsFile, "--frame-ms", "5" }) start.ArgumentList.Add(arg);
            if (facebookUser != null)
            {
                start.ArgumentList.Add("--facebook-user");
                start.ArgumentList.Add(facebookUser);
            }
            process = Process.Start(start);
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            Screen();
        }

        /// <summary>
        /// Types the commands, then `screen`, and returns all that was printed up to the screen's
        /// sounds line.
        /// </summary>
        public string Do(params string[] lines)
        {
            foreach (string line in lines) process.StandardInput.WriteLine(line);
            process.StandardInput.WriteLine("screen");
            var printed = new StringBuilder();
            string read;
            while ((read = process.StandardOutput.ReadLine()) != null)
            {
                printed.Append(read).Append('\n');
                if (read.StartsWith("sounds:")) break;
            }
            return printed.ToString();
        }

        public string Screen()
        {
            return Do();
        }

        /// <summary>
        /// Lets the game run until its screen holds the text; returns that screen.
        /// </summary>
        public string WaitFor(string text, float realSeconds = 20)
        {
            var clock = Stopwatch.StartNew();
            string screen = Screen();
            while (!screen.Contains(text))
            {
                Assert.True(clock.Elapsed.TotalSeconds < realSeconds, "timed out waiting for " + text + " in:\n" + screen);
                screen = Do("wait 0.2");
            }
            return screen;
        }

        /// <summary>
        /// The player's app dies: its connection drops without a leave.
        /// </summary>
        public void Kill()
        {
            process.Kill();
        }

        public void Dispose()
        {
            try
            {
                process.StandardInput.WriteLine("quit");
                if (!process.WaitForExit(5000)) process.Kill(true);
            }
            catch (Exception)
            {
                if (!process.HasExited) process.Kill(true);
            }
            File.Delete(prefsFile);
        }
    }
}
