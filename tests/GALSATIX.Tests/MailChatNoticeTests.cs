/*
 * Tests for the mail, chat and notice controls. Most tests run without a server: the net status is
 * set to single game, and hand-written JSON replies go straight into each control's FromWeb
 * methods. Model and Control reuse a registered module or create one, and they record what they
 * create so Dispose can unregister only those. The constructor resets the web and DB managers and
 * loads a one-row constant table that holds the mail limit. Dispose undoes all of this, and xUnit
 * builds a new instance for each test, so every test gets the same fresh setup. One test plays the
 * real game through Player against running servers instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class MailChatNoticeTests : IDisposable
    {
        /// <summary>
        /// Records the param of every event it is registered for; a param that is not a ChatParam
        /// is stored as null because of the as cast.
        /// </summary>
        class ChatListener : EventManager.EventProcessInterface
        {
            public List<ChatParam> received = new List<ChatParam>();

            public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
            {
                received.Add(param as ChatParam);
            }
        }

        // The modules this test made; those that the game's start made already stay registered.
        List<object> m_created = new List<object>();

        /// <summary>
        /// Returns the registered model of type T if there is one, otherwise it builds one with
        /// create and keeps it for Dispose. Either way the model's data is cleared, so nothing left
        /// by the game's start or by an earlier test is seen.
        /// </summary>
        T Model<T>(Func<T> create) where T : ModelBase
        {
            T model = ModelManager.GetModel<T>();
            if (model == null)
            {
                model = create();
                m_created.Add(model);
            }
            model.ClearModelData();
            return model;
        }

        /// <summary>
        /// Reuses or creates the control the same way as Model does. On every call, including for a
        /// reused control, it runs InitServerUrl, PostInit and InitDataInfo in that order, so the
        /// control is set up again for each test.
        /// </summary>
        T Control<T>(Func<T> create) where T : ControlBase
        {
            T control = ControlManager.GetControl<T>();
            if (control == null)
            {
                control = create();
                m_created.Add(control);
            }
            control.InitServerUrl();
            control.PostInit();
            control.InitDataInfo();
            return control;
        }

        /// <summary>
        /// Taken when the instance is built, before the constructor switches to single game, so
        /// Dispose can put it back.
        /// </summary>
        ENetStatus m_netStatus = ConfigData.NetStatus;

        public MailChatNoticeTests()
        {
            // The requests go nowhere: the replies are handed to the controls here.
            ConfigData.NetStatus = ENetStatus.SingleGame;
            // Clears the web manager's state so a request queued by an earlier test cannot meet
            // this test's replies.
            Singleton<WebManager>.Instance.ResetInit();
            Singleton<DBManger>.Instance.Clear();
            // A tab-separated table with a header row and one row: the EmailNumTopLimit constant,
            // with type 0 and value 100.
            TextAsset constants = new TextAsset("Id\tName\tType\tValue\n"
                + (int)EConstant_ID.EmailNumTopLimit + "\tmail\t0\t100\r\n");
            constants.name = "T_Constant";
            // Earlier tables are closed before InitCreate loads only this one.
            TableInit.CloseFile();
            TableInit.InitCreate(new UnityEngine.Object[] { constants });
        }

        public void Dispose()
        {
            // Only models and controls are ever added to m_created, so anything that is not a
            // ModelBase is cast to ControlBase.
            foreach (object module in m_created)
            {
                if (module is ModelBase)
                {
                    ModelManager.UnRegister((ModelBase)module);
                }
                else
                {
                    ControlManager.UnRegister((ControlBase)module);
                }
            }
            TableInit.CloseFile();
            Singleton<DBManger>.Instance.Clear();
            ConfigData.NetStatus = m_netStatus;
        }

        /// <summary>
        /// Builds one mail as the server sends it. For example, Mail(2, 200, 1) gives Id 2, title
        /// "title2", SendTime 200 and Status 1, which the model reads as EEmailStatus.Process.
        /// </summary>
        static string Mail(int id, int sendTime, int status)
        {
            return "{\"Id\":" + id + ",\"Type\":0,\"Title\":\"title" + id + "\",\"Context\":\"text\",\"SendTime\":" + sendTime
                + ",\"OutTime\":4000000000,\"Status\":" + status + ",\"Attachment\":\"0\",\"GiftInfo\":\"0\"}";
        }

        [Fact]
        public void MailListReplyFillsTheModelAndAFullListDropsTheRest()
        {
            GameEmailModel model = Model(() => new GameEmailModel());
            GameEmailControl control = Control(() => new GameEmailControl());

            // The mails have SendTime 100 and 200, so the mail with SendTime 200 ("title2") is
            // expected at index 0.
            control.RecvEmailFromWeb(new RecvMessage("{\"info\":[" + Mail(1, 100, 0) + "," + Mail(2, 200, 1) + "]}"));

            Assert.Equal(2, model.GetEmailCount());
            // The newest first, as the mail list shows them.
            Assert.Equal("title2", model.GetEmailByIndex(0).m_title);
            Assert.Equal(EEmailStatus.Process, model.GetGameEmailByid(1).m_status);

            // A whole list ("synced") replaces the mail; a part of one only adds.
            control.RecvEmailFromWeb(new RecvMessage("{\"info\":[" + Mail(3, 300, 0) + "]}"));
            // Without "synced", mail 3 is added next to mails 1 and 2, so the count goes from 2 to
            // 3.
            Assert.Equal(3, model.GetEmailCount());
            control.RecvEmailFromWeb(new RecvMessage("{\"synced\":1,\"info\":[" + Mail(2, 200, 1) + "]}"));
            // With "synced":1, the one-mail list replaces all three, so only mail 2 is left.
            Assert.Equal(1, model.GetEmailCount());
            Assert.NotNull(model.GetGameEmailByid(2));
        }

        [Fact]
        public void MailIsReadClaimedAndDeletedByTheAnswersToItsRequests()
        {
            GameEmailModel model = Model(() => new GameEmailModel());
            GameEmailControl control = Control(() => new GameEmailControl());
            control.RecvEmailFromWeb(new RecvMessage("{\"info\":[" + Mail(1, 100, 0) + "," + Mail(2, 200, 0) + "]}"));
            GameEmail mail = model.GetGameEmailByid(1);
            List<EErrorCode> answers = new List<EErrorCode>();
            // No loading dialog: there are no screens here.
            UIPublicManager.isNetError = true;
            try
            {
                // OnReadEmail keeps the callback. The matching ReadEmailFromWeb reply, with ret 0
                // for Id 1, marks the mail Finish and hands Success to the callback.
                control.OnReadEmail(mail, r => answers.Add(r.errorCode));
                control.ReadEmailFromWeb(new RecvMessage("{\"ret\":0,\"Id\":1}"));
                Assert.Equal(EEmailStatus.Finish, mail.m_status);

                control.OnRewardEmail(mail, r => answers.Add(r.errorCode));
                control.RewardEmailFromWeb(new RecvMessage("{\"ret\":0,\"Id\":1}"));
                Assert.Equal(EEmailStatus.Reward, mail.m_status);

                control.OnDeleteEmail(new List<ulong> { 1 }, r => answers.Add(r.errorCode));
                // The delete reply gives its ids as a string under "Ids", not as a number under
                // "Id".
                control.DeleteEmailFromWeb(new RecvMessage("{\"ret\":0,\"Ids\":\"1\"}"));
                Assert.Null(model.GetGameEmailByid(1));

                // A mail that the server no longer has is dropped, and the error reaches the panel.
                control.OnReadEmail(model.GetGameEmailByid(2), r => answers.Add(r.errorCode));
                // The error code is sent as its number in "ret". Mail 2 is removed, so the count
                // falls from 1 to 0.
                control.ReadEmailFromWeb(new RecvMessage("{\"ret\":" + (int)EErrorCode.EmailNotExist + ",\"Id\":2}"));
                Assert.Equal(0, model.GetEmailCount());
            }
            finally
            {
                // Reset in finally so that the following tests get the loading dialog flag back at
                // false.
                UIPublicManager.isNetError = false;
            }
            // One answer per request, in the order the replies came: three successes, then the
            // error.
            Assert.Equal(new List<EErrorCode> { EErrorCode.ErrorCode_Success, EErrorCode.ErrorCode_Success,
                EErrorCode.ErrorCode_Success, EErrorCode.EmailNotExist }, answers);
        }

        [Fact]
        public void ADeletedMailLeavesTheOthersInTheDataTheLoginSigns()
        {
            GameEmailModel model = Model(() => new GameEmailModel());
            GameEmailControl control = Control(() => new GameEmailControl());
            control.RecvEmailFromWeb(new RecvMessage("{\"info\":[" + Mail(1, 100, 0) + "," + Mail(2, 200, 0) + "]}"));

            // The mail is deleted on the model directly, with no request or reply.
            model.DeleteGameEmail(1);

            // The login signs this list of the stored mails; the deleted one must not empty it.
            string mails = Singleton<DBManger>.Instance.GetNetData(EModuleDB_Type.Email, null);
            // The stored data for the Email module must still hold mail 2 and must no longer hold
            // mail 1.
            Assert.Contains("title2", mails);
            Assert.DoesNotContain("title1", mails);
        }

        /// <summary>
        /// Builds one chat line as the heartbeat sends it. Name, SendId and OwnerId are fixed, and
        /// only Uid, type, text and time change.
        /// </summary>
        static string Chat(int id, EChatType type, string info, string time)
        {
            return "{\"Uid\":" + id + ",\"Type\":" + (int)type + ",\"Name\":\"racer\",\"Info\":\"" + info + "\",\"Time\":\"" + time
                + "\",\"SendId\":7,\"OwnerId\":7}";
        }

        [Fact]
        public void ChatOfTheHeartBeatReachesTheModelForItsChannel()
        {
            // The player id is 5, not the chats' SendId of 7; the sending test below sets 7 and
            // expects IsSelf.
            Model(() => new PlayerAttriModel()).m_baseInfo.SetPlayerId(5);
            GameChatModel model = Model(() => new GameChatModel());
            GameChatControl control = Control(() => new GameChatControl());
            ChatListener listener = new ChatListener();
            // What earlier tests posted goes out before the listener comes.
            EventManager.Update();
            EventManager.RegisterEvent(eEventDefine.EventType_Chat, listener);
            try
            {
                // The reply's "index" is 12. It holds two World lines and one Fleet line, with the
                // newest World line being "second".
                control.ChatHeartBeatFromWeb(new RecvMessage("{\"index\":12,\"info\":["
                    + Chat(10, EChatType.World, "first", "2026-03-01 10:00:00") + ","
                    + Chat(11, EChatType.World, "second", "2026-03-01 10:00:05") + ","
                    + Chat(12, EChatType.Fleet, "team", "2026-03-01 10:00:06") + "]}"));
                // The chat events are posted, and delivered on the next frame.
                EventManager.Update();

                // Only the two World lines count for the World channel.
                Assert.Equal(2, model.GetChatNumByType(EChatType.World));
                // The newest at index 0: the hall and room previews show that one.
                Assert.Equal("second", model.GetGameChatByIndex(EChatType.World, 0).GetChatInfo(EChatInfoType.Info));
                // Chats of the fleet are kept with the room's.
                Assert.Equal("team", model.GetGameChatByIndex(EChatType.Room, 0).GetChatInfo(EChatInfoType.Info));
                // The control keeps the "index" of the last heartbeat reply.
                Assert.Equal(12UL, control.GetChatIndex());
                // One chat event per line, in the order received, and the Fleet line is reported
                // as Room.
                Assert.Equal(new List<EChatType> { EChatType.World, EChatType.World, EChatType.Room }, listener.received.ConvertAll(p => p.type));

                // A chat that the next heartbeat repeats is kept once.
                control.ChatHeartBeatFromWeb(new RecvMessage("{\"info\":[" + Chat(11, EChatType.World, "second", "2026-03-01 10:00:05") + "]}"));
                // Uid 11 is already kept, so the World count stays at 2.
                Assert.Equal(2, model.GetChatNumByType(EChatType.World));
            }
            finally
            {
                // Unregistered in finally so that a failed assertion cannot leave this listener
                // receiving other tests' chat events.
                EventManager.UnRegisterEvent(eEventDefine.EventType_Chat, listener);
            }
        }

        // Another player's world line, written at the game server while the player is in the hall,
        // comes with the chat beat: the world's newest line and the hall's bubble.
        [Fact]
        public void AnotherPlayersWorldLineComesWithTheChatBeat()
        {
            // Player.Play runs RunWorldLine in the game and returns the text passed to
            // Player.Reached. The expected text is the world chat's name, ": ", its text, then "
            // bubble".
            Assert.Equal("Chatter: Anyone for a race? bubble", Player.Play(RunWorldLine));
        }

        /// <summary>
        /// reached records how far the run got: "start" if login failed, "hall" if the bubble never
        /// showed up, or the chat line once the bubble appears.
        /// </summary>
        static void RunWorldLine()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("MailChatNoticeTests"))
                {
                    reached = "hall";
                    using (WebClient web = new WebClient())
                    {
                        // Posts a SendGroupTalk packet as another account, in the form the web
                        // layer uses (account, index and a JSON array of packets), so the
                        // logged-in player's chat beat brings that line back.
                        web.UploadValues("http://127.0.0.1:8766/", new NameValueCollection { { "account", "chatter" }, { "index", "1" },
                            { "packets", "[{\"_moduleName\":\"GameChatControl\",\"_actionCode\":\"SendGroupTalk\",\"type\":\"0\",\"content\":\"Anyone for a race?\",\"id\":\"1\"}]" } });
                    }
                    // Waits, with 300 as the RunUntil limit, for the message bubble on the hall's
                    // chat button. Only then is the newest World chat read.
                    if (Player.RunUntil(() => GameObject.Find(Player.MainView + "/adapter/leftbottom/frame/Btn_chat/Btn_message") != null, 300))
                    {
                        GameChat chat = ModelManager.GetModel<GameChatModel>().GetGameChatByIndex(EChatType.World, 0);
                        reached = chat.GetChatInfo(EChatInfoType.Name) + ": " + chat.GetChatInfo(EChatInfoType.Info) + " bubble";
                    }
                }
            }
            Player.Reached(reached);
        }

        [Fact]
        public void SentChatIsInItsChannelWhenTheChatPanelIsAnswered()
        {
            Model(() => new PlayerAttriModel()).m_baseInfo.SetPlayerId(7);
            GameChatModel model = Model(() => new GameChatModel());
            GameChatControl control = Control(() => new GameChatControl());
            // Starts at -1 so that the assertion fails if the callback never runs.
            int count = -1;

            // The callback counts the World chats at the moment the reply is handled. A count of 1
            // shows the line is in the model before the panel's callback runs.
            control.SendGroupTalk(EChatType.World, "hello", 0, r => count = model.GetChatNumByType(EChatType.World));
            control.SendTalkFromWeb(new RecvMessage("{\"ret\":0,\"info\":[" + Chat(20, EChatType.World, "hello", "2026-03-01 11:00:00") + "]}"));

            Assert.Equal(1, count);
            // IsSelf holds here because the player id was set to 7, the same as the chat's SendId.
            Assert.True(model.GetGameChatByIndex(EChatType.World, 0).IsSelf());
        }

        [Fact]
        public void NoticeIsKeptAndItsTextsShownInTurn()
        {
            // Reset here and again in finally, so the GameObjects made below do not stay for other
            // tests.
            EngineHost.Reset();
            Model(() => new NoticeModel());
            NoticeControl control = Control(() => new NoticeControl());
            GameObject bg = new GameObject("leftBG2");
            UILabel label = new GameObject("label").AddComponent<UILabel>();
            List<EErrorCode> answers = new List<EErrorCode>();
            try
            {
                // Before any answer there is nothing to show.
                control.ReadNotice(label, bg);
                // A new GameObject starts active, so false here means ReadNotice hid the
                // background when no notice was held.
                Assert.False(bg.activeSelf);

                control.RecvNotice(r => answers.Add(r.errorCode));
                // The reply holds two notice texts, "first" and "second".
                control.RecvNoticeFromWeb(new RecvMessage("{\"ret\":0,\"info\":[{\"content\":\"first\"},{\"content\":\"second\"}]}"));
                Assert.Equal(new List<EErrorCode> { EErrorCode.ErrorCode_Success }, answers);

                List<string> shown = new List<string>();
                // Three rounds, each reading twice and then hiding. The text shown moves on only
                // after HideNotice, not on the second read, and it wraps after the last: first,
                // second, first.
                for (int i = 0; i < 3; i++)
                {
                    // The top bar reads the notice when shown and again when the answer comes.
                    control.ReadNotice(label, bg);
                    control.ReadNotice(label, bg);
                    shown.Add(label.text);
                    control.HideNotice();
                }
                // After the last read the background is shown again.
                Assert.True(bg.activeSelf);
                Assert.Equal(new List<string> { "first", "second", "first" }, shown);
            }
            finally
            {
                EngineHost.Reset();
            }
        }
    }
}
