// The host's part: what the Unity player does for the game and no more. It opens the init scene
// "00_Test_GameInit" (its camera, its UI Root and the object carrying the start class GameInit),
// runs frames at the player's pace, and passes on the player's taps and typing read from standard
// input, one command a line:
//   click PATH        OnClick to the object at PATH, as NGUI's camera sends it for a tap
//   input PATH TEXT   sets the UIInput at PATH to TEXT and submits it
//   frames N          runs N frames
//   show [PATH]       prints the active objects under PATH (the UI Root when none) with what they
//                     show, one a line, indented as the tree: nothing draws, so this is the screen
//   quit              ends
// Usage: GALSATIX.Host [--data FOLDER] [--frames N]
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;

namespace GALSATIX.Host
{
    public static class GameHost
    {
        public const string InitScene = "00_Test_GameInit";

        public static int FrameCount { get; private set; }

        /// <summary>
        /// Points the engine at the data folder and at the shipped Resources and StreamingAssets
        /// beside this program, then opens the init scene.
        /// </summary>
        public static void Open(string dataFolder)
        {
            string home = AppDomain.CurrentDomain.BaseDirectory;
            EngineHost.DataFolder = dataFolder;
            EngineHost.ResourcesFolder = Path.Combine(home, "Resources");
            EngineHost.StreamingAssetsFolder = Path.Combine(home, "StreamingAssets");
            UnityEngine.SceneManagement.SceneManager.LoadScene(InitScene);
            EngineHost.RunFrame();
            FrameCount = 0;

            GameObject camera = new GameObject("Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            GameObject uiRoot = new GameObject("UI Root");
            uiRoot.AddComponent<UIRoot>();
            // The screens live under the UI Root through every scene, as the init scene keeps it.
            uiRoot.AddComponent<DontDestoryGameObject>();
            new GameObject("GameInit").AddComponent<GameInit>();
        }

        public static void Frame()
        {
            EngineHost.RunFrame();
            FrameCount++;
        }

        /// <summary>
        /// Runs one command line; false for a line that is no command.
        /// </summary>
        public static bool Execute(string line, Action<int> frames)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (parts[0])
            {
                case "click":
                    GameObject target = Find(arg);
                    if (target != null)
                    {
                        UICamera.Notify(target, "OnClick", null);
                    }
                    return target != null;
                case "input":
                    // Paths hold spaces ("UI Root/..."), so the path is the longest part before a
                    // space that names a text field.
                    for (int space = arg.LastIndexOf(' '); space > 0; space = arg.LastIndexOf(' ', space - 1))
                    {
                        GameObject field = Resolve(arg.Substring(0, space));
                        UIInput input = field != null ? field.GetComponent<UIInput>() : null;
                        if (input != null)
                        {
                            input.value = arg.Substring(space + 1);
                            field.SendMessage("Submit", SendMessageOptions.DontRequireReceiver);
                            return true;
                        }
                    }
                    Console.Error.WriteLine("no text field at " + arg);
                    return false;
                case "frames":
                    int n;
                    if (!int.TryParse(arg, out n))
                    {
                        return false;
                    }
                    frames(n);
                    return true;
                case "quit":
                    Application.Quit();
                    return true;
                case "show":
                    GameObject root = Find(arg.Length > 0 ? arg : "UI Root");
                    if (root != null)
                    {
                        Show(root.transform, string.Empty);
                    }
                    return root != null;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Prints an active object and what it shows (a label's text, a sprite's name, an input's
        /// value, a toggle's state), then its active children one step further in.
        /// </summary>
        public static void Show(Transform node, string indent)
        {
            if (!node.gameObject.activeInHierarchy)
            {
                return;
            }
            string shown = string.Empty;
            UILabel label = node.GetComponent<UILabel>();
            UISprite sprite = node.GetComponent<UISprite>();
            UIInput input = node.GetComponent<UIInput>();
            UIToggle toggle = node.GetComponent<UIToggle>();
            if (input != null)
            {
                shown += " [" + input.value + "]";
            }
            else if (label != null)
            {
                shown += " \"" + label.text + "\"";
            }
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
            {
                shown += " <" + sprite.spriteName + ">";
            }
            if (toggle != null)
            {
                shown += toggle.value ? " (on)" : " (off)";
            }
            Console.WriteLine(indent + node.name + shown);
            for (int i = 0; i < node.childCount; i++)
            {
                Show(node.GetChild(i), indent + "  ");
            }
        }

        static GameObject Find(string path)
        {
            GameObject go = Resolve(path);
            if (go == null)
            {
                Console.Error.WriteLine("no object at " + path);
            }
            return go;
        }

        /// <summary>
        /// GameObject.Find, where a step "name#N" names the N-th (from 1) of the active children
        /// that share that name.
        /// </summary>
        static GameObject Resolve(string path)
        {
            int mark = path.IndexOf('#');
            if (mark < 0)
            {
                return GameObject.Find(path);
            }
            int slash = path.LastIndexOf('/', mark);
            GameObject go = slash < 0 ? null : GameObject.Find(path.Substring(0, slash));
            string[] steps = path.Substring(slash + 1).Split('/');
            foreach (string step in steps)
            {
                if (go == null)
                {
                    return null;
                }
                int hash = step.LastIndexOf('#');
                int nth;
                if (hash < 0 || !int.TryParse(step.Substring(hash + 1), out nth))
                {
                    Transform t = go.transform.Find(step);
                    go = t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
                    continue;
                }
                string name = step.Substring(0, hash);
                Transform parent = go.transform;
                go = null;
                for (int i = 0; i < parent.childCount && go == null; i++)
                {
                    Transform child = parent.GetChild(i);
                    if (child.name == name && child.gameObject.activeInHierarchy && --nth == 0)
                    {
                        go = child.gameObject;
                    }
                }
            }
            return go;
        }
    }

    static class Program
    {
        [DllImport("libc")]
        static extern void _exit(int status);

        static int Main(string[] args)
        {
            string data = Path.Combine(Path.GetTempPath(), "GALSATIX");
            int limit = -1;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data")
                {
                    data = args[i + 1];
                }
                else if (args[i] == "--frames")
                {
                    limit = int.Parse(args[i + 1]);
                }
            }

            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    commands.Add(line);
                }
            });
            reader.IsBackground = true;
            reader.Start();

            Stopwatch clock = new Stopwatch();
            Func<bool> running = () => !EngineHost.QuitRequested && (limit < 0 || GameHost.FrameCount < limit);
            Action<int> frames = n =>
            {
                for (int i = 0; i < n && running(); i++)
                {
                    GameHost.Frame();
                    // Frames keep the player's pace, so that downloads and timers see real time.
                    int wait = (int)(GameHost.FrameCount * EngineHost.FrameTime * 1000 - clock.ElapsedMilliseconds);
                    if (wait > 0)
                    {
                        Thread.Sleep(wait);
                    }
                }
            };

            GameHost.Open(data);
            clock.Start();
            while (running())
            {
                string line;
                if (commands.TryTake(out line))
                {
                    if (line.Trim().Length > 0 && !GameHost.Execute(line, frames))
                    {
                        Console.Error.WriteLine("not done: " + line);
                    }
                }
                else
                {
                    frames(1);
                }
            }
            // The player's end takes the game's worker threads and its requests in flight with it,
            // at once: the runtime's own shutdown would wait for them.
            Console.Out.Flush();
            Console.Error.Flush();
            _exit(0);
            return 0;
        }
    }
}
