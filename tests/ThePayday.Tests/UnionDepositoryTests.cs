/*
 * Drives the Union Depository heist through its six saved stages with a Session: scouting the
 * entrances, taking the vault plans, fetching two crates, setting off the charges, delivering the
 * car and the robbery itself. The text passed to the Session constructor is the console's typed
 * input, and it answers the entrance prompt in the scouting tests. StartRobbery stages 6, picks
 * the crew and walks to the vault door. Rob then waits for the vault, grabs one loot pile and
 * checks the payout, so the two run in that order. They can be repeated with again set, which
 * keeps the crew menu's choices.
 */
using System.Linq;
using GTA;
using Xunit;

namespace ThePayday.Tests
{
    /// <summary>The four UnionDeposityHeist files with the shipped [UNION_DEPOSITORY] HeistStage=1, through the heists menu.</summary>
    public class UnionDepositoryTests
    {
        const string Section = "UNION_DEPOSITORY";
        const string Loot = "goto 3.171 -678.3488 15.1";
        /// <summary>
        /// The number of loot markers drawn at the vault floor height of 15.1 once the vault is
        /// open.
        /// </summary>
        const int LootPiles = 19;

        [Fact]
        public void ScoutingVisitsTheEntrancesAndTheTypedOneIsSaved()
        {
            // The typed "2" answers the entrance prompt shown back at the factory.
            using (var s = new Session("2"))
            {
                Assert.Contains("[notify] ~b~Starting/Continueing Heist : Union Depository Heist ~w~", s.StartHeist(4));
                Assert.Contains("\"Union Depostiory #2\" sprite RollingStock, White, at (-7.56, -742.1, 44), route", s.Run("blips"));
                Assert.Equal(2, World.AllEntities.Count(e => e.Model == new Model("prop_sec_gate_01d")));
                // Each goto and seven-second wait at the blip brings the next instruction in this
                // order, ending with the return to the factory.
                foreach (var next in new[] { "lower enterance", "Side enterance", "Back enterance", "head back to the factory" })
                    Assert.Contains(next, s.Run("goto blip Union Depostiory", "wait 7"));
                string chosen = s.Run(Session.Factory, "wait 8");
                Assert.Contains("[input] EnterMessage20", chosen);
                Assert.Contains("Ok you have choosen the Back Enterance", chosen);
                // Answer 2 is saved as ENT_Used=2, together with the next stage.
                Assert.Contains("ENT_Used=2", s.Settings);
                Assert.Contains("HeistStage=2", s.Settings);
            }
        }

        [Fact]
        public void AnAnswerOtherThanOneOrTwoChoosesTheSideEntrance()
        {
            using (var s = new Session("x"))
            {
                s.StartHeist(4);
                for (int i = 0; i < 4; i++) s.Run("goto blip Union Depostiory", "wait 7");
                // The typed "x" leads to the side entrance, which is saved as ENT_Used=1.
                Assert.Contains("Ok you have choosen the Side Enterance", s.Run(Session.Factory, "wait 8"));
                Assert.Contains("ENT_Used=1", s.Settings);
            }
        }

        [Fact]
        public void ThePlansAreTakenFromBehindTheStandingCar()
        {
            using (var s = new Session())
            {
                s.Stage(Section, 2);
                s.StartHeist(4);
                s.Run("wait 2", "goto blip Vault Plans Vehicle", "tick");
                // Four peds besides the player wait at the car, and no cops are after the player
                // yet.
                Assert.Equal(4, World.AllEntities.OfType<Ped>().Count(p => p != s.Player())); // the ex-employee and his escort
                Assert.Equal(0, Game.Player.WantedLevel);
                Assert.Contains("Those are the plans we need!", s.Run(s.GoToNearestMarker(), "tick"));
                // Taking the plans at the marker nearest the car raises the wanted level to 3.
                Assert.Equal(3, Game.Player.WantedLevel);
                s.Run(Session.Factory, "tick", "wanted 0", "tick");
                Assert.Contains("HeistStage=3", s.Settings);
            }
        }

