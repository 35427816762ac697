using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class StartTests
    {
        const string LogoPanel = "UI Root/UILogoPanel(Clone)";

        // The resource server that the shipped settings name (127.0.0.1:8765), serving the shipped
        // server files.
        sealed class ResourceServer : IDisposable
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

        static bool RunUntil(Func<bool> reached, int frames)
        {
            for (int i = 0; i < frames && !reached(); i++)
            {
                GameHost.Frame();
                Thread.Sleep(5);
            }
            return reached();
        }

        // The start runs in a domain of its own, as in a fresh player: the game's managers and
        // singletons are static, and the other tests leave theirs registered.
        [Fact]
        public void StartRunsThroughTheLogoAndTheResourceCheckToTheLoginScreen()
        {
            AppDomain player = AppDomain.CreateDomain("player", null, AppDomain.CurrentDomain.SetupInformation);
            player.DoCallBack(RunStart);
            Assert.Equal("login screen", player.GetData("reached"));
            Assert.Empty((string[])player.GetData("exceptions"));
        }

        static void RunStart()
        {
            List<string> exceptions = new List<string>();
            Application.LogCallback onLog = (text, stack, type) =>
            {
                // An exception, thrown or caught and logged with its stack by the game's own code.
                if (type == LogType.Exception || type == LogType.Error && text.Contains("  at "))
                {
                    exceptions.Add(text + "\n" + stack);
                }
            };
            string home = AppDomain.CurrentDomain.BaseDirectory;
            string data = Path.Combine(Path.GetTempPath(), "GALSATIX.StartTests");
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
            string reached = "nothing";
            Application.logMessageReceived += onLog;
            try
            {
                using (new ResourceServer(Path.Combine(home, "Server")))
                {
                    GameHost.Open(data);
                    if (RunUntil(() => GameObject.Find("UI Root/UINoticePanel") != null, 3000))
                    {
                        reached = "notice";
                        GameHost.Execute("click UI Root/UINoticePanel/adapter/frame/Btn_back", n => { });
                        if (RunUntil(() => GameObject.Find(LogoPanel + "/logoPanel/open") != null, 300))
                        {
                            reached = "login screen";
                        }
                    }
                }
            }
            finally
            {
                Application.logMessageReceived -= onLog;
                EngineHost.Reset();
            }
            AppDomain.CurrentDomain.SetData("reached", reached);
            AppDomain.CurrentDomain.SetData("exceptions", exceptions.ToArray());
        }
    }
}
