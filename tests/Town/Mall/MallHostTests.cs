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
        /// <summary>Arcade: the hammer held over the middle mole's hole for 6 s, swinging; a mole up there is hit.</summary>
        private const string HammerLines = "touch 312 324\nwait 0.1\nmove 500 540\nwait 0.1\nmove 638 760\nwait 6\nrelease\nwait 1";
        /// <summary>Cinema: the folded seat tapped (it folds down); a second tap folds it up again.</summary>
        private const string SeatLines = "touch 1392 540\nwait 0.1\nrelease\nwait 1";
        /// <summary>Cinema: the popcorn machine's lever tapped; four popcorns pop from the pool into the container.</summary>
        private const string PopCornLines = "touch 420 756\nwait 0.1\nrelease\nwait 3";
        /// <summary>Cinema: the loose popcorn dropped on the bucket's right rim slot; it sits in the slot.</summary>
        private const string BucketLines = "touch 1133 162\nwait 0.1\nmove 1080 250\nwait 0.1\nmove 1025 324\nwait 0.1\nrelease\nwait 1";
        /// <summary>Cinema: the cotton candy carried from the front row to beside the seat.</summary>
        private const string CottonCandyLines = "touch 1284 216\nwait 0.1\nmove 1284 300\nwait 0.1\nmove 1284 378\nwait 0.1\nrelease\nwait 1";
        /// <summary>Cinema: the movie tape carried up the aisle.</summary>
        private const string MovieTapeLines = "touch 690 216\nwait 0.1\nmove 690 300\nwait 0.1\nmove 690 378\nwait 0.1\nrelease\nwait 1";
        /// <summary>Arcade (after a round): the ticket chain torn off the outputer and put down 1.5 left of it.</summary>
        private const string TicketLines = "touch 1176 486\nwait 0.1\nmove 1100 486\nwait 0.1\nmove 1014 486\nwait 0.1\nrelease\nwait 1";
        /// <summary>Hair salon: the scissors held over the customer's hair: the hair is cut off (bald).</summary>
        private const string ScissorsLines = "touch 636 216\nwait 0.1\nmove 800 480\nwait 0.1\nmove 960 734\nwait 0.5\nrelease\nwait 1";
        /// <summary>Hair salon: the comb held over the customer's hair: its effect plays in the hair's colour, and stops when it is let go.</summary>
        private const string CombLines = "touch 1284 216\nwait 0.1\nmove 1120 480\nwait 0.1\nmove 960 734\nwait 0.5\nrelease\nwait 1";

        [Fact]
        public void TheArcadesCoinStartsARoundAndTheHammerHitsAMole()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.Arcade, town =>
            {
                MallArcadeMoleMachine machine = UnityEngine.Object.FindObjectOfType<MallArcadeMoleMachine>();
                ArcadeCoinAttachArea slot = (ArcadeCoinAttachArea)machine.Get("coinArea");
                ActionAreaAttach coinBox = (ActionAreaAttach)slot.Get("coinRecycleArea");
                Assert.Equal(MallArcadeMachineState.Idle, machine.MachineState);

                // The coin goes in, slides down and drops into the coin box; the round starts once the moles rest.
                TownTestKit.Lines(TownTestKit.CoinLines);
                Assert.Single(coinBox.PossessedObjects);
                Assert.Equal(MallAreas.CoinId, ((ItemDraggable)coinBox.PossessedObjects[0]).ItemId);
                Assert.True(machine.IsRuning);

                // The hammer swings over the middle hole: a mole that pops up there is hit and scored.
                TownTestKit.Lines(HammerLines);
                Assert.True((int)machine.Get("score") >= 1);

                // A mole up is hit once: stunned, a second hit does not count.
                List<MallArcadeMoleMachineItemMole> moles = (List<MallArcadeMoleMachineItemMole>)machine.Get("moleList");
                Assert.True(TownStartWorld.RunUntil(() => moles.Exists(m => m.CurrentState == ItemMoleState.Stay)));
                MallArcadeMoleMachineItemMole mole = moles.Find(m => m.CurrentState == ItemMoleState.Stay);
                int score = (int)machine.Get("score");
                mole.OnHit();
                mole.OnHit();
                Assert.Equal(ItemMoleState.Dizziness, mole.CurrentState);
                Assert.Equal(score + 1, (int)machine.Get("score"));

                // The 20 s round ends: the machine rests again and the slot takes the next coin.
                Assert.True(TownStartWorld.RunUntil(() => machine.MachineState == MallArcadeMachineState.Idle, 25f));
                Assert.True(slot.GetComponent<Collider2D>().enabled);
            });
        }

        [Fact]
        public void TheCinemaSeatFoldsDownAndUpAndTheLeverPopsPopcorn()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.Cinema, town =>
            {
                CinemaToggleSeats seat = UnityEngine.Object.FindObjectOfType<CinemaToggleSeats>();
                Assert.True(seat.isClosed());
                TownTestKit.Lines(SeatLines);
                Assert.False(seat.isClosed());
                TownTestKit.Lines(SeatLines);
                Assert.True(seat.isClosed());

                PopCornMachine machine = UnityEngine.Object.FindObjectOfType<PopCornMachine>();
                ActionAreaAttach pool = (ActionAreaAttach)machine.Get("PopCornPool");
                ActionAreaAttach container = (ActionAreaAttach)machine.Get("popcornContainer");
                Assert.Equal(4, pool.PossessedObjects.Count);
                Assert.Empty(container.PossessedObjects);
                TownTestKit.Lines(PopCornLines);
                Assert.Empty(pool.PossessedObjects);
                Assert.Equal(4, container.PossessedObjects.Count);
            });
        }

        [Fact]
        public void TheCinemasSnacksArePlacedAndAPopcornFillsTheBucketsSlot()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.Cinema, town =>
            {
                DRATEREX.Town.Cinema.CinemaPopcornBucket bucket = UnityEngine.Object.FindObjectOfType<DRATEREX.Town.Cinema.CinemaPopcornBucket>();
                DRATEREX.Town.Cinema.CinemaCottonCandy candy = UnityEngine.Object.FindObjectOfType<DRATEREX.Town.Cinema.CinemaCottonCandy>();
                DRATEREX.Town.Cinema.CinemaMovieTape tape = UnityEngine.Object.FindObjectOfType<DRATEREX.Town.Cinema.CinemaMovieTape>();
                Assert.Equal(3, bucket.GetEmptySlotCount());
                Assert.Equal(0, candy.FoodSVGIndex);

                // The loose popcorn (an item 20601 of the default save data, on the floor) dropped on the bucket's right rim slot sits in it.
                ItemDraggable loose = TownTestKit.Item<ItemDraggable>(MallAreas.PopCornId, i => Vector3.Distance(i.transform.position, MallAreas.LoosePopcornPosition) < 0.1f);
                TownTestKit.Lines(BucketLines);
                Assert.Equal(2, bucket.GetEmptySlotCount());
                ActionAreaAttachSlot slot = (ActionAreaAttachSlot)((List<ActionArea>)bucket.Get("ownedAreas"))[2];
                Assert.Single(slot.PossessedObjects);
                Assert.Same(loose, slot.PossessedObjects[0]);

                // The cotton candy and the movie tape are carried 1.5 up.
                TownTestKit.Lines(CottonCandyLines);
                Assert.True(Vector3.Distance(candy.transform.position, MallAreas.CottonCandyPosition + new Vector3(0f, 1.5f, 0f)) < 0.3f);
                TownTestKit.Lines(MovieTapeLines);
                Assert.True(Vector3.Distance(tape.transform.position, MallAreas.MovieTapePosition + new Vector3(0f, 1.5f, 0f)) < 0.3f);
                Assert.Equal(DRATEREX.Town.Mall.MovieType.None, tape.Type);
            });
        }

        [Fact]
        public void TheRoundsEndPrintsTicketsByScoreIntoAChainThatIsTornOff()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.Arcade, town =>
            {
                MallArcadeMoleMachine machine = UnityEngine.Object.FindObjectOfType<MallArcadeMoleMachine>();
                MallArcadeTicketOutputer outputer = (MallArcadeTicketOutputer)machine.Get("ticketOutputer");
                ActionAreaAttach pool = (ActionAreaAttach)outputer.Get("poolArea");
                Assert.Equal(MallAreas.TicketsInPool, pool.PossessedObjects.Count);

                TownTestKit.Lines(TownTestKit.CoinLines);
                TownTestKit.Lines(HammerLines);
                int score = (int)machine.Get("score");
                int tickets = score <= 5 ? 1 : score <= 10 ? 2 : 3;
                Assert.True(TownStartWorld.RunUntil(() => machine.MachineState == MallArcadeMachineState.Idle, 25f));
                Engine.RunFor(3f);

                // The tickets hang from the outputer as one unfolded chain.
                Assert.Equal(MallAreas.TicketsInPool - tickets, pool.PossessedObjects.Count);
                MallArcadeTicketItem first = (MallArcadeTicketItem)Assert.Single(outputer.PossessedObjects);
                Assert.Equal(tickets, first.GetTicketAmount());
                Assert.False(first.IsFolded);
                Assert.True(Vector3.Distance(first.transform.position, MallAreas.TicketEndPosition) < 0.1f);

                // The machine stands in the floor, so the chain is saved with the arcade: out and back, it hangs there again.
                TownTestKit.Enter(Games.Mall, MallScenes.ShoppingMall);
                TownTestKit.Enter(Games.Mall, MallScenes.Arcade);
                outputer = (MallArcadeTicketOutputer)UnityEngine.Object.FindObjectOfType<MallArcadeMoleMachine>().Get("ticketOutputer");
                first = (MallArcadeTicketItem)Assert.Single(outputer.PossessedObjects);
                Assert.Equal(tickets, first.GetTicketAmount());

                // Torn off and put down beside the machine: the chain comes along and folds.
                TownTestKit.Lines(TicketLines);
                Assert.Empty(outputer.PossessedObjects);
                Assert.Equal(tickets, first.GetTicketAmount());
                Assert.True(first.IsFolded);
            });
        }

        [Fact]
        public void TheSalonsScissorsCutTheCustomersHairAndTheCombPlaysItsEffectOverIt()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.HairSalon, town =>
            {
                Animal customer = UnityEngine.Object.FindObjectOfType<Animal>();
                AnimalVisual visual = customer.GetComponent<AnimalVisual>();
                ShoppingMallHairSalonComb comb = UnityEngine.Object.FindObjectOfType<ShoppingMallHairSalonComb>();
                EffectController effect = (EffectController)comb.Get("effect");
                Assert.NotEqual(AnimalHairType.Bald, visual.GetHairType());

                // The comb held over the hair plays its effect; let go, it stops. The hair stays.
                string[] lines = CombLines.Split('\n');
                TownTestKit.Lines(string.Join("\n", lines, 0, lines.Length - 2));
                Assert.True((bool)comb.Get("IsDraggingOverAnimals"));
                TownTestKit.Lines(string.Join("\n", lines, lines.Length - 2, 2));
                Assert.False((bool)comb.Get("IsDraggingOverAnimals"));
                Assert.NotEqual(AnimalHairType.Bald, visual.GetHairType());

                // The scissors held over the hair cut it off; the customer is saved with the salon, bald.
                TownTestKit.Lines(ScissorsLines);
                Assert.Equal(AnimalHairType.Bald, visual.GetHairType());
                TownTestKit.Enter(Games.Mall, MallScenes.ShoppingMall);
                TownTestKit.Enter(Games.Mall, MallScenes.HairSalon);
                Assert.Equal(AnimalHairType.Bald, UnityEngine.Object.FindObjectOfType<AnimalVisual>().GetHairType());
            });
        }
    }
}
