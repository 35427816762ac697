/*
 * Covers the game's core plumbing: event delivery through EventManager, self-registering models
 * and controls, kept response actions, loading a constant table through TableInit, per-frame
 * update components, scheduled game tasks and the asynchronous worker's shutdown. Each test
 * registers what it needs with a static manager and removes it in a finally block, because a
 * leftover registration would change what later tests see. Tests that drive frames reset
 * EngineHost before and after.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The game's managers (EventManager, ModelManager, ControlManager) are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GALSATIX.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Records each event's integer parameter, or -1 when the parameter is not an IntParam
        /// (null included). It then runs onEvent, so a test can act in the middle of a delivery.
        /// </summary>
        class Listener : EventManager.EventProcessInterface
        {
            public List<int> received = new List<int>();
            public Action onEvent;

            public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
            {
                IntParam intParam = param as IntParam;
                received.Add(intParam != null ? intParam.paramInt : -1);
                if (onEvent != null)
                {
                    onEvent();
                }
            }
        }

        /// <summary>
        /// Records the deltaTime of each update call, so a test can count frames and check the step
        /// each one received.
        /// </summary>
        class Stepper : UpdateComponent
        {
            public List<float> steps = new List<float>();

            public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
            {
                steps.Add(deltaTime);
            }
        }

        /// <summary>
        /// Logs the manager calls it receives, in order, as strings such as InitFalse or Reset0;
        /// the other overrides do nothing.
        /// </summary>
        class CoreTestModel : ModelBase
        {
            public List<string> calls = new List<string>();

            public override void InitModelData(bool bIsFresh) { calls.Add("Init" + bIsFresh); }
            public override void ClearModelData() { calls.Add("Clear"); }
            public override void Reset_Time(int iType) { calls.Add("Reset" + iType); }
            public override void TimingSave() { }
            public override EModuleDB_Type[] GetLocalNet() { return null; }
            protected override void LoadModelDBData() { }
            protected override void FirstInitDB() { }
        }

        /// <summary>
        /// Exposes the protected action table of ControlBase to tests: Keep stores an action and
        /// returns its id, and Answer runs the action stored under an id.
        /// </summary>
        class CoreTestControl : ControlBase
        {
            public int postInit;
            public ResponseBase answer;

            public override void PostInit()
            {
                base.PostInit();
                postInit++;
            }

            public int Keep(Action<ResponseBase> action)
            {
                return AddAction(action);
            }

            public void Answer(int id, ResponseBase response)
            {
                ExcuteAction(id, response);
            }
        }

        /// <summary>
        /// Adds a background worker thread and Stops, which shuts the module down and waits at most
        /// two seconds for that thread, returning whether it ended.
        /// </summary>
        class Worker : AbsAsynchModule
        {
            public Worker()
            {
                // A worker left waiting must not keep the test run alive.
                asynchThread.IsBackground = true;
            }

            public bool Stops()
            {
                Shutdown();
                return asynchThread.Join(2000);
            }
        }

        [Fact]
        public void PostedEventReachesEachRegisteredProcessorUntilUnregistered()
        {
            Listener first = new Listener();
            Listener second = new Listener();
            EventManager.RegisterEvent(eEventDefine.EventType_TipInfo, first);
            EventManager.RegisterEvent(eEventDefine.EventType_TipInfo, second);
            // first is registered twice; the single 7 it receives below shows that the duplicate
            // adds no second delivery.
            EventManager.RegisterEvent(eEventDefine.EventType_TipInfo, first);
            try
            {
                EventManager.PostEvent(eEventDefine.EventType_TipInfo, new IntParam { paramInt = 7 });
                // A posted event is queued, not delivered, so nothing arrives before
                // EventManager.Update; the Hook event has no processor in this test.
                EventManager.PostEvent(eEventDefine.EventType_Hook, new IntParam { paramInt = 8 });
                Assert.Empty(first.received);

                // Delivered on the next frame's update, once to each, and only for its id.
                EventManager.Update();
                Assert.Equal(new List<int> { 7 }, first.received);
                Assert.Equal(new List<int> { 7 }, second.received);

                EventManager.UnRegisterEvent(eEventDefine.EventType_TipInfo, first);
                // SendEvent delivers at once, without waiting for Update, and only to the
                // processors still registered.
                EventManager.SendEvent(eEventDefine.EventType_TipInfo, new IntParam { paramInt = 9 });
                Assert.Equal(new List<int> { 7 }, first.received);
                Assert.Equal(new List<int> { 7, 9 }, second.received);
            }
            finally
            {
                // Unregistering again covers a failed assertion; in a passing run first is already
                // removed, so this call is made for a processor that is gone.
                EventManager.UnRegisterEvent(eEventDefine.EventType_TipInfo, first);
                EventManager.UnRegisterEvent(eEventDefine.EventType_TipInfo, second);
            }
        }

        [Fact]
        public void ProcessorUnregisteredWhileAnEventIsDeliveredGetsNoMore()
        {
            Listener first = new Listener();
            Listener second = new Listener();
            // The first one drops the second, as a finished task drops its listener.
            first.onEvent = () => EventManager.UnRegisterEvent(eEventDefine.EventType_Chat, second);
            EventManager.RegisterEvent(eEventDefine.EventType_Chat, first);
            EventManager.RegisterEvent(eEventDefine.EventType_Chat, second);
            try
            {
                // A null parameter reaches first as -1, so the event is delivered even without a
                // parameter.
                EventManager.PostEvent(eEventDefine.EventType_Chat, null);
                EventManager.Update();

                Assert.Equal(new List<int> { -1 }, first.received);
                // second was registered when the event was queued but was removed by first during
                // delivery; the assertion requires that a processor removed mid-delivery is
                // skipped.
                Assert.Empty(second.received);
            }
            finally
            {
                EventManager.UnRegisterEvent(eEventDefine.EventType_Chat, first);
                EventManager.UnRegisterEvent(eEventDefine.EventType_Chat, second);
            }
        }

        [Fact]
        public void ModulesRegisterThemselvesWithTheirManagers()
        {
            // Constructing a model or a control registers it with its manager; no explicit
            // register call is made.
            CoreTestModel model = new CoreTestModel();
            CoreTestControl control = new CoreTestControl();
            try
            {
                Assert.Same(model, ModelManager.GetModel<CoreTestModel>());
                Assert.Same(control, ControlManager.GetControl<CoreTestControl>());

                ModelManager.InitModelData(false);
                ModelManager.Reset_Time(0);
                // InitModelData runs ClearModelData before InitModelData, and Reset_Time follows
                // as called.
                Assert.Equal(new List<string> { "Clear", "InitFalse", "Reset0" }, model.calls);

                ControlManager.PostInit();
                Assert.Equal(1, control.postInit);

                // One module of a type: a second one is refused.
                Assert.Throws<ArgumentException>(() => new CoreTestModel());
            }
            finally
            {
                // Removing both modules lets a later test construct them again; the lookups after
                // this block confirm that both are gone.
                ModelManager.UnRegister(model);
                ControlManager.UnRegister(control);
            }
            Assert.Null(ModelManager.GetModel<CoreTestModel>());
            Assert.Null(ControlManager.GetControl<CoreTestControl>());
        }

        [Fact]
        public void KeptActionIsAnsweredOnceByItsId()
        {
            CoreTestControl control = new CoreTestControl();
            try
            {
                List<string> answers = new List<string>();
                int first = control.Keep(r => answers.Add("first " + r.errorCode));
                int second = control.Keep(r => answers.Add("second " + r.errorCode));
                Assert.NotEqual(first, second);

                // The second id is answered twice, but only the first answer is recorded, so an
                // action is dropped once it has run.
                control.Answer(second, new ResponseBase(EErrorCode.EmailNotExist));
                control.Answer(second, new ResponseBase());
                control.Answer(first, new ResponseBase());

                // The answers are recorded in the order the ids were answered, not the order the
                // actions were kept.
                Assert.Equal(new List<string> { "second EmailNotExist", "first " + new ResponseBase().errorCode }, answers);
            }
            finally
            {
                ControlManager.UnRegister(control);
            }
        }

        [Fact]
        public void TableInitLoadsALoaderFromItsTable()
        {
            // The table is tab-separated, with a header line, a # line among the rows and CRLF
            // line ends. The loader has to get past all three for both typed lookups below to
            // succeed.
            TextAsset constants = new TextAsset("Id\tName\tType\tValue\n"
                + "#comment\n"
                + (int)EConstant_ID.EmailNumTopLimit + "\tmail\t0\t100\r\n"
                + (int)EConstant_ID.ChatInterval + "\tchat\t1\t2.5\r\n");
            // GetDB looks the asset up by this name; a table that was never loaded, such as T_Vip,
            // gives null.
            constants.name = "T_Constant";

            // CloseFile first drops any tables an earlier test loaded, so the lookups see only
            // this asset.
            TableInit.CloseFile();
            TableInit.InitCreate(new UnityEngine.Object[] { constants });
            try
            {
                Assert.NotNull(TableInit.GetDB("T_Constant"));
                Assert.Null(TableInit.GetDB("T_Vip"));
                Assert.Equal(100, TableInit.ConstantData.GetIntConstantById(EConstant_ID.EmailNumTopLimit));
                Assert.Equal(2.5f, TableInit.ConstantData.GetFloatConstantById(EConstant_ID.ChatInterval));
            }
            finally
            {
                TableInit.CloseFile();
            }
        }

        [Fact]
        public void AddedComponentIsSteppedEachFrameUntilRemoved()
        {
            EngineHost.Reset();
            Stepper stepper = new Stepper();
            UpdateComponentManager manager = Singleton<UpdateComponentManager>.Instance;
            try
            {
                manager.AddUpdateComponent(stepper, eUpdateSpace.UpdateTime_None);
                // The component is added twice yet stepped once per frame, as the two recorded
                // steps after two frames show.
                manager.AddUpdateComponent(stepper, eUpdateSpace.UpdateTime_None);
                EngineHost.RunFrame();
                EngineHost.RunFrame();
                // Each step receives EngineHost.FrameTime as its deltaTime.
                Assert.Equal(new List<float> { EngineHost.FrameTime, EngineHost.FrameTime }, stepper.steps);

                manager.DelUpdateComponent(stepper);
                EngineHost.RunFrame();
                Assert.Equal(2, stepper.steps.Count);
            }
            finally
            {
                // Removing again covers a failed assertion that happens before the earlier
                // removal.
                manager.DelUpdateComponent(stepper);
                EngineHost.Reset();
            }
        }

        static uint UnixTime(DateTime time)
        {
            // Gives the seconds since the Unix epoch for the given time in UTC, the form
            // NetTime.InitTime takes; a Local time is converted first.
            return (uint)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        [Fact]
        public void DailyTaskRunsOnceWhenItsTimeComes()
        {
            // The clock starts 30 seconds before local midnight, so the task written 0 0 * * is
            // not yet due on the first update.
            DateTime day = new DateTime(2026, 3, 1, 23, 59, 30, DateTimeKind.Local);
            NetTime.InitTime(UnixTime(day));
            GameTaskManager manager = new GameTaskManager();
            int midnight = 0;
            int six = 0;
            manager.AddGameTask("0 0 * *", "SpecialTimeTask", () => midnight++);
            manager.AddGameTask("0 6 * *", "SpecialTimeTask", () => six++);

            manager.update(0f, 0f, 0f);
            Assert.Equal(0, midnight);

            // Forty seconds later the clock is past midnight; two updates run the midnight task
            // only once.
            NetTime.InitTime(UnixTime(day.AddSeconds(40)));
            manager.update(0f, 0f, 0f);
            manager.update(0f, 0f, 0f);
            Assert.Equal(1, midnight);
            Assert.Equal(0, six);

            // Six hours and 35 seconds after the start is 6:00:05 local time, so the 0 6 task runs
            // once and the midnight task does not repeat.
            NetTime.InitTime(UnixTime(day.AddHours(6).AddSeconds(35)));
            manager.update(0f, 0f, 0f);
            Assert.Equal(1, midnight);
            Assert.Equal(1, six);
        }

        // Shutdown while the worker waits on an empty queue ends the worker.
        [Fact]
        public void AsynchModuleShutdownEndsAnIdleWorker()
        {
            Worker worker = new Worker();
            // The pause lets the worker reach its wait on the empty queue before Shutdown is
            // called.
            System.Threading.Thread.Sleep(200);
            Assert.True(worker.Stops());
        }
    }
}
