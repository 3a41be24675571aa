// Tests: J27 mall arcade, a coin starts the whack-a-mole round and a hit mole counts.
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class MallArcadeTests
    {
        private static SoundInfo Sound(string name)
        {
            SoundInfo info = ScriptableObject.CreateInstance<SoundInfo>();
            info.name = name;
            return info;
        }

        [Fact]
        public void ACoinStartsTheRoundAndAHitMoleIsStunnedAndScored()
        {
            using (new World())
            {
                MallWorld world = new MallWorld("WhackAMole_Activate", "WhackAMole_Mole_Hit", "WhackAMole_Mole_Miss", "Tick", "Hurry");

                // The host's arcade machine (TownHost.Town.MallAreas), its moles initialized as the scene does.
                MallArcadeMoleMachine machine = MallAreas.MakeMoleMachine(new GameObject("Arcade"), Vector3.zero, new Vector3(4f, 0f, 0f));
                MallArcadeTimer timer = (MallArcadeTimer)machine.Get("timer");
                ArcadeCoinAttachArea coinArea = (ArcadeCoinAttachArea)machine.Get("coinArea");
                List<MallArcadeMoleMachineItemMole> moles = (List<MallArcadeMoleMachineItemMole>)machine.Get("moleList");
                foreach (MallArcadeMoleMachineItemMole mole in moles)
                {
                    mole.Initialize();
                }
                // The machine's own Initialize hooks this; the scene's initialization then fires it.
                MethodInfo onSceneInited = typeof(MallArcadeMoleMachine).GetMethod("OnSceneInited", BindingFlags.Instance | BindingFlags.NonPublic);
                world.Scene.OnSceneInitialized += () => onSceneInited.Invoke(machine, null);
                world.Scene.OnSceneInitialized();

                // Moles start hidden, 1.7 below their placed top.
                Assert.Equal(-1.7f, moles[0].transform.position.y, 3);
                Assert.Equal(MallArcadeMachineState.Idle, machine.MachineState);

                // The coin slot reports a coin: the resting moles let the round start at once.
                coinArea.OnCoinInside();
                Assert.True(machine.IsRuning);
                Assert.True(world.SceneSounds.IsSoundPlaying("WhackAMole_Activate"));

                // Wait until a mole is up, then hit it as the hammer does.
                MallArcadeMoleMachineItemMole upMole = null;
                for (int frame = 0; frame < 120 && upMole == null; frame++)
                {
                    Engine.Frame();
                    upMole = moles.Find(m => m.CurrentState == ItemMoleState.Stay);
                }
                Assert.NotNull(upMole);
                upMole.OnHit();

                Assert.Equal(ItemMoleState.Dizziness, upMole.CurrentState);
                Assert.Equal(1, (int)machine.Get("score"));
                Assert.True(world.SceneSounds.IsSoundPlaying("WhackAMole_Mole_Hit"));
                // A stunned mole cannot be hit twice.
                upMole.OnHit();
                Assert.Equal(1, (int)machine.Get("score"));

                // The timer counts the 20 s round down once a second and then calls time over.
                bool timeOver = false;
                timer.timeOverCallback = new UnityEngine.Events.UnityEvent();
                timer.timeOverCallback.AddListener(() => timeOver = true);
                float left = (float)timer.Get("currentTime");
                Assert.True(left <= 20f && left >= 15f);
                MallWorld.Wait(1f);
                Assert.Equal(left - 1f, (float)timer.Get("currentTime"));
                Assert.True(machine.IsRuning);
                MallWorld.Wait(left);
                Assert.True(timeOver);
            }
        }
    }
}
