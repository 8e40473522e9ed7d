// Stand-in for the Unity player, the program a person runs. It does the host's part and no more: the project's
// layers, the screen size and the Resources folder, the two scenes the project cannot ship (the start scene with
// the project's own loader, and "Slugger" with __Init and a Camera), the engine loop, and typed commands in
// place of touches: click NAME, type NAME TEXT, wait SECONDS, show, quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace UnityPlayer
{
    public class Player
    {
        private static readonly string[] NonScreens = { "Scoreboard", "TopBar", "CardQuestions", "Points" };

        public static int Main(string[] args)
        {
            string env = "Dev";
            string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CardSlugger", "PlayerPrefs.txt");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--env") env = args[i + 1];
                else if (args[i] == "--prefs") prefs = args[i + 1];
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));
            Run(Console.In, env, prefs);
            return 0;
        }

        /// <summary>
        /// Starts the game and runs it at 30 frames a second, one typed command at a time, until the end of the input or quit.
        /// </summary>
        public static void Run(TextReader input, string env, string prefsFile)
        {
            Host(env, prefsFile);
            Loop(input);
        }

        /// <summary>
        /// The host's part: layers, screen, Resources folder, PlayerPrefs file, the two scenes; the start scene is loaded.
        /// </summary>
        public static void Host(string env, string prefsFile)
        {
            Engine.Reset();
            Engine.RegisterLayer("UILayer");
            Engine.RegisterLayer("ScoreboardLayer");
            Engine.RegisterLayer("CardQuestionsLayer");
            Engine.SetScreenSize(320, 480);
            Engine.ResourcesFolder = Path.Combine(FindRoot(), "Assets", "Resources");
            Engine.PlayerPrefsFile = prefsFile;

            Type loader = typeof(InitProject).Assembly.GetType("Slugger" + (env == "Test" || env == "Live" ? env : "Dev") + "Load");
            Engine.RegisterScene("Start", () => new GameObject("Loader").AddComponent(loader));
            Engine.RegisterScene("Slugger", () =>
            {
                new GameObject("__Init").AddComponent<InitProject>();
                new GameObject("Camera").AddComponent<Camera>();
            });
            Engine.LoadScene("Start");
        }

        /// <summary>
        /// Runs the game, one typed command at a time, until the end of the input or quit.
        /// </summary>
        public static void Loop(TextReader input)
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            Stopwatch clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0;
            while (true)
            {
                double now = clock.Elapsed.TotalSeconds;
                Engine.Tick((float)(now - last));
                last = now;

                string command;
                if (now >= waitUntil && lines.TryTake(out command))
                {
                    if (command.Trim() == "quit") break;
                    waitUntil = now + Execute(command);
                }
                else if (now >= waitUntil && lines.IsCompleted)
                {
                    break;
                }
                Thread.Sleep(Math.Max(0, (int)((last + 1.0 / 30 - clock.Elapsed.TotalSeconds) * 1000)));
            }
        }

        private static string FindRoot()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "CardSlugger.sln"))) return dir.FullName;
            }
            return Directory.GetCurrentDirectory();
        }

        /// <summary>
        /// Runs one command; answers how many seconds to let the game run before the next one.
        /// </summary>
        private static double Execute(string command)
        {
            string[] parts = command.Trim().Split(new[] { ' ' }, 3);
            string verb = parts[0];
            string name = parts.Length > 1 ? parts[1] : string.Empty;
            GameObject go = string.IsNullOrEmpty(name) ? null : GameObject.Find(name);

            switch (verb)
            {
                case "":
                    return 0;
                case "wait":
                    double seconds;
                    double.TryParse(name, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds);
                    return seconds;
                case "show":
                    Console.Write(Show());
                    return 0;
                case "click":
                    if (go == null) Console.WriteLine("No active object named " + name);
                    else go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    return 0;
                case "type":
                    UIInput field = go == null ? null : go.GetComponent<UIInput>();
                    if (field == null) Console.WriteLine("No active input named " + name);
                    else field.text = parts.Length > 2 ? parts[2] : string.Empty;
                    return 0;
                default:
                    Console.WriteLine("Unknown command: " + command + " (click NAME, type NAME TEXT, wait SECONDS, show, quit)");
                    return 0;
            }
        }

        /// <summary>
        /// A line "---", each shown screen with its active labels, inputs, buttons and images, then the UI that is not a screen,
        /// whose hidden labels are listed too.
        /// </summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder("---\n");
            foreach (bool screens in new[] { true, false })
            {
                foreach (GameObject root in Engine.Objects)
                {
                    if (root.transform.parent != null || !root.activeInHierarchy || !root.name.StartsWith("UIRoot")) continue;
                    string name = root.name.Substring("UIRoot".Length);
                    if (Array.IndexOf(NonScreens, name) >= 0 == screens) continue;
                    sb.Append("[").Append(name).Append("]\n");
                    ShowChildren(root, sb, !screens, false);
                }
            }
            return sb.ToString();
        }

        private static void ShowChildren(GameObject go, StringBuilder sb, bool hiddenLabels, bool hidden)
        {
            foreach (Transform child in go.transform)
            {
                GameObject c = child.gameObject;
                bool childHidden = hidden || !c.activeSelf;
                if (childHidden && !hiddenLabels) continue;

                UIInput input = c.GetComponent<UIInput>();
                UICheckbox box = c.GetComponent<UICheckbox>();
                UILabel label = c.GetComponent<UILabel>();
                UISprite sprite = c.GetComponent<UISprite>();
                UITexture texture = c.GetComponent<UITexture>();
                if (input != null || box != null || c.GetComponent<UIButton>() != null)
                {
                    if (childHidden) continue;
                    if (input != null)
                    {
                        string typed = input.label == null || input.label.text == input.InitialText ? string.Empty : input.label.text;
                        sb.Append("  input ").Append(c.name).Append(": ").Append(input.isPassword ? new string('*', typed.Length) : typed);
                    }
                    else if (box != null) sb.Append("  checkbox ").Append(c.name).Append(": ").Append(box.isChecked ? "on" : "off");
                    else
                    {
                        UILabel text = c.GetComponentInChildren<UILabel>();
                        UISprite look = c.GetComponentInChildren<UISprite>();
                        sb.Append("  button ").Append(c.name);
                        if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(": ").Append(Line(text.text));
                        if (look != null && !string.IsNullOrEmpty(look.spriteName)) sb.Append(" [").Append(look.spriteName).Append(']');
                    }
                    sb.Append('\n');
                    continue;
                }
                if (label != null && (!childHidden || !string.IsNullOrEmpty(label.text)))
                {
                    sb.Append("  ").Append(c.name).Append(": ").Append(Line(label.text)).Append(childHidden ? " (hidden)\n" : "\n");
                }
                if (!childHidden && sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append("  image ").Append(c.name).Append(": ").Append(sprite.spriteName).Append('\n');
                if (!childHidden && texture != null && texture.mainTexture != null) sb.Append("  image ").Append(c.name).Append(": ").Append(texture.mainTexture.width).Append('x').Append(texture.mainTexture.height).Append('\n');
                ShowChildren(c, sb, hiddenLabels, childHidden);
            }
        }

        private static string Line(string text)
        {
            return text.Replace("\r", string.Empty).Replace("\n", " / ");
        }
    }
}
