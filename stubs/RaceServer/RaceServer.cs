// Stand-in for the race (proxy) server of a network race, which is not part of the project: the
// socket that the game connects to after the web match names its address. It holds no game rules.
// All players connected form one room: the first to connect is the host (PC_Connect 1, the others
// 0), the players' own packets (CC_*) are relayed to the others, the start (PC_StartGame) goes to
// all once every player has loaded (CP_LoadSceneFinish), a drop is told to the others
// (PC_OtherDisconnect, with the host after it), and a finish packet is answered with the quit
// (PC_QuitServer). Packets: an 8-byte header (ushort id, ushort index, uint body length, little
// endian) and the body, each value after a type byte (3 int, 4 int64).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GALSATIX.RaceServer
{
    public sealed class RaceServer : IDisposable
    {
        const ushort CP_GameFinish = 35, CP_LoadSceneFinish = 37, CP_Connect = 58;
        const ushort PC_Connect = 32, PC_OtherDisconnect = 33, PC_QuitServer = 34, PC_StartGame = 38;
        const ushort CC_First = 40, CC_Last = 55;

        sealed class Racer
        {
            public TcpClient Client;
            public ulong PlayerId;
            public bool Loaded;
        }

        readonly TcpListener m_listener;
        readonly List<Racer> m_room = new List<Racer>();

        /// <summary>
        /// Listens on 127.0.0.1 at port, the port that the match reply names.
        /// </summary>
        public RaceServer(int port)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            m_listener.Stop();
            lock (m_room)
            {
                foreach (Racer racer in m_room)
                {
                    racer.Client.Close();
                }
            }
        }

        void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Racer racer = new Racer { Client = client };
                new Thread(() => Serve(racer)) { IsBackground = true }.Start();
            }
        }

        void Serve(Racer racer)
        {
            try
            {
                Stream stream = racer.Client.GetStream();
                byte[] header = new byte[8];
                while (ReadAll(stream, header))
                {
                    byte[] body = new byte[BitConverter.ToUInt32(header, 4)];
                    if (!ReadAll(stream, body))
                    {
                        break;
                    }
                    Handle(racer, BitConverter.ToUInt16(header, 0), header, body);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("race server: {0}", e.Message);
            }
            Drop(racer);
        }

        void Handle(Racer racer, ushort id, byte[] header, byte[] body)
        {
            lock (m_room)
            {
                if (id == CP_Connect)
                {
                    racer.PlayerId = BitConverter.ToUInt64(body, 1);
                    m_room.Add(racer);
                    Console.WriteLine("race server: player {0} connected ({1} in the room)", racer.PlayerId, m_room.Count);
                    Send(racer, PC_Connect, Int(m_room.Count == 1 ? 1 : 0));
                }
                else if (id == CP_LoadSceneFinish)
                {
                    racer.Loaded = true;
                    if (m_room.TrueForAll(r => r.Loaded))
                    {
                        Console.WriteLine("race server: all {0} loaded, start", m_room.Count);
                        m_room.ForEach(r => Send(r, PC_StartGame, Int(0)));
                    }
                }
                else if (id == CP_GameFinish)
                {
                    Console.WriteLine("race server: player {0} finished", racer.PlayerId);
                    Send(racer, PC_QuitServer, Int(0));
                }
                else if (id >= CC_First && id <= CC_Last)
                {
                    byte[] packet = new byte[header.Length + body.Length];
                    header.CopyTo(packet, 0);
                    body.CopyTo(packet, header.Length);
                    foreach (Racer other in m_room)
                    {
                        if (other != racer)
                        {
                            Write(other, packet);
                        }
                    }
                }
            }
        }

        void Drop(Racer racer)
        {
            racer.Client.Close();
            lock (m_room)
            {
                if (!m_room.Remove(racer) || m_room.Count == 0)
                {
                    return;
                }
                Console.WriteLine("race server: player {0} dropped", racer.PlayerId);
                byte[] body = new byte[18];
                body[0] = body[9] = 4;
                BitConverter.GetBytes(m_room[0].PlayerId).CopyTo(body, 1);
                BitConverter.GetBytes(racer.PlayerId).CopyTo(body, 10);
                m_room.ForEach(r => Send(r, PC_OtherDisconnect, body));
            }
        }

        static byte[] Int(int value)
        {
            byte[] body = new byte[5];
            body[0] = 3;
            BitConverter.GetBytes(value).CopyTo(body, 1);
            return body;
        }

        static void Send(Racer racer, ushort id, byte[] body)
        {
            byte[] packet = new byte[8 + body.Length];
            BitConverter.GetBytes(id).CopyTo(packet, 0);
            BitConverter.GetBytes((uint)body.Length).CopyTo(packet, 4);
            body.CopyTo(packet, 8);
            Write(racer, packet);
        }

        static void Write(Racer racer, byte[] packet)
        {
            try
            {
                racer.Client.GetStream().Write(packet, 0, packet.Length);
            }
            catch (Exception e)
            {
                Console.WriteLine("race server: {0}", e.Message);
            }
        }

        static bool ReadAll(Stream stream, byte[] buffer)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int read = stream.Read(buffer, done, buffer.Length - done);
                if (read <= 0)
                {
                    return false;
                }
                done += read;
            }
            return true;
        }

        /// <summary>
        /// RaceServer.exe [port]: serves until Enter or the end of its input.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8767;
            using (new RaceServer(port))
            {
                Console.WriteLine("race server stand-in at 127.0.0.1:{0}", port);
                if (Console.ReadLine() == null)
                {
                    Thread.Sleep(Timeout.Infinite);
                }
            }
        }
    }
}
