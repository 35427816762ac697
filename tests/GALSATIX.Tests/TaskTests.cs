/*
 * Checks how game tasks count events, save their progress and answer the server, using a two-row
 * task table built in memory. The constructor runs before each test: it initializes the game
 * logic, registers a TaskManagerControl if none exists, clears the data store and loads the table.
 * Dispose undoes this afterwards by removing each created task from both events, unregistering
 * each module the test made, closing the tables and clearing the store. Tasks are built from
 * server JSON through CreateFromServer, and their saved values are read back from the store with
 * Saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class TaskTests : IDisposable
    {
        /// <summary>
        /// Ids of the two rows in the test table: one counts bought goods up to 3, the other the
        /// account level up to 5.
        /// </summary>
        const int BuyGoodsTaskId = 9001;
        const int LevelTaskId = 9002;

        // The modules this test made; those that the game's start made already stay registered.
        List<object> m_created = new List<object>();
        /// <summary>
        /// Every task made by CreateFromServer, so Dispose can take it off the events.
        /// </summary>
        List<GameTask> m_tasks = new List<GameTask>();

        /// <summary>
        /// Builds one tab-separated row of 25 cells ending in CRLF. Every cell is "0" except the
        /// id, the Main task type, the name task&lt;id&gt;, the condition type, the goal, an empty
        /// cell 10 and cells 21 and 23, which are set to 1.
        /// </summary>
        static string Row(int id, ETaskConditionType condition, int goal)
        {
            string[] cells = new string[25];
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = "0";
            }
            cells[0] = id.ToString();
            cells[2] = ((int)ETaskType.Main).ToString();
            cells[3] = "task" + id;
            cells[6] = ((int)condition).ToString();
            cells[8] = goal.ToString();
            cells[10] = "";
            cells[21] = "1";
            cells[23] = "1";
            return string.Join("\t", cells) + "\r\n";
        }

        public TaskTests()
        {
            // As the game starts: the logic is registered first, then the tables are read.
            Singleton<GameLogicManager>.Instance.Init();
            if (ControlManager.GetControl<TaskManagerControl>() == null)
            {
                m_created.Add(new TaskManagerControl());
            }
            Singleton<DBManger>.Instance.Clear();
            TextAsset tasks = new TextAsset("Id\tNote\tType\tName\n"
                + Row(BuyGoodsTaskId, ETaskConditionType.BuyGoods, 3)
                + Row(LevelTaskId, ETaskConditionType.AccountLevel, 5));
            tasks.name = "T_Task";
            // Tables are closed here and again in Dispose, so each test's InitCreate starts from
            // the same state.
            TableInit.CloseFile();
            TableInit.InitCreate(new UnityEngine.Object[] { tasks });
        }

        public void Dispose()
        {
            foreach (GameTask task in m_tasks)
            {
                // Both event types are removed from every task, whatever its condition.
                EventManager.UnRegisterEvent(eEventDefine.EventType_BuyGoods, task);
                EventManager.UnRegisterEvent(eEventDefine.EventType_AccountLevel, task);
            }
            foreach (object module in m_created)
            {
                // Only modules this test created are unregistered; models go through ModelManager
                // and anything else is taken as a control.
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
        }

        GameTask CreateFromServer(string json)
        {
            GameTask task = new GameTask();
            m_tasks.Add(task);
            // CreateDB must accept the server JSON; a false return fails the test here rather than
            // later.
            Assert.True(task.CreateDB(new RecvMessage(json)));
            return task;
        }

        static string Saved(int taskId, string key)
        {
            // Reads the value stored under the given key for the task's id, widened to ulong, in
            // the Task module of the data store.
            return Singleton<DBManger>.Instance.GetDBdataByDBkey(EModuleDB_Type.Task, (ulong)taskId, key);
        }

        [Fact]
        public void BoughtGoodsCountUntilTheTaskFinishesAtItsGoal()
        {
            // The server starts the task at 1 toward its goal of 3.
            GameTask task = CreateFromServer("{\"Id\":" + BuyGoodsTaskId + ",\"TaskGoal\":1}");

            // Posted as the shop posts it after a purchase, and delivered on the next frame.
            EventManager.PostEvent(eEventDefine.EventType_BuyGoods, new TaskItemParam() { iAddParam = 1 });
            EventManager.Update();
            // 1 + 1 gives 2, still under the goal of 3.
            Assert.Equal(2, task._iCurrent);
            Assert.Equal(ENUM_TaskStatus.Process, task._eStatus);

            EventManager.PostEvent(eEventDefine.EventType_BuyGoods, new TaskItemParam() { iAddParam = 4 });
            EventManager.Update();
            // 2 + 4 would give 6, but progress stops at the goal of 3, which finishes the task and
            // saves both the progress and the status.
            Assert.Equal(3, task._iCurrent);
            Assert.Equal(ENUM_TaskStatus.Finish, task._eStatus);
            Assert.Equal("3", Saved(BuyGoodsTaskId, "TaskGoal"));
            Assert.Equal(((int)ENUM_TaskStatus.Finish).ToString(), Saved(BuyGoodsTaskId, "TaskStatus"));

            // A finished task no longer counts.
            EventManager.PostEvent(eEventDefine.EventType_BuyGoods, new TaskItemParam() { iAddParam = 1 });
            EventManager.Update();
            Assert.Equal(3, task._iCurrent);
            Assert.Equal(ENUM_TaskStatus.Finish, task._eStatus);
        }

        // A finish from the server is saved even where no prompt is shown: here the tasks open
        // at a level that the player has not reached.
        [Fact]
        public void AFinishFromTheServerIsSavedWithoutItsPrompt()
        {
            // One row of the function table: TotalTask opens at level 99, which the player has not
            // reached in these tests.
            TextAsset funcs = new TextAsset("#ID\tComment\tName\tOpenLevel\n" + (int)EFuncOpen.TotalTask + "\tTotalTask\tFuncName\t99\tFuncOpen_tip_level\t0\t0\t0\t\r\n");
            funcs.name = "T_FunctionOpen";
            TableInit.InitCreate(new UnityEngine.Object[] { funcs });
            if (ModelManager.GetModel<TaskManagerModel>() == null)
            {
                TaskManagerModel model = new TaskManagerModel();
                // A model made here is cleared before use and unregistered by Dispose.
                model.ClearModelData();
                m_created.Add(model);
            }
            GameTask task = CreateFromServer("{\"Id\":" + BuyGoodsTaskId + ",\"TaskGoal\":1}");
            // The server reports progress 3 and the Finish status, given as its number, for the
            // task that began at 1.
            task.OnUpdateTask(new RecvMessage("{\"TaskGoal\":3,\"TaskStatus\":" + (int)ENUM_TaskStatus.Finish + "}"));
            Assert.Equal("3", Saved(BuyGoodsTaskId, "TaskGoal"));
            Assert.Equal(((int)ENUM_TaskStatus.Finish).ToString(), Saved(BuyGoodsTaskId, "TaskStatus"));
        }

        [Fact]
        public void RefusedActivityRewardStillAnswersTheCaller()
        {
            TaskManagerControl control = ControlManager.GetControl<TaskManagerControl>();
            control.InitServerUrl();
            List<EErrorCode> answers = new List<EErrorCode>();
            // The request goes nowhere and no loading dialog opens: the reply is handed over here.
            ENetStatus netStatus = ConfigData.NetStatus;
            ConfigData.NetStatus = ENetStatus.SingleGame;
            UIPublicManager.isNetError = true;
            try
            {
                // Asks for the reward with argument 1 and a callback that records the reply's
                // error code, then feeds in a reply whose ret is HasGetReward.
                control.OnRewardActivePoint(1, r => answers.Add(r.errorCode));
                control.OnSendRewardFromWeb(new RecvMessage("{\"ret\":" + (int)EErrorCode.HasGetReward + "}"));
            }
            finally
            {
                UIPublicManager.isNetError = false;
                ConfigData.NetStatus = netStatus;
            }
            // The callback must run exactly once, with the refusal's code.
            Assert.Equal(new List<EErrorCode> { EErrorCode.HasGetReward }, answers);
        }

        [Fact]
        public void LevelTaskTakesThePlayersLevelRatherThanAddingIt()
        {
            PlayerAttriModel player = ModelManager.GetModel<PlayerAttriModel>();
            if (player == null)
            {
                player = new PlayerAttriModel();
                m_created.Add(player);
            }
            // The player's base info is shared, so the original is kept here and restored in
            // finally.
            PlayerBaseInfo baseInfo = player.m_baseInfo;
            player.m_baseInfo = new PlayerBaseInfo() { _PlayerGrade = 2 };
            try
            {
                // The new task starts from the level the player already has.
                GameTask task = CreateFromServer("{\"Id\":" + LevelTaskId + "}");
                Assert.Equal(2, task._iCurrent);

                // Posted as the player's control posts a level up, and delivered on the next frame.
                EventManager.PostEvent(eEventDefine.EventType_AccountLevel, new TaskItemParam() { iAddParam = 4 });
                EventManager.Update();
                // Level 4 replaces the starting 2; adding would have given 6.
                Assert.Equal(4, task._iCurrent);
                Assert.Equal(ENUM_TaskStatus.Process, task._eStatus);

                EventManager.PostEvent(eEventDefine.EventType_AccountLevel, new TaskItemParam() { iAddParam = 5 });
                EventManager.Update();
                // Reaching the goal of 5 finishes the task.
                Assert.Equal(5, task._iCurrent);
                Assert.Equal(ENUM_TaskStatus.Finish, task._eStatus);
            }
            finally
            {
                player.m_baseInfo = baseInfo;
            }
        }
    }
}
