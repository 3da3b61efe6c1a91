/*
 * Drives the Paleto heist stage by stage through a Session. Each test sets the saved HeistStage in
 * the ini with Stage, opens the heist as menu place 1 with StartHeist(1), types console commands
 * with Run, and then checks the printed text, the world's entities and the ini. Stages 1 to 3 are
 * the preparation jobs, and each one advances HeistStage by one on return to the factory; stage 4
 * is the robbery. Rob calls StartRobbery itself, then waits for the vault, grabs the money and
 * hands the payout check to Session.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GTA;
using Xunit;

namespace ThePayday.Tests
{
    /// <summary>ThePaletoJob2.cs with the shipped [PALETOJOB] HeistStage=1, through the heists menu.</summary>
    public class PaletoTests
    {
        /// <summary>
        /// Goto command onto the money in the vault; both Rob and the repeat check in
        /// ASecondRobberyPaysOnlyItsOwnTake stand here to hold Context.
        /// </summary>
        const string Vault = "goto -103.666 6477.78 30.5";

        [Fact]
        public void ScoutingWatchesTheSwatVansDriveIn()
        {
            using (var s = new Session())
            {
                Assert.Contains("[notify] ~b~Starting/Continueing Heist : Paleto Job~w~", s.StartHeist(1));
                // Lester is spawned as soon as the heist starts, before the player reaches the
                // bank.
                Assert.Contains(World.AllEntities, e => e.Model == new Model("LesterCrest"));
                Assert.Contains("\"Paleto Bank\" sprite 500, White, at (-128, 6443.71, 31), route", s.Run("blips"));
                s.Run("goto blip Paleto Bank", "tick");
                var vans = World.AllEntities.OfType<Vehicle>().ToList();
                Assert.Equal(2, vans.Count);
                // Each of the two vans must start more than 300 units from the player at the bank
                // blip, so they are seen driving in rather than already parked.
                Assert.All(vans, v => Assert.True(World.GetDistance(v.Position, s.Player().Position) > 300));
                Assert.Contains("head back to the factory", s.Run("wait 3"));
                // Once both vans are gone at their drop-off, traffic there stays while the player drives.
                s.Run("wait 30", "spawn vehicle sultan", "enter", "spawn vehicle sultan -300 6230 30", "tick");
                // Exactly two vehicles means both vans were removed and only the two sultans the
                // player spawned remain.
                Assert.Equal(2, World.AllEntities.OfType<Vehicle>().Count());
                s.Run(Session.Factory, "tick");
                Assert.Contains("HeistStage=2", s.Settings);
            }
        }

        [Fact]
        public void TheThermiteIsTakenFromBehindTheStoppedTruck()
        {
            using (var s = new Session())
            {
                s.Stage("PALETOJOB", 2);
                s.StartHeist(1);
                // Killing the convoy at truck B does not by itself hand over the thermite; the
                // message only comes at the marker.
                Assert.DoesNotContain("Thermite we need", s.Run("wait 3", "goto blip Convoy Truck B", "kill 10", "tick 2"));
                // The marker 5 m behind the truck, which stands now
                Assert.Contains("that is Thermite we need!", s.Run(s.GoToNearestMarker(), "tick"));
                // Taking the thermite raises the wanted level to 4; it is cleared at the factory
                // before the last tick, after which the ini holds stage 3.
                Assert.Equal(4, Game.Player.WantedLevel);
                s.Run(Session.Factory, "tick", "wanted 0", "tick");
                Assert.Contains("HeistStage=3", s.Settings);
            }
        }

        [Fact]
        public void TrucksAAndCFollowTruckB()
        {
            using (var s = new Session())
            {
                s.Stage("PALETOJOB", 2);
                s.StartHeist(1);
                s.Run("wait 3", "goto blip Convoy Truck B", "tick");
                // The crusaders are the two escorts; their positions are stored before the
                // one-second wait so that each move can be measured.
                var escorts = World.AllEntities.OfType<Vehicle>().Where(v => v.Model == new Model("crusader")).ToList();
                var from = escorts.Select(v => v.Position).ToList();
                s.Run("wait 1");
                Assert.Equal(2, escorts.Count);
                // Zip pairs each escort with its own starting point, and each must have moved more
                // than 5 units while following truck B.
                Assert.All(escorts.Zip(from, (v, p) => World.GetDistance(v.Position, p)), moved => Assert.True(moved > 5));
            }
        }

        [Fact]
        public void WreckingTheThermiteTruckKeepsStageTwo()
        {
            using (var s = new Session())
            {
                s.Stage("PALETOJOB", 2);
                s.StartHeist(1);
                string wrecked = s.Run("wait 3", "goto blip Convoy Truck B", "tick", "wreck 10", "tick");
                Assert.Contains("We needed that Thermite!", wrecked);
                // Wrecking truck B removes every vehicle, and the failed job leaves the saved
                // stage at 2 so it can be retried.
                Assert.DoesNotContain(World.AllEntities, e => e is Vehicle);
                Assert.Contains("HeistStage=2", s.Settings);
            }
        }

        [Fact]
        public void TheDeliveredCarIsRebuiltForTheRobbery()
        {
            using (var s = new Session())
            {
                s.Stage("PALETOJOB", 3);
                s.StartHeist(1);
                // Delivering a sultan at the Delivery Point with Context completes stage 3.
                s.Run("wait 5", "spawn vehicle sultan", "enter", "goto blip Delivery Point", "tick", "press Context", "tick");
                Assert.Contains("HeistStage=4", s.Settings);
                s.Run("leave");
                s.StartHeist(1);
                s.Press("FrontendAccept", 2);
                s.Press("FrontendRight", 3); // hacker: 90,000 + 90,000 * 3² / 10
                s.Press("FrontendDown", 2);
                s.Press("FrontendRight", 2); // team mate 1: AI, then No AI again
                // Four Up presses from team mate 1 land on CrewCut: 90,000 + 81,000 = 171,000,
                // with the AI team mate switched back adding nothing.
                Assert.Contains("[menu] > CrewCut : $171,000.00", s.Press("FrontendUp", 4));
                s.Run("press FrontendDown", "press FrontendAccept");
                // The rebuilt car is the sultan the player did not drive last, and it stands
                // exactly on the factory point that Session.Factory goes to.
                var car = World.AllEntities.OfType<Vehicle>().Single(v => v.Model == new Model("sultan") && v != s.Player().LastVehicle);
                Assert.Equal(0, World.GetDistance(car.Position, new GTA.Math.Vector3(718, -981, 22)));
                Assert.True(World.AllEntities.OfType<Ped>().Count() > 10); // guards, tellers, civilians
            }
        }

        /// <summary>Stage 4 with an Unbeatable hacker, up to the thermite placed.</summary>
        static void StartRobbery(Session s)
        {
            s.Stage("PALETOJOB", 4);
            s.StartHeist(1);
            s.Press("FrontendAccept", 2);
            // Five Right presses set the hacker; by the formula in the test above, this costs
            // 90,000 + 90,000 * 25 / 10 = 315,000.
            s.Press("FrontendRight", 5);
            s.Run("press FrontendUp", "press FrontendAccept", "goto -104.086 6471.71 30.5", "tick");
        }

        /// <summary>The robbery from Start to the payout; returns the cut.</summary>
        static long Rob(Session s)
        {
            StartRobbery(s);
            // In the 65 seconds after the thermite is placed, the cops are called and the vault
            // opens.
            string opened = s.Run("wait 65");
            Assert.Contains("cops are on their way!", opened);
            Assert.Contains("Ok head to the vault to grab the money!", opened);
            string grabbed = s.Run(Vault, "hold Context", "tick 20", "release Context", "goto 0 6000 30", "wanted 0", "tick");
            Assert.Single(Regex.Matches(grabbed, "Load up as much").Cast<Match>()); // once, not every tick at the money
            return s.AssertPaidAtTheFactory("The Paleto Job", "PALETOJOB");
        }

        [Fact]
        public void TheRobberyPaysTheTakeLessTheCrewCut()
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
                // Standing at the money again after the payout and going back to the factory must
                // pay nothing; the second Rob then restages to 4 and must pay only its own cut.
                s.AssertNothingPaidAtTheFactory(Vault, "hold Context", "tick 20", "release Context", "goto 0 6000 30", "wanted 0", "tick");
                Rob(s);
            }
        }

        [Fact]
        public void DyingDuringTheRobberyFailsIt()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                // The fail must leave the ini at stage 4, the robbery stage.
                s.AssertDyingFails("The Paleto Job", "PALETOJOB", 4);
            }
        }

        [Fact]
        public void UnloadingDeletesWhatTheHeistCreated()
        {
            using (var s = new Session())
            {
                StartRobbery(s);
                // Quitting in the middle of the robbery must leave only the player persistent and
                // no blip.
                s.AssertUnloadsCleanly();
            }
        }
    }
}
