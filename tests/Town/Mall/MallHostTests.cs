// Tests: J27, the host's Mall areas entered through TownLoader as the host enters them (--game Mall --scene X),
// driven by the README's input lines (screen points), checking the state the purposes change.
using System;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class MallHostTests
    {
        /// <summary>Runs a check in a Mall area entered as the host enters it (the Mall game, through TownLoader).</summary>
        private static void InMallArea(MallScenes scene, Action check)
        {
            Games before = TownGameName.GameName;
            TownGameName.GameName = Games.Mall;
            try
            {
                using (new TownStartWorld())
                {
                    TownLoader.LoadSceneWithId((int)Games.Mall + (int)scene);
                    Assert.True(TownStartWorld.RunUntil(() => TownStartWorld.InScene(scene.ToString())));
                    Engine.RunFor(1f);
                    check();
                }
            }
            finally
            {
                TownGameName.GameName = before;
            }
        }

        [Fact]
        public void TheArcadesCoinStartsARoundAndTheHammerHitsAMole()
        {
            InMallArea(MallScenes.Arcade, () =>
            {
                MallArcadeMoleMachine machine = UnityEngine.Object.FindObjectOfType<MallArcadeMoleMachine>();
                ArcadeCoinAttachArea slot = (ArcadeCoinAttachArea)machine.Get("coinArea");
                ActionAreaAttach coinBox = (ActionAreaAttach)slot.Get("coinRecycleArea");
                Assert.Equal(MallArcadeMachineState.Idle, machine.MachineState);

                // The coin goes in, slides down and drops into the coin box; the round starts once the moles rest.
                TownTestKit.Lines(MallAreas.CoinLines);
                Assert.Single(coinBox.PossessedObjects);
                Assert.Equal("Coin", coinBox.PossessedObjects[0].name);
                Assert.True(machine.IsRuning);

                // The hammer swings over the middle hole: a mole that pops up there is hit and scored.
                TownTestKit.Lines(MallAreas.HammerLines);
                Assert.True((int)machine.Get("score") >= 1);

                // The 20 s round ends: the machine rests again and the slot takes the next coin.
                Assert.True(TownStartWorld.RunUntil(() => machine.MachineState == MallArcadeMachineState.Idle, 25f));
                Assert.True(slot.GetComponent<Collider2D>().enabled);
            });
        }

        [Fact]
        public void TheCinemaSeatFoldsDownAndUpAndTheLeverPopsPopcorn()
        {
            InMallArea(MallScenes.Cinema, () =>
            {
                CinemaToggleSeats seat = UnityEngine.Object.FindObjectOfType<CinemaToggleSeats>();
                Assert.True(seat.isClosed());
                TownTestKit.Lines(MallAreas.SeatLines);
                Assert.False(seat.isClosed());
                TownTestKit.Lines(MallAreas.SeatLines);
                Assert.True(seat.isClosed());

                PopCornMachine machine = UnityEngine.Object.FindObjectOfType<PopCornMachine>();
                ActionAreaAttach pool = (ActionAreaAttach)machine.Get("PopCornPool");
                ActionAreaAttach container = (ActionAreaAttach)machine.Get("popcornContainer");
                Assert.Equal(4, pool.PossessedObjects.Count);
                Assert.Empty(container.PossessedObjects);
                TownTestKit.Lines(MallAreas.PopCornLines);
                Assert.Empty(pool.PossessedObjects);
                Assert.Equal(4, container.PossessedObjects.Count);
            });
        }
    }
}