        [Fact]
        public void AfterThePlansTheCrateGunmenStay()
        {
            using (var s = new Session())
            {
                s.Stage(Section, 2);
                s.StartHeist(4);
                s.Run("wait 2", "goto blip Vault Plans Vehicle", "tick");
                string played = s.Run(s.GoToNearestMarker(), "tick", Session.Factory, "tick", "wanted 0", "tick 2");
                Assert.Contains("HeistStage=3", s.Settings);
                played += s.StartHeist(4) + s.Run("wait 3", "goto 461.5811 -3257.675 5.1", "tick 10");
                // After the restart at stage 3, seven entities of this model still exist at the
                // first crate, and no failure message about the plans was printed.
                Assert.Equal(7, World.AllEntities.Count(e => e.Model == new Model((int)0x613E626C) && e.Exists));
                Assert.DoesNotContain("We needed those plans!", played);
            }
        }

        [Fact]
        public void BothCratesAreNeededBeforeTheFactory()
        {
            using (var s = new Session())
            {
                s.Stage(Section, 3);
                s.StartHeist(4);
                s.Run("wait 3", "goto 461.5811 -3257.675 5.1", "tick 10");
                Assert.Contains(World.AllEntities, e => e.Model == new Model((int)0x613E626C)); // the guards
                // One crate is not enough: the factory visit leaves stage 3 until the second crate
                // at -3245.603 is fetched as well.
                s.Run(Session.Factory, "tick", "wanted 0", "tick");
                Assert.Contains("HeistStage=3", s.Settings);
                s.Run("goto 461.5811 -3245.603 5.1", "tick 10", Session.Factory, "tick", "wanted 0", "tick");
                Assert.Contains("HeistStage=4", s.Settings);
            }
        }

        [Fact]
        public void TheChargesGoOffAndLeaveThePlayerInACar()
        {
            using (var s = new Session())
            {
                s.Stage(Section, 4);
                s.StartHeist(4);
                s.Run("wait 2", "goto blip Position 1", "tick", "press Context", "goto blip Position 2", "tick", "press Context");
                // Context at each position placed one charge, and ThrowGrenade then sets both off.
                Assert.Equal(2, World.AllEntities.Count(e => e.Model == new Model("prop_c4_final")));
                Assert.Contains("Nice one, head back to the factory", s.Run("press ThrowGrenade", "wait 10"));
                // After the blast the player sits in a buffalo2, and driving it to the factory
                // saves stage 5.
                Assert.Equal(new Model("buffalo2"), s.Player().CurrentVehicle.Model);
                s.Run(Session.Factory, "tick");
                Assert.Contains("HeistStage=5", s.Settings);
            }
        }

        [Fact]
        public void TheDeliveredCarIsRebuiltForTheRobbery()
        {
            using (var s = new Session())
            {
                s.Stage(Section, 5);
                s.StartHeist(4);
                s.Run("wait 5", "spawn vehicle sultan", "enter", "goto blip Delivery Point", "tick", "press Context", "tick", "leave");
                Assert.Contains("HeistStage=6", s.Settings);
                s.StartHeist(4);
                s.Press("FrontendAccept", 2);
                s.Press("FrontendRight", 1); // hacker: 3,500,000 + 3,500,000 / 10
                s.Press("FrontendDown", 2);
                s.Run("press FrontendRight"); // team mate 1: 4,250,000
                s.Press("FrontendDown", 3);
                s.Press("FrontendRight", 2); // team mate 2: AI, then No AI again
                // Six Down presses from team mate 2 reach CrewCut: 3,850,000 + 4,250,000 =
                // 8,100,000, with the AI choice for team mate 2 adding nothing.
                Assert.Contains("[menu] > CrewCut : $8,100,000.00", s.Press("FrontendDown", 6));
                s.Run("press FrontendDown", "press FrontendAccept");
                // Two sultans are expected, the one the player delivered and the one rebuilt for
                // the robbery, and team mate 1 is spawned as well.
                Assert.Equal(2, World.AllEntities.Count(e => e.Model == new Model("sultan")));
                Assert.Contains(World.AllEntities, e => e.Model == new Model(-1067576423)); // team mate 1
            }
        }

