using System;
using System.IO;
using System.Net;
using System.Threading;
using GALSATIX.Host;
using UnityEngine;

namespace GALSATIX.Tests
{
    /// <summary>
    /// A player of the game in the tests: the servers that the shipped settings name, the frames,
    /// and the login through the enter screen's popup, as a player clicks it.
    /// </summary>
    public static class Player
    {
        const string LoginPop = "UI Root/UILoginPop/adapter/frame/";

    // The resource server that the shipped settings name (127.0.0.1:8765), serving the shipped
    // server files.
    public sealed class ResourceServer : IDisposable
    {
        readonly HttpListener m_listener = new HttpListener();
        readonly string m_root;

        public ResourceServer(string root)
        {
            m_root = root;
            m_listener.Prefixes.Add("http://127.0.0.1:8765/");
            m_listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                string file = Path.Combine(m_root, context.Request.Url.AbsolutePath.TrimStart('/'));
                if (File.Exists(file))
                {
                    byte[] data = File.ReadAllBytes(file);
                    context.Response.ContentType = "text/plain";
                    context.Response.ContentLength64 = data.Length;
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            m_listener.Close();
        }
    }

    public static bool RunUntil(Func<bool> reached, int frames)
    {
        for (int i = 0; i < frames && !reached(); i++)
        {
            GameHost.Frame();
            Thread.Sleep(5);
        }
        return reached();
    }

        /// <summary>
        /// Runs a fresh player in a domain of its own (the game's managers and singletons are
        /// static) and gives what it reached.
        /// </summary>
        public static string Play(CrossAppDomainDelegate run)
        {
            AppDomain player = AppDomain.CreateDomain("player", null, AppDomain.CurrentDomain.SetupInformation);
            player.DoCallBack(run);
            return (string)player.GetData("reached");
        }

        /// <summary>
        /// Inside the player's domain: tells Play what was reached, and ends the engine's run.
        /// </summary>
        public static void Reached(string what)
        {
            AppDomain.CurrentDomain.SetData("reached", what);
            EngineHost.Reset();
        }

        /// <summary>
        /// The resource server and the game server stand-in, both on the shipped addresses.
        /// </summary>
        public static IDisposable Servers()
        {
            string home = AppDomain.CurrentDomain.BaseDirectory;
            ResourceServer resources = new ResourceServer(Path.Combine(home, "Server"));
            GameServer.GameServer game = new GameServer.GameServer(home, "http://127.0.0.1:8766/");
            return new Both(resources, game);
        }

        sealed class Both : IDisposable
        {
            readonly IDisposable m_first, m_second;

            public Both(IDisposable first, IDisposable second)
            {
                m_first = first;
                m_second = second;
            }

            public void Dispose()
            {
                m_first.Dispose();
                m_second.Dispose();
            }
        }

        /// <summary>
        /// Starts the game on a fresh data folder and runs it to the enter screen's login popup.
        /// </summary>
        public static bool OpenLoginPopup(string name)
        {
            string data = Path.Combine(Path.GetTempPath(), "GALSATIX." + name);
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
            GameHost.Open(data);
            if (!RunUntil(() => GameObject.Find("UI Root/UINoticePanel") != null, 3000))
            {
                return false;
            }
            GameHost.Execute("click UI Root/UINoticePanel/adapter/frame/Btn_back", n => { });
            if (!RunUntil(() => GameObject.Find("UI Root/UILogoPanel(Clone)/logoPanel/open") != null, 300))
            {
                return false;
            }
            GameHost.Execute("click UI Root/UILogoPanel(Clone)/logoPanel/open/right/Btn_register", n => { });
            return RunUntil(() => GameObject.Find(LoginPop + "Btn_Login") != null, 300);
        }

        /// <summary>
        /// Types the account and a password in the popup and clicks Login.
        /// </summary>
        public static void TypeLogin(string account)
        {
            GameHost.Execute("input " + LoginPop + "input_username " + account, n => { });
            GameHost.Execute("input " + LoginPop + "input_passward pw", n => { });
            GameHost.Execute("click " + LoginPop + "Btn_Login", n => { });
        }

        /// <summary>
        /// From a fresh start to the hall's main screen with the account; false where it stops.
        /// </summary>
        public static bool LogIn(string account)
        {
            if (!OpenLoginPopup(account))
            {
                return false;
            }
            TypeLogin(account);
            return RunUntil(() => GameObject.Find(MainView) != null, 3000);
        }

        /// <summary>
        /// Clicks the object at path and runs 30 frames.
        /// </summary>
        public static void Click(string path)
        {
            GameHost.Execute("click " + path, n => { });
            RunUntil(() => false, 30);
        }

        /// <summary>
        /// Clicks the object at path and runs the frames until the object at until is there.
        /// </summary>
        public static void Click(string path, string until, int frames = 300)
        {
            GameHost.Execute("click " + path, n => { });
            RunUntil(() => GameObject.Find(until) != null, frames);
        }

        /// <summary>
        /// The name of the sprite at path, null where there is no object.
        /// </summary>
        public static string Sprite(string path)
        {
            GameObject go = GameObject.Find(path);
            return go != null ? go.GetComponent<UISprite>().spriteName : null;
        }

        /// <summary>
        /// The newest notice's message: its rich text's last label.
        /// </summary>
        public static string Notice()
        {
            Transform content = GameObject.Find("UI Root/UINoticeMsg/normal(Clone)/label_content").transform;
            return content.GetChild(content.childCount - 1).GetComponent<UILabel>().text;
        }

        public const string MainView = "UI Root/UIMainView";

        /// <summary>
        /// The text of the label at path, null where there is none.
        /// </summary>
        public static string Text(string path)
        {
            GameObject go = GameObject.Find(path);
            UILabel label = go != null ? go.GetComponent<UILabel>() : null;
            return label != null ? label.text : null;
        }
    }
}
