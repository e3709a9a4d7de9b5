// Stand-in for the game's native Android plugin (ads, analytics, share, mail, store page, remote
// settings): records each task it is handed and answers remote settings from a table.
using System;
using System.Collections.Generic;

namespace AndroidPlugin
{
    public class PluginActivity
    {
        // The plugin knows tasks by number; 1 is GetOnlineConfigParam in the game's PluginTaskType.
        private const int GetOnlineConfigParam = 1;

        // Every task handed over, in order.
        public readonly List<(int Type, string Param)> Tasks = new List<(int Type, string Param)>();

        // Remote settings by name. Empty unless a test fills it, so the game uses its defaults.
        public readonly Dictionary<string, string> OnlineConfig = new Dictionary<string, string>();

        public string PluginTask(int type, string param)
        {
            Tasks.Add((type, param));
            Console.Error.WriteLine("plugin task " + type + " " + param);
            if (type == GetOnlineConfigParam && OnlineConfig.TryGetValue(param, out string value))
            {
                return value;
            }
            return "";
        }
    }
}