        /// <summary>Stage 6 with an Unbeatable hacker, up to the vault door; the crew menu keeps that crew and its place.</summary>
        static void StartRobbery(Session s, bool again = false)
        {
            s.Stage(Section, 6);
            s.StartHeist(4);
            s.Press("FrontendAccept", 2);
            // A repeat run skips setting the hacker because the menu keeps the crew and its place.
            if (!again)
            {
                s.Press("FrontendRight", 5);
                s.Run("press FrontendUp");
            }
            s.Run("press FrontendAccept", "wait 1");
            // With no commands first, this only checks that 60 frames at the factory before the
            // robbery pay nothing.
            s.AssertNothingPaidAtTheFactory();
            s.Run("goto -3.63722 -687.673 15.1", "tick 10");
        }

        /// <summary>From the vault door to the payout, with the loot of one pile; returns the cut.</summary>
        static long Rob(Session s)
        {
            // Reaching the vault door has raised the wanted level to 5.
            Assert.Equal(5, Game.Player.WantedLevel);
            string opened = s.Run("wait 125");
            Assert.Contains("head into the vault and secure as much loot as you can!", opened);
            Assert.Equal(LootPiles, World.Markers.Count(m => m.Z == 15.1f)); // every pile is drawn
            // Holding Context for 40 frames at one pile adds that pile's value to the printed
            // total.
            string grabbed = s.Run(Loot, "hold Context", "tick 40", "release Context");
            Assert.Contains("to grab loot, Value accumalated: $", grabbed);
            Assert.DoesNotContain("Error 1", opened + grabbed);
            // Going to 400 -687 15 and clearing the wanted level is the escape before the factory
            // payout.
            s.Run("goto 400 -687 15", "tick", "wanted 0", "tick");
            return s.AssertPaidAtTheFactory("The Union Depository", "UNION_DEPOSITORY");
        }

        [Fact]
        public void TheRobberyPaysTheLootLessTheCrewCut()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                // Five Right presses cost 3,500,000 + 3,500,000 * 25 / 10 = 12,250,000; adding
                // that back to the cut gives the loot, which is checked against a wide range.
                Assert.InRange(Rob(s) + 3500000 + 3500000 * 25 / 10, 325000, 30000000L * 40); // the loot less an Unbeatable hacker
            }
        }

        [Fact]
        public void ASecondRobberyPaysOnlyItsOwnTake()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                Rob(s);
                // A second grab after the payout pays nothing; StartRobbery with again = true then
                // restages 6, and the second Rob must pay only its own loot.
                s.AssertNothingPaidAtTheFactory(Loot, "hold Context", "tick 40", "release Context", "goto 400 -687 15", "wanted 0", "tick");
                StartRobbery(s, true);
                Rob(s);
            }
        }

        [Fact]
        public void DyingDuringTheRobberyFailsItAndStartRetriesIt()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                s.AssertDyingFails("The Union Depository", "UNION_DEPOSITORY", 6);
                Assert.Equal(0, Game.Player.WantedLevel); // no escape after the fail
                // After the fail the factory pays nothing, and the retry runs the whole robbery
                // again with the kept crew.
                s.AssertNothingPaidAtTheFactory();
                StartRobbery(s, true);
                Rob(s);
            }
        }

        [Fact]
        public void UnloadingDeletesWhatTheHeistCreated()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                // Quitting in the middle of the robbery must leave no heist entity persistent and
                // no blip.
                s.AssertUnloadsCleanly();
            }
        }
    }
}
