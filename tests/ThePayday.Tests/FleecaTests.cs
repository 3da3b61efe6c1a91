/*
 * Drives the Fleeca heist through its four stages by feeding text commands to a Session and
 * checking the printed notifications and menu lines, the stub world's entities and blips, and the
 * saved settings text. Each test owns one Session in a using block. Stage puts the heist at a
 * later stage before StartHeist(0) opens it from the heists menu, so each stage can be tested on
 * its own. StartRobbery and Rob are shared steps: the first buys a skill 4 hacker and starts the
 * robbery at the bank, and the second goes on through drilling to the payout and returns the cut.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GTA;
using Xunit;

namespace ThePayday.Tests
{
    /// <summary>FleecaJob.cs with the shipped [FLEECA] HeistStage=1, through the heists menu.</summary>
    public class FleecaTests
    {

        [Fact]
        public void ChoosingTheHeistStartsStageOneScouting()
        {
            using (var s = new Session())
            {
                // Index 0 of the heists menu is the Fleeca Job; the returned text collects
                // everything printed, so both the notification and the menu line marked with > can
                // be checked.
                string started = s.StartHeist(0);
                Assert.Contains("[notify] ~b~Starting/Continueing Heist : Fleeca Job~w~", started);
                Assert.Contains("[menu] > Choose Location", started);
                Assert.Contains(World.AllEntities, e => e.Model == new Model(1302784073)); // Lester
                // Press takes a key and a count, while Run("press ...") presses once; this
                // sequence lands on Legion Square, saved as Bank_Location=1.
                s.Press("FrontendAccept", 2);
                s.Run("press FrontendRight");
                string chosen = s.Press("FrontendDown", 2) + s.Run("press FrontendAccept");
                Assert.Contains("[notify] Bank Location : Fleeca Bank, Legion Square", chosen);
                Assert.Contains("Bank_Location=1", s.Settings);
                // The text is Blip.ToString: quoted name, sprite, colour, position and ", route"
                // because ShowRoute is on. The sprite prints as 500 because that value has no
                // BlipSprite name.
                Assert.Contains("\"Fleeca Bank #1\" sprite 500, White, at (152.49, -1029.7, 29), route", s.Run("blips"));
                s.Run("goto blip Fleeca Bank", "tick");
                // Single also proves the stage spawned exactly one vehicle. Being over 90 m away
                // on arrival shows that the message below comes from the patrol closing in during
                // the wait, not from reaching the bank.
                var patrol = World.AllEntities.OfType<Vehicle>().Single();
                Assert.True(World.GetDistance(patrol.Position, s.Player().Position) > 90);
                Assert.Contains("head back to the factory", s.Run("wait 3")); // once it is within 30 m
                // Session.Factory is a goto command to the factory, and the tick there saves the
                // next stage.
                s.Run(Session.Factory, "tick");
                Assert.Contains("HeistStage=2", s.Settings);
            }
        }

        [Fact]
        public void StageTwoTakesTheJammerAndWaitsForTheCopsToBeLost()
        {
            using (var s = new Session())
            {
                s.Stage("FLEECA", 2);
                s.StartHeist(0);
                Assert.Contains("\"Jammer\" sprite PoliceStation, White, at (451.39, -973.4, 29.5), route", s.Run("blips"));
                s.Run("goto blip Jammer", "tick", "press Context");
                Assert.Equal(3, Game.Player.WantedLevel);
                // Reaching the factory while wanted only prints a warning and leaves HeistStage at
                // 2; the stage advances on the first tick after the wanted level is cleared.
                Assert.Contains("Lose the cops!", s.Run(Session.Factory, "tick"));
                Assert.Contains("HeistStage=2", s.Settings);
                s.Run("wanted 0", "tick");
                Assert.Contains("HeistStage=3", s.Settings);
            }
        }

        [Fact]
        public void StageThreeKeepsTheVehicleTheDriverSeatIsTakenIn()
        {
            using (var s = new Session())
            {
                s.Stage("FLEECA", 3);
                s.StartHeist(0);
                string blips = s.Run("blips");
                Assert.Contains("\"Kuruma\"", blips);
                Assert.Contains("\"Insurgent\"", blips);
                var insurgent = World.AllEntities.OfType<Vehicle>().Single(v => v.Model == new Model("insurgent2"));
                s.Run("goto blip Kuruma", "tick");
                // Seven peds other than the player stand within 20 m of the Kuruma when the player
                // arrives.
                Assert.Equal(7, World.GetNearbyPeds(s.Player().Position, 20).Count(p => p != s.Player()));
                // Entering the Kuruma saves it as the chosen vehicle and deletes the other choice;
                // Entity.Delete clears Exists, which is what the Insurgent check reads.
                s.Run("enter", "tick");
                Assert.Contains("VehicleChoosen=KURUMA2", s.Settings);
                Assert.False(insurgent.Exists);
                s.Run(Session.Factory, "tick");
                Assert.Contains("HeistStage=4", s.Settings);
            }
        }

        [Fact]
        public void StageFourCrewMenuPricesTheCrewAndStartSpawnsIt()
        {
            using (var s = new Session())
            {
                // The extra settings line gives stage 4 the vehicle that stage 3 would have saved.
                s.Stage("FLEECA", 4, "VehicleChoosen=KURUMA2");
                Assert.Contains("[menu] > Start Heist", s.StartHeist(0));
                s.Press("FrontendAccept", 2);
                s.Press("FrontendRight", 2); // hacker: 90,000 + 90,000 * 2² / 10
                s.Press("FrontendDown", 2);
                s.Run("press FrontendRight", "press FrontendDown"); // team mate 1: AI
                s.Press("FrontendRight", 3); // skill 3: 135,000 + 135,000 * 3² / 10
                s.Press("FrontendDown", 2);
                s.Press("FrontendRight", 2); // team mate 2: AI, then No AI again
                // This is the sum of the picks above: 126,000 for the skill 2 hacker plus 256,500
                // for the skill 3 team mate is 382,500. Team mate 2 adds nothing because it ends
                // on No AI.
                Assert.Contains("[menu] > CrewCut : $382,500.00", s.Press("FrontendDown", 6));
                s.Run("press FrontendDown", "press FrontendAccept");
                Assert.Contains("\"Fleeca Bank #0\" sprite 500", s.Run("blips"));
                Assert.Contains(World.AllEntities, e => e is Vehicle && e.Model == new Model("kuruma2"));
                Assert.Contains(World.AllEntities, e => e is Ped && e.Model == new Model(-1067576423));
            }
        }

        /// <summary>Stage 4 with a Pro hacker (skill 4) and no crew, up to the jammer placed at the Alta bank.</summary>
        static void StartRobbery(Session s)
        {
            s.Stage("FLEECA", 4, "VehicleChoosen=KURUMA2");
            s.StartHeist(0);
            s.Press("FrontendAccept", 2);
            // Four rights give the hacker skill 4, costing 90,000 + 90,000 * 4² / 10 = 234,000;
            // twelve downs reach Start.
            s.Press("FrontendRight", 4);
            s.Press("FrontendDown", 12);
            s.Run("press FrontendAccept", "goto 311.815 -283.3 52", "tick");
        }

        [Fact]
        public void TheRobberyDrillsTheVaultAndPaysTheTakeLessTheCrewCut()
        {
            using (var s = new Session())
            {
                long cut = Rob(s);
                // Adding back the hacker's 234,000 gives the take, which must lie between 125,000
                // and 2,500,000.
                Assert.InRange(cut + 90000 + 90000 * 16 / 10, 25000 * 5, 125000 * 20); // the take less a Pro hacker
            }
        }

        [Fact]
        public void ASecondRobberyPaysOnlyItsOwnTake()
        {
            using (var s = new Session())
            {
                Rob(s);
                // Repeating the vault and getaway steps without a new start must pay nothing, and
                // the second Rob then pays only its own take.
                s.AssertNothingPaidAtTheFactory("goto 312.319 -288.876 53.5", "hold Context", "tick 20", "release Context", "goto 400 -300 50", "wanted 0", "tick");
                Rob(s);
            }
        }

        /// <summary>The robbery from Start to the payout; returns the cut.</summary>
        static long Rob(Session s)
        {
            StartRobbery(s);
            Assert.Equal(4, Game.Player.WantedLevel);
            Assert.Contains("Use the Drill to open the safe Deposit Box", s.Run("wait 150"));
            s.Run("goto 312.319 -288.876 53.5", "tick", "press Context", "hold VehicleHandbrake");
            string drilled = "";
            // Each round pushes for 15 ticks and rests for 20, and at most eight rounds run before
            // the check below, so the box must open within eight such pushes.
            for (int i = 0; i < 8 && !drilled.Contains("grab money"); i++)
                drilled += s.Run("hold MoveUpOnly MoveDownOnly", "tick 15", "release MoveUpOnly MoveDownOnly", "tick 20");
            Assert.Contains("Press ~INPUT_CONTEXT~ to grab money, Cash Secured : $0.00", drilled);
            drilled += s.Run("release VehicleHandbrake", "goto 312.319 -288.876 53.5", "hold Context", "tick 20", "release Context", "goto 400 -300 50", "wanted 0", "tick");
            // Counts the instruction across all the collected text; exactly one match is required.
            Assert.Single(Regex.Matches(drilled, "Load up as much money").Cast<Match>()); // once, not every tick at the money
            return s.AssertPaidAtTheFactory("The Fleeca Heist", "FLEECA");
        }

        [Fact]
        public void OverheatingTheDrillLosesItsProgress()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                s.Run("wait 150", "goto 312.319 -288.876 53.5", "tick", "press Context", "hold VehicleHandbrake");
                // Kept up, these pushes would drill 0.23 each; at Temp 3 the progress is lost instead.
                string drilled = "";
                for (int i = 0; i < 6; i++)
                    drilled += s.Run("hold MoveUpOnly MoveDownOnly", "tick 40", "release MoveUpOnly MoveDownOnly", "tick 40");
                Assert.DoesNotContain("grab money", drilled);
            }
        }

        [Fact]
        public void DyingDuringTheRobberyFailsItAndKeepsStageFour()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                s.AssertDyingFails("The Fleeca Heist", "FLEECA", 4);
            }
        }

        [Fact]
        public void UnloadingDeletesWhatTheHeistCreated()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                s.Run("wait 150", "goto 312.319 -288.876 53.5", "tick", "press Context");
                // The drill prop exists at this point, so the unload check has a prop created by
                // the heist to remove.
                Assert.Contains(World.AllEntities, e => e is Prop); // the drill
                s.AssertUnloadsCleanly();
            }
        }
    }
}
