using System;
using System.Net.Sockets;
using System.Reflection;
using CPackets;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class RoomTests
    {
        const string Rooms = "UI Root/UIRoomListPanel/adapter/content/frame/scroll_view/wrapcontent/item_0/";

        [Fact]
        public void HallQuickEntranceOpensTheRoomListWithTheServersRooms()
        {
            Assert.Equal("[75a5d6]ID:5001[-] 2/4, [75a5d6]ID:5002[-] 1/4, empty search told", Player.Play(RunRoomList));
        }

        static void RunRoomList()
        {
            using (Player.Servers())
            {
                string reached = "start";
                if (Player.LogIn("RoomTests"))
                {
                    GameHost.Execute("click " + Player.MainView + "/adapter/right/frame/Btn_mode_3", n => { });
                    Player.RunUntil(() => GameObject.Find("UI Root/UIQuickPanel/adapter") != null, 300);
                    GameHost.Execute("click UI Root/UIQuickPanel/adapter/center/scroll_view/wrapcontent/item_0", n => { });
                    if (Player.RunUntil(() => Player.Text(Rooms + "item_1/label_id") == "[75a5d6]ID:5002[-]", 300))
                    {
                        reached = Player.Text(Rooms + "item_0/label_id") + " " + Player.Text(Rooms + "item_0/label_count") + ", "
                            + Player.Text(Rooms + "item_1/label_id") + " " + Player.Text(Rooms + "item_1/label_count");
                        // The search's own check: no room id typed shows its notice and sends nothing.
                        GameHost.Execute("click UI Root/UIRoomListPanel/adapter/leftbottom/frame/Btn_search", n => { });
                        reached += Player.RunUntil(() => GameObject.Find("UI Root/UINoticeMsg") != null, 30) ? ", empty search told" : "";
                    }
                }
                Player.Reached(reached);
            }
        }

        [Fact]
        public void RaceServerMakesTheFirstHostRelaysThePlayersPacketsAndTellsADrop()
        {
            // The manager registers the packet factories.
            Assert.NotNull(Singleton<ClientNetManager>.Instance);
            using (new RaceServer.RaceServer(8767))
            using (TcpClient host = new TcpClient("127.0.0.1", 8767))
            using (TcpClient guest = new TcpClient("127.0.0.1", 8767))
            {
                Assert.Equal(1, Connect(host, 11));
                Assert.Equal(0, Connect(guest, 12));

                CC_AddAICar sent = new CC_AddAICar();
                sent.playerId = 11;
                sent.addAICar = "{\"car\":1}";
                Send(host, sent);
                Assert.Equal(sent.addAICar, Assert.IsType<CC_AddAICar>(Receive(guest)).addAICar);

                host.Close();
                PC_OtherDisconnect drop = Assert.IsType<PC_OtherDisconnect>(Receive(guest));
                Assert.Equal(11UL, drop.m_disconnectId);
                Assert.Equal(12UL, drop.m_hostId);
            }
        }

        // The connect reply's type: 1 makes the player the host (both packets are internal).
        static int Connect(TcpClient client, ulong playerId)
        {
            Packet connect = (Packet)Activator.CreateInstance(typeof(Packet).Assembly.GetType("CPackets.CP_Connect"), true);
            connect.GetType().GetField("m_playerId", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(connect, playerId);
            Send(client, connect);
            Packet reply = Receive(client);
            Assert.Equal("PC_Connect", reply.GetType().Name);
            return (int)reply.GetType().GetField("m_iType").GetValue(reply);
        }

        // Written by the game's own output stream, as ClientNet sends.
        static void Send(TcpClient client, Packet packet)
        {
            SocketOutputStream output = new SocketOutputStream();
            output.Init(1024);
            output.WritePacket(packet);
            uint size = output.GetAvailableDataSize();
            byte[] wire = new byte[size];
            output.ReadData(wire, size);
            client.GetStream().Write(wire, 0, wire.Length);
        }

        // Read by the game's own packet factory and reader, as ClientNet reads.
        static Packet Receive(TcpClient client)
        {
            client.ReceiveTimeout = 5000;
            byte[] header = new byte[PacketDefine.PACKET_HEADER_SIZE];
            ReadAll(client, header);
            byte[] body = new byte[BitConverter.ToUInt32(header, 4)];
            ReadAll(client, body);
            SocketInputStream input = new SocketInputStream();
            input.Init(1024);
            input.AddData(body, (uint)body.Length);
            Packet packet = TcpConfig.g_PacketFactoryManager.CreatePacket(BitConverter.ToUInt16(header, 0));
            Assert.True(packet.Read(input));
            return packet;
        }

        static void ReadAll(TcpClient client, byte[] buffer)
        {
            for (int done = 0; done < buffer.Length;)
            {
                int read = client.GetStream().Read(buffer, done, buffer.Length - done);
                Assert.True(read > 0);
                done += read;
            }
        }
    }
}
