/*
 * Drives the Jewel Store heist, index 3 of the heists menu, through its four stages with Session
 * commands. It checks printed text, the stub world's peds, blips and markers, and the saved
 * settings. StartRobbery sets stage 4 and accepts the crew menu with a Poor hacker. Rob then
 * enters the store, grabs from one case, waits out the alarm and returns the cut paid at the
 * factory.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GTA;
using Xunit;

namespace ThePayday.Tests
{
    /// <summary>JewelStoreJob.cs with the shipped [VANGELICO] HeistStage=1, through the heists menu.</summary>
    public class JewelStoreTests
    {
        /// <summary>
        /// A goto command to the store's blip position, (-634.21, -239.49, 37).
        /// </summary>
        const string Store = "goto -634.214 -239.491 37";

        [Fact]
        public void ScoutingWaitsForTheSwatToReachTheStore()
        {
            using (var s = new Session())
            {
                Assert.Contains("[notify] ~b~Starting/Continueing Heist : Jewel Store Job~w~", s.StartHeist(3));
                Assert.Contains("\"Vangelico Jewel Store\" sprite 617, White, at (-634.21, -239.49, 37), route", s.Run("blips"));
                s.Run(Store, "tick");
                var swat = World.AllEntities.OfType<Ped>().Where(p => p.Model == new Model("Swat01SMY")).ToList();
                Assert.NotEmpty(swat);
                // Right after arrival the SWAT stand within 6 m of (-584, -326, 34), about 100 m
                // from the store (dx 50, dy -87), so the message below comes only once the wait
                // lets them arrive.
                Assert.All(swat, p => Assert.InRange(World.GetDistance(p.Position, new GTA.Math.Vector3(-584, -326, 34)), 0, 6));
                Assert.Contains("head back to the factory", s.Run("wait 25"));
                s.Run(Session.Factory, "tick");
                Assert.Contains("HeistStage=2", s.Settings);
            }
        }

        [Fact]
        public void EachTransponderRewiredRaisesTheWantedLevel()
        {
            using (var s = new Session())
            {
                s.Stage("VANGELICO", 2);
                s.StartHeist(3);
                s.Run("wait 3");
                for (int i = 0; i < 3; i++)
                {
                    // "ABC"[i] picks Transponder A, B, then C; each rewire adds a star, giving 2,
                    // 3 and 4.
                    s.Run("goto blip Transponder " + "ABC"[i], "tick", "press Context");
                    Assert.Equal(i + 2, Game.Player.WantedLevel);
                }
                // The stage advances only after the wanted level is cleared at the factory.
                s.Run(Session.Factory, "tick", "wanted 0", "tick");
                Assert.Contains("HeistStage=3", s.Settings);
            }
        }

        [Fact]
        public void TheDeliveredCarIsRebuiltForTheRobbery()
        {
            using (var s = new Session())
            {
                s.Stage("VANGELICO", 3);
                s.StartHeist(3);
                s.Run("wait 5", "spawn vehicle banshee", "enter", "goto blip Delivery Point", "tick", "press Context", "tick", "leave");
                Assert.Contains("HeistStage=4", s.Settings);
                s.StartHeist(3);
                s.Press("FrontendAccept", 2);
                s.Press("FrontendRight", 2);
                s.Press("FrontendDown", 2);
                s.Press("FrontendRight", 2); // team mate 1: AI, then No AI again
                // With only the skill 2 hacker hired, the cut is 90,000 + 90,000 * 2² / 10 =
                // 126,000.
                Assert.Contains("[menu]   CrewCut : $126,000.00", s.Press("FrontendUp", 3));
                s.Run("press FrontendAccept");
                Assert.Contains("\"Getaway Car\" sprite GetawayCar, Yellow, at (718, -981, 22)", s.Run("blips"));
                // The delivered Banshee plus the one spawned for the robbery make two.
                Assert.Equal(2, World.AllEntities.Count(e => e.Model == new Model("banshee")));
            }
        }

        /// <summary>Stage 4 with a Poor hacker (100 counts to the alarm) and the crew menu started.</summary>
        static void StartRobbery(Session s)
        {
            s.Stage("VANGELICO", 4);
            s.StartHeist(3);
            s.Press("FrontendAccept", 2);
            s.Run("press FrontendUp", "press FrontendAccept");
        }

        /// <summary>The robbery from the store to the payout, with one case emptied; returns the cut.</summary>
        static long Rob(Session s)
        {
            Assert.Contains("Ok you have got 100 seconds", s.Run(Store, "tick 20"));
            // World.Markers keeps each drawn position only once, so this counts distinct marker
            // spots within 20 m of the player.
            Assert.Equal(14, World.Markers.Count(m => World.GetDistance(m, s.Player().Position) < 20));
            string grabbed = s.Run("goto -626.769 -235.702 37.2", "hold Context", "tick 600", "release Context");
            // Counts only the grab prompts whose secured cash starts with a digit from 1 to 9, so
            // $0.00 prompts are left out.
            int grabs = Regex.Matches(grabbed, @"grab money, Cash Secured : \$[1-9]").Count;
            Assert.InRange(grabs, 2, 13); // the case's 0.7 marker shrinks by 0.05 to 0.32 a grab
            Assert.Contains("The Alarm has been Tripped!", s.Run("wait 30"));
            Assert.Equal(4, Game.Player.WantedLevel);
            Assert.Contains(World.AllEntities, e => e.Model == new Model("Swat01SMY"));
            s.Run("goto -300 -239 37", "wanted 0", "tick");
            long cut = s.AssertPaidAtTheFactory("The Jewel Store Job", "VANGELICO");
            // Adding back the Poor hacker's 90,000 gives the take, which must be 75,000 to 225,000
            // per counted grab.
            Assert.InRange(cut + 90000, 75000 * grabs, 225000 * grabs);
            return cut;
        }

        [Fact]
        public void SmashingACaseAddsCashUntilItIsEmpty()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                Rob(s);
            }
        }

        [Fact]
        public void ASecondRobberyPaysOnlyItsOwnTake()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                Rob(s);
                // Starting again must not pay the first take a second time, and it must put the
                // store blip back.
                StartRobbery(s);
                s.AssertNothingPaidAtTheFactory();
                Assert.Contains("\"Vangelico Jewel Store\"", s.Run("blips"));
                Rob(s);
            }
        }

        [Fact]
        public void DyingDuringTheRobberyFailsIt()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                s.Run(Store, "tick 20");
                s.AssertDyingFails("The Jewel Store Job", "VANGELICO", 4);
            }
        }

        [Fact]
        public void UnloadingDeletesWhatTheHeistCreated()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                s.Run(Store, "tick 20");
                s.AssertUnloadsCleanly();
            }
        }
    }
}
