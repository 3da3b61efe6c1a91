/*
 * Drives the Pacific Standard heist, index 2 of the heists menu, through its stages with Session
 * commands. It checks printed text, the stub world's vehicles, peds, props and blips, and the
 * saved settings. StartRobbery sets stage 4 with the Kuruma and, the first time, buys a skill 5
 * hacker; with again set it only accepts, relying on the menu keeping that crew. Rob goes on
 * through the vault and the getaway to the payout and returns the cut.
 */
using System.Linq;
using GTA;
using Xunit;

namespace ThePayday.Tests
{
    /// <summary>Pacific_Standard.cs with the shipped [Pacific_Standard] HeistStage=1, through the heists menu.</summary>
    public class PacificStandardTests
    {
        /// <summary>
        /// A goto command to the vault, where holding Context loads the money.
        /// </summary>
        const string Vault = "goto 265.6021 213.6013 100";

        [Fact]
        public void ScoutingWaitsForAllThreePoliceCars()
        {
            using (var s = new Session())
            {
                Assert.Contains("[notify] ~b~Starting/Continueing Heist : Pacific Standard Job~w~", s.StartHeist(2));
                Assert.Contains("\"Pacific_Standard Bank #2\" sprite DollarMission, White, at (217.19, 207.67, 104.5), route", s.Run("blips"));
                s.Run("goto 217.19 207.67 104.5", "tick");
                // The three police cars are the only vehicles in the world.
                Assert.Equal(3, World.AllEntities.OfType<Vehicle>().Count());
                Assert.Contains("Head back to the Factory when ready", s.Run("wait 20"));
                s.Run(Session.Factory, "tick");
                Assert.Contains("HeistStage=2", s.Settings);
            }
        }

        [Fact]
        public void TheJammerBringsTheCopsThatMustBeLost()
        {
            using (var s = new Session())
            {
                s.Stage("Pacific_Standard", 2);
                s.StartHeist(2);
                // Arriving at the jammer site is enough to set three stars; no key press is needed
                // here.
                s.Run("goto 455 -987 25", "tick");
                Assert.Equal(3, Game.Player.WantedLevel);
                Assert.Contains("Lose the cops!", s.Run(Session.Factory, "tick"));
                s.Run("wanted 0", "tick");
                Assert.Contains("HeistStage=3", s.Settings);
            }
        }

        [Fact]
        public void StageThreeKeepsTheInsurgentWhenItIsTaken()
        {
            using (var s = new Session())
            {
                s.Stage("Pacific_Standard", 3);
                s.StartHeist(2);
                // Single fails unless exactly one Kuruma was spawned, and taking the Insurgent
                // must delete it.
                var kuruma = World.AllEntities.OfType<Vehicle>().Single(v => v.Model == new Model("kuruma2"));
                s.Run("goto blip Insurgent", "tick", "enter", "tick");
                Assert.Contains("VehicleChoosen=INSURGENT2", s.Settings);
                Assert.False(kuruma.Exists);
                s.Run(Session.Factory, "tick");
                Assert.Contains("HeistStage=4", s.Settings);
            }
        }

        /// <summary>Stage 4 with an Unbeatable hacker and the Kuruma; the crew menu keeps that crew and its place.</summary>
        static void StartRobbery(Session s, bool again = false)
        {
            s.Stage("Pacific_Standard", 4, "VehicleChoosen=KURUMA2");
            s.StartHeist(2);
            s.Press("FrontendAccept", 2);
            if (!again)
            {
                s.Press("FrontendRight", 5);
                s.Press("FrontendDown", 2);
                s.Press("FrontendRight", 2); // team mate 1: AI, then No AI again
                // Five rights give skill 5, costing 90,000 + 90,000 * 5² / 10 = 315,000. Team mate
                // 1 ends on No AI, so that is the whole cut.
                Assert.Contains("[menu]   CrewCut : $315,000.00", s.Press("FrontendUp", 3));
            }
            s.Run("press FrontendAccept");
        }

        [Fact]
        public void StartSpawnsTheBankAndContextLocksTheFrontDoors()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                Assert.Contains(World.AllEntities, e => e is Vehicle && e.Model == new Model("kuruma2"));
                Assert.True(World.AllEntities.OfType<Ped>().Count() > 10); // guards, tellers, civilians, the manager
                // The door is spawned by hand and the player stands beside it, so Single picks
                // that door, and Context must then freeze it in place.
                s.Run("spawn prop hei_prop_hei_bankdoor_new 234 216 105", "goto 233.12 215.95 105", "tick");
                var door = World.AllEntities.OfType<Prop>().Single();
                Assert.Contains("\"Door B\" sprite TargetB", s.Run("blips"));
                s.Run("press Context");
                Assert.True(door.FreezePosition);
            }
        }

        /// <summary>The robbery from Start to the payout; returns the cut.</summary>
        static long Rob(Session s, bool again = false)
        {
            StartRobbery(s, again);
            s.Run("goto 254.3401 225.6263 100.5", "tick");
            Assert.Equal(4, Game.Player.WantedLevel);
            Assert.Contains("Ok head to the vault to grab the money!", s.Run("wait 125"));
            // The first getaway point is about 37 m from the vault spot, so clearing the wanted
            // level there does not hold. The point 500 200 100 is about 235 m away.
            s.Run(Vault, "hold Context", "tick 20", "release Context", "goto 300 200 100", "wanted 0", "tick");
            Assert.Equal(4, Game.Player.WantedLevel); // within 200 m of the bank
            s.Run("goto 500 200 100", "wanted 0", "tick");
            return s.AssertPaidAtTheFactory("The Pacific Standard", "Pacific_Standard");
        }

        [Fact]
        public void TheRobberyPaysOnceThePlayerIsAwayAndTheCopsAreLost()
        {
            using (var s = new Session())
                Assert.InRange(Rob(s) + 315000, 25000 * 2, 125000 * 5);
        }

        [Fact]
        public void ASecondRobberyPaysOnlyItsOwnTake()
        {
            using (var s = new Session())
            {
                Rob(s);
                // Returning to the vault after the payout without a new start must pay nothing.
                s.AssertNothingPaidAtTheFactory(Vault, "hold Context", "tick 20", "release Context", "goto 500 200 100", "wanted 0", "tick");
                Rob(s, true);
            }
        }

        [Fact]
        public void DyingDuringTheRobberyFailsIt()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                s.Run("goto 254.3401 225.6263 100.5", "tick");
                s.AssertDyingFails("The Pacific Standard", "Pacific_Standard", 4);
            }
        }

        [Fact]
        public void UnloadingDeletesWhatTheHeistCreated()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                // Pressing E near the doors must print no error before the unload check.
                Assert.DoesNotContain("[error]", s.Run("goto 233.12 215.95 105", "tick", "key E"));
                s.AssertUnloadsCleanly();
            }
        }
    }
}
