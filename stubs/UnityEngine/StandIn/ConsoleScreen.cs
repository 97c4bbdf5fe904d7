// Stand-in for the Unity engine: the screen and input device on the console (not a Unity name). It shows the texts of the
// components that implement IScreenText and the pictures of the IScreenPicture ones, numbers the clickable IScreenButton ones
// and the IScreenInput fields, and takes lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class ConsoleScreen
    {
        // How many frames in a row the screen must stay the same after a change before it is shown.
        public static int SettleFrames { get; set; } = 3;

        static string s_Shown;
        static readonly List<IScreenButton> s_Buttons = new List<IScreenButton>();
        static readonly List<IScreenInput> s_Inputs = new List<IScreenInput>();

        public static void Render(TextWriter output)
        {
            s_Shown = Compose(s_Buttons, s_Inputs);
            output.Write(s_Shown);
            output.Flush();
        }

        public static bool Changed() => Compose(null, null) != s_Shown;

        public static bool Handle(string line)
        {
            line = (line ?? "").Trim();
            if (line == "q")
            {
                Engine.RequestQuit();
                return true;
            }
            int space = line.IndexOf(' ');
            if (!int.TryParse(space < 0 ? line : line.Substring(0, space), out int n) || n < 1) return false;
            if (space < 0)
            {
                if (n > s_Buttons.Count || !Live(s_Buttons[n - 1]) || !s_Buttons[n - 1].ScreenClickable) return false;
                Dispatch(s_Buttons[n - 1].ScreenClick);
                return true;
            }
            if (n > s_Inputs.Count || !Live(s_Inputs[n - 1])) return false;
            Dispatch(() => s_Inputs[n - 1].ScreenValue = line.Substring(space + 1));
            return true;
        }

        // As the event system does, an exception thrown by a UI event handler is logged and the frame loop goes on.
        static void Dispatch(Action handler)
        {
            try { handler(); } catch (Exception e) { Debug.LogException(e); }
        }

        // Steps frames until the screen has changed and then stayed the same for SettleFrames frames (or nothing changed for
        // maxIdleFrames), shows it, reads a line and handles it; ends on "q", end of input, or a quit request.
        public static void RunInteractive(TextReader input, TextWriter output, int maxIdleFrames)
        {
            while (!Engine.QuitRequested)
            {
                string last = Compose(null, null);
                bool changed = last != s_Shown;
                int still = 0, idle = 0, total = 0;
                while (!Engine.QuitRequested && total++ < maxIdleFrames * 10)
                {
                    if (changed ? still >= SettleFrames : idle >= maxIdleFrames) break;
                    Engine.Step();
                    string now = Compose(null, null);
                    if (now != last) { last = now; changed = now != s_Shown; still = 0; idle = 0; }
                    else { still++; idle++; }
                }
                if (Engine.QuitRequested) break;
                output.WriteLine("----");
                Render(output);
                output.Write("> ");
                output.Flush();
                string line = input.ReadLine();
                if (line == null) break;
                if (!Handle(line)) output.WriteLine("? type a button number, \"N text\" to type into field N, or q to quit");
            }
        }

        static bool Live(object c) => !(c is Object o) || o != null;

        // What the screen shows, in hierarchy order; fills the numbered buttons and fields when lists are given.
        static string Compose(List<IScreenButton> buttons, List<IScreenInput> inputs)
        {
            buttons?.Clear();
            inputs?.Clear();
            var sb = new StringBuilder();
            var used = new HashSet<IScreenText>();
            int nb = 0, ni = 0;
            foreach (var go in Engine.AllGameObjects)
                if (go.transform.parent == null) Walk(go, sb, used, buttons, inputs, ref nb, ref ni);
            return sb.Length == 0 ? "(nothing on the screen)" + Environment.NewLine : sb.ToString();
        }

        static void Walk(GameObject go, StringBuilder sb, HashSet<IScreenText> used, List<IScreenButton> buttons, List<IScreenInput> inputs, ref int nb, ref int ni)
        {
            if (!go.activeInHierarchy) return;
            var components = go.GetComponents<Component>();
            foreach (var c in components)
                if (c is CanvasGroup g && g.enabled && g.alpha <= 0f) return;
            foreach (var c in components)
            {
                if (c is Behaviour b0 && !b0.isActiveAndEnabled) continue;
                if (c is IScreenButton b && b.ScreenClickable)
                {
                    buttons?.Add(b);
                    sb.Append('[').Append(++nb).Append("] ").AppendLine(Label(go, used, null) ?? go.name);
                }
                if (c is IScreenInput i)
                {
                    inputs?.Add(i);
                    string value = i.ScreenValue ?? "";
                    string hint = Label(go, used, value);
                    sb.Append("field ").Append(++ni).Append(hint != null ? " (" + hint + ")" : "").Append(": ").AppendLine(value);
                }
            }
            foreach (var c in components)
                if (c is IScreenText t && !used.Contains(t) && !(c is Behaviour b1 && !b1.isActiveAndEnabled) && !string.IsNullOrEmpty(t.ScreenText))
                    sb.AppendLine(t.ScreenText);
            foreach (var c in components)
                if (c is IScreenPicture p && !(c is Behaviour b2 && !b2.isActiveAndEnabled) && !string.IsNullOrEmpty(p.ScreenPicture))
                    sb.Append("(picture ").Append(p.ScreenPicture).AppendLine(")");
            // Children that show only a picture, one after another (a row of them), show on one line
            var row = new List<string>();
            for (int k = 0; k < go.transform.childCount; k++)
            {
                var part = new StringBuilder();
                Walk(go.transform.GetChild(k).gameObject, part, used, buttons, inputs, ref nb, ref ni);
                string shown = part.ToString(), end = ")" + Environment.NewLine;
                if (shown.StartsWith("(picture ") && shown.EndsWith(end) && shown.IndexOf('\n') == shown.Length - 1)
                    row.Add(shown.Substring(9, shown.Length - 9 - end.Length));
                else
                {
                    Row(sb, row);
                    sb.Append(shown);
                }
            }
            Row(sb, row);
        }

        // A row of pictures; one that repeats a shorter row shows it once, with the count
        static void Row(StringBuilder sb, List<string> row)
        {
            if (row.Count == 0) return;
            int period = 1;
            while (row.Count % period != 0 || !row.Skip(period).Select((name, i) => name == row[i]).All(same => same)) period++;
            sb.Append("(picture ").Append(string.Join(", ", row.Take(period))).Append(')');
            sb.AppendLine(period < row.Count ? " x" + row.Count / period : "");
            row.Clear();
        }

        // The sprite's name, and its tint when it has one (the only way a colour shows on the console).
        public static string Picture(string sprite, Color tint) =>
            tint.r == 1f && tint.g == 1f && tint.b == 1f ? sprite
            : sprite + " #" + ((int)(tint.r * 255 + .5f)).ToString("X2") + ((int)(tint.g * 255 + .5f)).ToString("X2") + ((int)(tint.b * 255 + .5f)).ToString("X2");

        // The first shown text inside a button or field names it; the texts inside it are not listed again.
        static string Label(GameObject go, HashSet<IScreenText> used, string except)
        {
            string label = null;
            foreach (var t in go.GetComponentsInChildren<IScreenText>())
            {
                if (used.Contains(t) || !Shown(t as Component)) continue;
                used.Add(t);
                var s = t.ScreenText;
                if (label == null && !string.IsNullOrEmpty(s) && s != except) label = s.Replace('\n', ' ');
            }
            return label;
        }

        static bool Shown(Component c)
        {
            if (c == null || (c is Behaviour b && !b.isActiveAndEnabled)) return false;
            CanvasGroup.Allowed(c, out bool visible, out _);
            return visible;
        }
    }
}
