using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Prints the screen as text: one line per active object that shows something (its path, its
    /// text in quotes, the shown sprite in brackets, the fill of a filled bar, a toggle's state),
    /// then the sounds played since the last print and the on-screen log when there is one.
    /// </summary>
    public static class ScreenPrinter
    {
        public static string Print()
        {
            var sb = new StringBuilder();
            foreach (GameObject root in EngineLoop.RootObjects) Walk(root.transform, root.name, sb);
            sb.Append("sounds:").Append(string.Concat(EngineLoop.PlayedSounds.Select(s => " " + s))).Append('\n');
            EngineLoop.PlayedSounds.Clear();
            foreach (string label in EngineLoop.GuiLabels.Where(l => !string.IsNullOrWhiteSpace(l)))
            {
                sb.Append("gui: ").Append(OneLine(label.Trim())).Append('\n');
            }
            return sb.ToString();
        }

        static void Walk(Transform t, string path, StringBuilder sb)
        {
            if (!t.gameObject.activeSelf) return;
            string shown = Shown(t.gameObject);
            if (shown.Length > 0) sb.Append(path).Append(shown).Append('\n');
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), path + "/" + t.GetChild(i).name, sb);
        }

        static string Shown(GameObject go)
        {
            string s = string.Empty;
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled && text.text.Length > 0) s += " \"" + OneLine(text.text) + "\"";
            Image image = go.GetComponent<Image>();
            if (image != null && image.enabled)
            {
                if (image.overrideSprite != null) s += " [" + image.overrideSprite.name + "]";
                if (image.type == Image.Type.Filled) s += " fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null) s += toggle.isOn ? " on" : " off";
            return s;
        }

        static string OneLine(string s) { return s.Replace("\n", "\\n"); }
    }
}
