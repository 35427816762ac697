/*
 * End-to-end scenarios that drive the running game through its room screens by UI object paths,
 * plus a check of the race server on its own. Each run logs in against the servers from
 * Player.Servers and walks the screens with GameHost.Execute and Player helpers. It builds a
 * reached string stage by stage and hands it to Player.Reached at the end, and the Fact compares
 * Player.Play's result with the expected text. For the race, a second TCP client plays the rival
 * on port 8767. Send, Receive and Connect frame packets with the game's own stream and factory
 * classes, so both sides use one wire format.
 */
using System;
using System.Net.Sockets;
using System.Reflection;
using CarMovingSync;
using CPackets;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class RoomTests
    {
        /// <summary>
        /// Prefix of the room list's rows: item_0, item_1 are the rows as shown, each with label_id
        /// and label_count.
        /// </summary>
        const string Rooms = "UI Root/UIRoomListPanel/adapter/content/frame/scroll_view/wrapcontent/item_0/";

        /// <summary>
        /// Prefix of the room list's type tabs; Tab_2 and Tab_3 are used below to show one type's
        /// rooms.
        /// </summary>
        const string Tabs = "UI Root/UIRoomListPanel/adapter/lefttop/frame/";

        const string Room = "UI Root/UIRoomPanel/adapter/";

        /// <summary>
        /// The quick panel's entries: item_0 opens the room list and item_1 the quick match checked
        /// with the full-box dialog.
        /// </summary>
        const string Quick = "UI Root/UIQuickPanel/adapter/center/scroll_view/wrapcontent/";

        const string Full = "UI Root/UIDialogOkAndCancel/adapter/frame/normal_withBtnInfo/";

        [Fact]
        public void RoomListPasswordQuickEnterRoomReadyMatchAndACarSyncFromTheRaceServer()
        {
            // The expected text follows the scenario's stages in order, separated by "; ", so a
            // run that stops early gives a shorter string and the mismatch shows the last stage
            // reached.
            Assert.Equal("Dialog_normalOk_containerFull CommonText_ensure PvpEntrance_noTip CommonText_cancel, cancelled; [75a5d6]ID:5001[-] 2/4, [75a5d6]ID:5003[-] 1/4 (4 listed); Timer [75a5d6]ID:5002[-] [75a5d6]ID:5004[-], wrong password told; "
                + "Racing [75a5d6]ID:5001[-] (1 listed); "
                + "[f5cc70]ID:5001[-] Match_Racing custom_130 [f5cc70]Rival[-] [f5cc70]Drifter[-] [f5cc70]Tester[-] 55 性能 602 Lv 3 3; "
                + "rival's car at (12.0, 0.0, 34.0) drift 77; started; T_GameBalance None", Player.Play(RunRoom));
        }

        /// <summary>
        /// Each stage runs only if the wait before it succeeded; whatever was reached is still
        /// reported at the end.
        /// </summary>
        static void RunRoom()
        {
            // The race server listens on 8767, the port RivalSync's rival connects to; both
            // servers are disposed when the run ends.
            using (Player.Servers())
            using (new RaceServer.RaceServer(8767))
            {
                // Stays "start" when the login fails.
                string reached = "start";
                if (Player.LogIn("RoomTests"))
                {
                    // Btn_mode_3 opens the quick panel; Execute's callback is not used.
                    GameHost.Execute("click " + Player.MainView + "/adapter/right/frame/Btn_mode_3", n => { });
                    Player.RunUntil(() => GameObject.Find("UI Root/UIQuickPanel/adapter") != null, 300);
                    // The quick match with the boxes full asks first; its cancel sends no match.
                    Player.Click(Quick + "item_1", Full + "Btn_Cancel");
                    // The buttons' captions are set in their first frames.
                    Player.RunUntil(() => false, 30);
                    // The dialog's texts are read before Cancel is clicked, because the dialog is
                    // gone afterwards.
                    string full = Player.Text(Full + "label_content/UILabel") + " " + Player.Text(Full + "Btn_OK/label") + " "
                        + Player.Text(Full + "label_ok") + " " + Player.Text(Full + "Btn_Cancel/label");
                    Player.Click(Full + "Btn_Cancel");
                    // Looking up Btn_cancel after the click tells whether the dialog closed.
                    reached = full + (GameObject.Find(Full + "Btn_Cancel") == null ? ", cancelled" : ", still open");
                    GameHost.Execute("click " + Quick + "item_0", n => { });
                    // The list is ready once the second row shows room 5003; on timeout the run
                    // reports only the dialog part.
                    if (Player.RunUntil(() => Player.Text(Rooms + "item_1/label_id") == "[75a5d6]ID:5003[-]", 300))
                    {
                        // Listed then appends how many rows the list holds once it has settled,
                        // e.g. " (4 listed)" with all rooms.
                        reached += "; " + Player.Text(Rooms + "item_0/label_id") + " " + Player.Text(Rooms + "item_0/label_count") + ", "
                            + Player.Text(Rooms + "item_1/label_id") + " " + Player.Text(Rooms + "item_1/label_count") + Listed();
                        // Each type's tab lists the rooms of its type: the Timer tab its two.
                        GameHost.Execute("click " + Tabs + "Tab_2", n => { });
                        // The wait's result is not checked, so a tab that never shows 5004
                        // surfaces only as wrong ids in reached.
                        Player.RunUntil(() => Player.Text(Rooms + "item_1/label_id") == "[75a5d6]ID:5004[-]", 300);
                        reached += "; Timer " + Player.Text(Rooms + "item_0/label_id") + " " + Player.Text(Rooms + "item_1/label_id");
                        // The locked room with a wrong password: the server's answer is told.
                        GameHost.Execute("click " + Rooms + "item_0", n => { });
                        Player.RunUntil(() => GameObject.Find("UI Root/UIInputPop/adapter") != null, 60);
                        // Types 999, a wrong password, into the popup's field.
                        GameHost.Execute("input UI Root/UIInputPop/adapter/frame/input_username 999", n => { });
                        GameHost.Execute("click UI Root/UIInputPop/adapter/frame/Btn_OK", n => { });
                        // Appends only when the notice appears and its key is RoomPassword;
                        // otherwise the expected text fails here.
                        reached += Player.RunUntil(() => GameObject.Find("UI Root/UINoticeMsg") != null, 60) && Player.Notice() == "RoomPassword" ? ", wrong password told" : "";
                        // The Racing tab's quick enter joins its room.
                        GameHost.Execute("click " + Tabs + "Tab_3", n => { });
                        // The Racing tab is expected to list room 5001 alone.
                        Player.RunUntil(() => Player.Text(Rooms + "item_0/label_id") == "[75a5d6]ID:5001[-]", 300);
                        reached += "; Racing " + Player.Text(Rooms + "item_0/label_id") + Listed() + ";";
                        GameHost.Execute("click UI Root/UIRoomListPanel/adapter/leftbottom/frame/Btn_EnterRoom", n => { });
                        // The third seat's number label appears once the room panel is filled from
                        // the server; item_2 is the player's own seat.
                        if (Player.RunUntil(() => Player.Text(Room + "center/frame/item_2/label_name/label_num") != null, 300))
                        {
                            reached += " " + Player.Text(Room + "lefttop/right/label_id") + " " + Player.Text(Room + "right/frame/match/label_name")
                                + " " + Player.Text(Room + "right/frame/Btn_Start/label") + " " + Player.Text(Room + "center/frame/item_0/label_name/label_num")
                                + " " + Player.Text(Room + "center/frame/item_1/label_name/label_num") + " " + Player.Text(Room + "center/frame/item_2/label_name/label_num");
                            // The room's time, synced with the server once a second.
                            Player.RunUntil(() => Player.Text(Room + "right/frame/timer/label_time") == "55", 120);
                            // Appended even if the wait timed out, so a stalled timer shows its
                            // last value.
                            reached += " " + Player.Text(Room + "right/frame/timer/label_time");
                            // The own seat's car change: the seat shows the chosen car's score from its record.
                            string choice = "UI Root/UILevelSelectCar/adapter/frame/content/";
                            // The second argument names the object the next click needs, here the
                            // first car of the selection grid.
                            Player.Click(Room + "center/frame/item_2/Btn_selectcar", choice + "scroll_view/grid/item00(Clone)");
                            Player.Click(choice + "scroll_view/grid/item00(Clone)");
                            Player.Click(choice + "Btn_OK");
                            // Waits until the seat's car label no longer shows its earlier score.
                            Player.RunUntil(() => Player.Text(Room + "center/frame/item_2/item_car/label_pref") != "性能 501", 120);
                            reached += " " + Player.Text(Room + "center/frame/item_2/item_car/label_pref");
                            GameHost.Execute("click " + Room + "right/frame/Btn_Start", n => { });
                            // The race's loading rows: each racer's level.
                            string load = "UI Root/UILoadingFrame(Clone)/UILoading_1(Clone)/state_1/";
                            // The second loading row's level label appearing means both racers'
                            // rows exist.
                            Player.RunUntil(() => Player.Text(load + "item_1/label_level") != null, 300);
                            reached += " Lv " + Player.Text(load + "item_0/label_level") + " " + Player.Text(load + "item_1/label_level");
                            // RivalSync adds the race-server part and, through Started, the race's
                            // start and end.
                            reached += RivalSync();
                        }
                    }
                }
                Player.Reached(reached);
            }
        }

        [Fact]
        public void TheRoomsChatOpensOnItsRoomTabAndShowsIt()
        {
            Assert.Equal("room tab True, room chat shown", Player.Play(RunRoomChat));
        }

        static void RunRoomChat()
        {
            using (Player.Servers())
            {
                string reached = "start";
                if (Player.LogIn("RoomTests"))
                {
                    GameHost.Execute("click " + Player.MainView + "/adapter/right/frame/Btn_mode_3", n => { });
                    Player.RunUntil(() => GameObject.Find(Quick + "item_0") != null, 300);
                    Player.Click(Quick + "item_0", Tabs + "Tab_3");
                    Player.Click(Tabs + "Tab_3", Rooms + "item_0/label_id");
                    Player.Click("UI Root/UIRoomListPanel/adapter/leftbottom/frame/Btn_EnterRoom", Room + "leftbottom/frame/Btn_chat");
                    Player.Click(Room + "leftbottom/frame/Btn_chat", "UI Root/UIChatPanel/adapter/frame/top/Tab/Tab_1");
                    // The chat tab's UIToggle value prints as True or False; the room frame
                    // existing means the room chat is shown.
                    reached = "room tab " + GameObject.Find("UI Root/UIChatPanel/adapter/frame/top/Tab/Tab_1").GetComponent<UIToggle>().value
                        + (GameObject.Find("UI Root/UIChatPanel/adapter/frame/room") != null ? ", room chat shown" : ", room chat hidden");
                }
                Player.Reached(reached);
            }
        }

        // The rooms listed, each once, after the list has asked for its rows.
        static string Listed()
        {
            // The condition is never true, so this just runs 60 frames for the list to create and
            // refresh its rows.
            Player.RunUntil(() => false, 60);
            int listed = 0;
            // GetComponentsInChildren without includeInactive skips inactive objects, so hidden
            // reused rows are not counted.
            foreach (UILabel label in GameObject.Find("UI Root/UIRoomListPanel/adapter/content/frame/scroll_view/wrapcontent").GetComponentsInChildren<UILabel>())
            {
                listed += label.name == "label_id" ? 1 : 0;
            }
            return " (" + listed + " listed)";
        }

        // The game is matched, connected to the race server as the host and has the rival's car: the
        // rival connects too and sends two sync packets, which the server relays into that car.
        static string RivalSync()
        {
            InGamingControl game = ControlManager.GetControl<InGamingControl>();
            // 7001 is the rival's player id; its character exists only once the match has loaded
            // the race.
            if (!Player.RunUntil(() => game.sceneModel.GetCharacter(7001) != null, 300))
            {
                return "; no rival's car";
            }
            using (TcpClient rival = new TcpClient("127.0.0.1", 8767))
            {
                // The reply type is not checked here, since the game has already connected as the
                // host.
                Connect(rival, 7001);
                // The query time used below, 1.1, lies between the two stamps 1.0 and 1.2.
                foreach (float stamp in new[] { 1.0f, 1.2f })
                {
                    CC_CarMovingSyncData sync = new CC_CarMovingSyncData();
                    sync.playerId = 7001;
                    sync.m_fMsgTime = stamp;
                    sync.fPosX = 12f;
                    sync.fPosZ = 34f;
                    sync.drift = 77;
                    Send(rival, sync);
                }
                Character car = game.sceneModel.GetCharacter(7001);
                // The sync manager is a non-public field of CarControl, read by reflection.
                CCarMoveStateSyncManager moves = (CCarMoveStateSyncManager)typeof(CarControl)
                    .GetField("mCCarMoveStateSyncManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(car._carControl);
                Func<Vector3> pos = () => moves.GetCurrentSyncRevisePos(1.1f).Value.m_carStatusFrame.m_DynamicStatus.m_vPos;
                // The position is polled until x turns positive; both packets carry x 12 and z 34,
                // so the car should read (12.0, 0.0, 34.0).
                Player.RunUntil(() => pos().x > 0f, 300);
                // Started runs inside the using, so the rival's socket is still open for it.
                return "; rival's car at " + pos() + " drift " + car._currentCharacterData._fTotal_DriftDistance + Started(rival);
            }
        }

        // Both have loaded the scene: the rival says so, the game at the end of the first clip of
        // the scenery path that it plays before the countdown (the path's own event; the path
        // itself needs the scene); then the race server starts the race.
        static string Started(TcpClient rival)
        {
            // The rival's scene-loaded packet goes out first.
            Send(rival, new CP_LoadSceneFinish());
            CamPathEvent end = new CamPathEvent();
            end.CamPathType = eCamPathType.SceneryCamPath;
            end.EventType = eCamPathEventType.End;
            end.PlayingIndex = 0;
            // Posts the end of the scenery path's first clip, the game's own signal that its
            // loading is done.
            EventManager.PostEvent(eEventDefine.EventType_CameraPath, end);
            bool started = false;
            // Receive is called only when data is available, so the poll never blocks; packets
            // other than PC_StartGame are read and dropped, and the assignment inside the
            // condition makes later polls stop at started.
            Player.RunUntil(() => started || (rival.Available > 0 && Receive(rival) is PC_StartGame && (started = true)), 300);
            if (!started)
            {
                return "; not started";
            }
            // The host's finish as the rules ask for it at the race's end: the race server quits, the
            // game server's balance reaches its handler (whose next step needs the race manager).
            PVPManagerControl pvp = ControlManager.GetControl<PVPManagerControl>();
            pvp.SendGameEndRequest();
            // The request kind is read right after sending, before its answer resets netProto.
            string sent = pvp.netProto.ToString();
            // Waits up to 600 frames for the answer to bring netProto back to None.
            Player.RunUntil(() => pvp.netProto == NetProto.None, 600);
            return "; started; " + sent + " " + pvp.netProto;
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
                // The first player to connect gets reply type 1, the host; the second gets 0.
                Assert.Equal(1, Connect(host, 11));
                Assert.Equal(0, Connect(guest, 12));

                CC_AddAICar sent = new CC_AddAICar();
                sent.playerId = 11;
                sent.addAICar = "{\"car\":1}";
                Send(host, sent);
                // The guest receives the host's packet with the same payload, as relayed by the
                // server.
                Assert.Equal(sent.addAICar, Assert.IsType<CC_AddAICar>(Receive(guest)).addAICar);

                host.Close();
                // After the host closes, the guest is told the dropped id, 11, and the new host,
                // 12, itself.
                PC_OtherDisconnect drop = Assert.IsType<PC_OtherDisconnect>(Receive(guest));
                Assert.Equal(11UL, drop.m_disconnectId);
                Assert.Equal(12UL, drop.m_hostId);
            }
        }

        // The connect reply's type: 1 makes the player the host (both packets are internal).
        static int Connect(TcpClient client, ulong playerId)
        {
            // CP_Connect is internal, so it is created by reflection with its non-public
            // constructor allowed.
            Packet connect = (Packet)Activator.CreateInstance(typeof(Packet).Assembly.GetType("CPackets.CP_Connect"), true);
            connect.GetType().GetField("m_playerId", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(connect, playerId);
            Send(client, connect);
            Packet reply = Receive(client);
            // The reply is matched by type name because PC_Connect is internal too.
            Assert.Equal("PC_Connect", reply.GetType().Name);
            return (int)reply.GetType().GetField("m_iType").GetValue(reply);
        }

        // Written by the game's own output stream, as ClientNet sends.
        static void Send(TcpClient client, Packet packet)
        {
            SocketOutputStream output = new SocketOutputStream();
            // The stream is given a 1024-byte buffer before the packet is written.
            output.Init(1024);
            output.WritePacket(packet);
            uint size = output.GetAvailableDataSize();
            byte[] wire = new byte[size];
            // Copies out everything WritePacket framed and sends it in a single write.
            output.ReadData(wire, size);
            client.GetStream().Write(wire, 0, wire.Length);
        }

        // Read by the game's own packet factory and reader, as ClientNet reads.
        static Packet Receive(TcpClient client)
        {
            // A reply that never comes fails after five seconds instead of hanging the test.
            client.ReceiveTimeout = 5000;
            byte[] header = new byte[PacketDefine.PACKET_HEADER_SIZE];
            ReadAll(client, header);
            // The header holds the body's length as a uint at offset 4 and the packet id as a
            // ushort at offset 0.
            byte[] body = new byte[BitConverter.ToUInt32(header, 4)];
            ReadAll(client, body);
            SocketInputStream input = new SocketInputStream();
            input.Init(1024);
            input.AddData(body, (uint)body.Length);
            // The factory builds an empty packet for the id, and Read must then fill it from the
            // body.
            Packet packet = TcpConfig.g_PacketFactoryManager.CreatePacket(BitConverter.ToUInt16(header, 0));
            Assert.True(packet.Read(input));
            return packet;
        }

        static void ReadAll(TcpClient client, byte[] buffer)
        {
            // A read can return fewer bytes than asked for, e.g. a 10-byte body arriving as 4 and
            // then 6, so reads repeat until the buffer is full.
            for (int done = 0; done < buffer.Length;)
            {
                int read = client.GetStream().Read(buffer, done, buffer.Length - done);
                // A read of 0 means the peer closed the connection, and the test fails.
                Assert.True(read > 0);
                done += read;
            }
        }
    }
}
