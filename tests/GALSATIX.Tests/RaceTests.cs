/*
 * Tests that drive race components directly rather than through the player's screens. Most tests
 * call EngineHost.Reset first, build bare GameObjects with the component under test, then advance
 * time with EngineHost.RunFrame and deliver posted events with EventManager.Update before
 * asserting. The two skill-trigger tests and the glass-part test touch no engine state and skip
 * the reset.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class RaceTests
    {
        /// <summary>
        /// Records the parameter of each event it is registered for; the `as` cast stores null for
        /// any parameter that is not a RacerReachingFinishPointParam, so the count still grows.
        /// </summary>
        class FinishListener : EventManager.EventProcessInterface
        {
            public List<RacerReachingFinishPointParam> received = new List<RacerReachingFinishPointParam>();

            public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
            {
                received.Add(param as RacerReachingFinishPointParam);
            }
        }

        [Fact]
        public void SkillTriggerGreaterThanNeedsMoreThanTheParameter()
        {
            // Parameter 100 with a greater-than comparison: 100 is equal, not greater, so it
            // fails, while 101 passes.
            CSkillTrigger trigger = new CSkillTrigger(100f, ESkillTriggerCompOptType.SKILLTRIGGER_COMPOPT_GRATERTHAN, 1, ESkillEffectObj.SKILLEFFECTOBJ_INVALIDE);

            Assert.False(trigger.IsSatisfy(100f));
            Assert.True(trigger.IsSatisfy(101f));
        }

        [Fact]
        public void SkillTriggerModEqualZeroFiresOnMultiplesOnly()
        {
            // Modulo against 25: 75 leaves remainder 0 and fires, while 80 leaves 5 and does not.
            CSkillTrigger trigger = new CSkillTrigger(25f, ESkillTriggerCompOptType.SKILLTRIGGER_COMPOPT_MODEQUALZERO, 1, ESkillEffectObj.SKILLEFFECTOBJ_INVALIDE);

            Assert.True(trigger.IsSatisfy(75f));
            Assert.False(trigger.IsSatisfy(80f));
        }

        [Fact]
        public void AnItemSpawnedLateMeasuresItsFirstBeatFromTheSpawn()
        {
            EngineHost.Reset();
            // Sixty frames pass before the spawn, so a delta counted from the engine's start would
            // span all 64 frames and land above the asserted range; only a delta counted from the
            // spawn fits between 0.1 and 0.2.
            for (int i = 0; i < 60; i++)
            {
                EngineHost.RunFrame();
            }
            GALSATIXBaseItem item = new GameObject("LateItem").AddComponent<GALSATIXBaseItem>();
            item.TickInterval = 0.1f;

            // The first beat comes on the fourth frame, 0.13 s after the spawn.
            for (int i = 0; i < 4; i++)
            {
                EngineHost.RunFrame();
            }
            Assert.InRange(item.DeltaTime, 0.1f, 0.2f);
        }

        [Fact]
        public void RacerFinishesOnlyAfterItsLastLapAndEachLapIsReported()
        {
            EngineHost.Reset();
            GameObject car = new GameObject("Racer");
            GALSATIXWayPointPath path = car.AddComponent<GALSATIXWayPointPath>();
            GALSATIXRacerRegister register = car.AddComponent<GALSATIXRacerRegister>();
            FinishListener listener = new FinishListener();
            // The listener is registered through EventManager's static calls, so the finally block
            // removes it even when an assertion fails and keeps it out of other tests.
            EventManager.RegisterEvent(eEventDefine.EventType_OneRacerReachingFinishPoint, listener);
            try
            {
                register.Init(null, true);
                register.RacerStart();
                // The lap total is set after RacerStart; the first FinishOneLap then leaves the
                // racer on lap 2 of 2 and not yet finished.
                register.RacerData.TotalLap = 2;

                path.FinishOneLap();
                Assert.False(register.IsRacerFinished);
                Assert.Equal(2, register.RacerData.CurrentLap);

                path.FinishOneLap();
                // The lap events are posted, and delivered on the next frame.
                EventManager.Update();
                Assert.True(register.IsRacerFinished);
                Assert.Equal(2, register.RacerData.LapTimeList.Count);
                // One event per lap, both delivered by the single Update; the second carries the
                // car the register sits on.
                Assert.Equal(2, listener.received.Count);
                Assert.Same(car, listener.received[1].RacerGameObject);

                // A lap reported after the finish counts no more.
                path.FinishOneLap();
                EventManager.Update();
                // The third lap, reported after the finish, adds no event, so the count stays at
                // two.
                Assert.Equal(2, listener.received.Count);
            }
            finally
            {
                EventManager.UnRegisterEvent(eEventDefine.EventType_OneRacerReachingFinishPoint, listener);
            }
        }

        [Fact]
        public void ARacerClearedAtTheRacesEndCountsNoLapPostedForItsCar()
        {
            EngineHost.Reset();
            SceneObjManagerModel scene = new SceneObjManagerModel();
            scene.ClearModelData();
            Character_NPC racer = scene.NewPlayerNPC(1);
            GameObject car = new GameObject("Racer");
            // The NPC's car handle is pointed at the car, linking the register added to that car
            // back to this character.
            racer._carControl._renderCar._carHandle = car;
            GALSATIXWayPointPath path = car.AddComponent<GALSATIXWayPointPath>();
            GALSATIXRacerRegister register = car.AddComponent<GALSATIXRacerRegister>();
            // false here, where the finish test passes true with no character.
            register.Init(racer, false);
            register.RacerStart();

            // The car's lap is posted in the race's last frame, and the race's characters are
            // cleared before it is delivered.
            path.FinishOneLap();
            scene.DetachAllObject();
            EngineHost.RunFrame();
            EventManager.Update();

            // The lap posted before DetachAllObject is not counted when it is delivered, so the
            // index stays at 1.
            Assert.Equal(1, racer.GetLapIndex());
        }

        [Fact]
        public void ALapBeyondTheNumberMarkersShowsNoNumber()
        {
            EngineHost.Reset();
            CarCheckPointMgr mgr = new GameObject("CheckPoints").AddComponent<CarCheckPointMgr>();
            mgr.mLapsCheckPoint = new GameObject("Laps");
            mgr.mLapsNumberCheckPoint = new List<GameObject> { new GameObject("Lap1"), new GameObject("Lap2") };
            // All markers start hidden, so any marker the event turns on shows up in the final
            // assertion.
            mgr.mLapsNumberCheckPoint.ForEach(go => go.SetActive(false));
            CheckPointParam param = new CheckPointParam();
            param.CheckPointType = eCheckPointType.ShowLap;
            param.Lap = 3;

            // Third of four laps, with markers for two: no number shows.
            mgr.ProcessEvent(eEventDefine.EventType_CheckPoint, param);

            Assert.DoesNotContain(mgr.mLapsNumberCheckPoint, go => go.activeSelf);
        }

        [Fact]
        public void AHiddenCarStaysHiddenWhenItsLodIsUpdated()
        {
            EngineHost.Reset();
            MeshRenderer body = new GameObject("Body").AddComponent<MeshRenderer>();
            Transform eye = new GameObject("Eye").transform;
            carLOD lod = new carLOD();
            lod.AddCarPartIntoLOD(eGameCarPartSubType.MainBody, body.transform, body, 0);

            // The LOD checks the distance every half second; the first check shows the car.
            for (int i = 0; i < 30; i++)
            {
                EngineHost.RunFrame();
                lod.Update(eye);
            }
            // Hiding comes after the first loop, which showed the car; the second loop gives the
            // periodic distance check another run, and the test holds that this check leaves the
            // hidden renderer off.
            lod.SetVisible(false);
            for (int i = 0; i < 30; i++)
            {
                EngineHost.RunFrame();
                lod.Update(eye);
            }

            Assert.False(body.enabled);
        }

        [Fact]
        public void AGlassPartBuiltFromItsPrefabKeepsTheGlassShader()
        {
            GameCarPartItem glass = new GameCarPartItem();
            glass.CarPartMainType = eGameCarPartMainType.Body;
            glass.CarPartSubType = eGameCarPartSubType.Glass;
            glass.CarPartModeType = eGameCarPartModeType.PrefabMode;
            GameLODItem lod = new GameLODItem();
            glass.LODItems.Add(lod);

            // A prefab-mode glass part with one LOD item: UpdateShaders must give that item the
            // glass shader name that CarDataConfig returns.
            glass.UpdateShaders();

            Assert.Equal(CarDataConfig.CarGarageShadorForGlass(), lod.ShaderName);
        }

        [Fact]
        public void AnEffectInactiveSinceItsCreationPlaysOnTheFirstRequest()
        {
            EngineHost.Reset();
            GameObject go = new GameObject("Effect");
            // Both objects are made inactive before their components are added, so each component
            // starts on an inactive object.
            go.SetActive(false);
            XEffectObject effect = go.AddComponent<XEffectObject>();
            GameObject placed = new GameObject("PlacedEffect");
            placed.SetActive(false);
            XEffectObject placedEffect = placed.AddComponent<XEffectObject>();

            effect.Play();
            placedEffect.Play(Vector3.one);

            // Both Play overloads must activate their object; the positioned overload must also
            // move it to (1, 1, 1).
            Assert.True(go.activeSelf);
            Assert.True(placed.activeSelf && placed.transform.position == Vector3.one);
        }
    }
}
