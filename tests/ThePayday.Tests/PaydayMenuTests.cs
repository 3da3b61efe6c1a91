/*
 * Covers what all heists share: the map blip at the menu, opening the menu with Context only near
 * its marker, the heist list briefly moving the player to a trigger point, and the E key freezing
 * vault gates. Each test builds a fresh Session, so the shipped ini, with the heists at stage 1,
 * applies unless Stage changes it.
 */
using System.Linq;
using GTA;
using GTA.Math;
using Xunit;

namespace ThePayday.Tests
{
    /// <summary>Icon.cs and PaydayHeistScript.cs: the map blip, the heists menu, the gate freeze, unloading.</summary>
    public class PaydayMenuTests
    {
        [Fact]
        public void MapBlipStandsAtTheMenuAndGoesOnUnload()
        {
            using (var s = new Session())
            {
                Assert.Contains("[blip] \"The Payday Heists\" sprite 363, Yellow, at (708, -960, 29), short range", s.Run("blips"));
                Assert.DoesNotContain("[error]", s.Quit());
                // Quit unloads the scripts, and every blip they made must be gone.
                Assert.Empty(World.AllBlips);
            }
        }

        [Fact]
        public void ContextOpensAndClosesTheMenuOnlyNearTheMarker()
        {
            using (var s = new Session())
            {
                // A spot 4 units from the marker at 708 -960 is too far, so Context shows neither
                // help nor menu; 2 units away shows both.
                string far = s.Run("goto 708 -956 29", "tick", "press Context");
                Assert.DoesNotContain("[menu]", far);
                Assert.DoesNotContain("[help]", far);
                string near = s.Run("goto 708 -958 29", "tick", "press Context");
                Assert.Contains("[help] Press ~INPUT_CONTEXT~ to open the Heists Menu", near);
                Assert.Contains("[menu] == The Payday Heists == Select an Option", near);
                // A second Context closes the menu it opened.
                Assert.Contains("[menu] The Payday Heists / Select an Option closed", s.Run("press Context"));
            }
        }

        [Fact]
        public void ChoosingAHeistVisitsItsTriggerPointForOneFrame()
        {
            using (var s = new Session())
            {
                string menu = s.Run("goto 708 -960 29", "press Context", "press FrontendAccept", "press FrontendAccept");
                Assert.Contains("[menu]   The Union Depository #2", menu);
                Assert.Contains("[menu]   The Fleeca Heist, Expected Payout : 8,750,000.00 to 18,000,000.00 Recreated from GTAO", menu);
                // Trigger points of the five heists in menu order, from Fleeca to the Union
                // Depository; each one lies at x = y = z.
                var points = new[] { 2000f, 1600f, 1800f, 1200f, 1100f };
                for (int i = 0; i < points.Length; i++)
                {
                    // The list keeps its place, so the next heist is one down.
                    if (i > 0) s.Run("press Context", "press FrontendAccept", "press FrontendAccept", "press FrontendDown");
                    Assert.Contains("closed", s.Run("press FrontendAccept"));
                    // The choice puts the player on the trigger point for this frame only, and the
                    // next tick returns them to the menu spot.
                    Assert.Equal(new Vector3(points[i], points[i], points[i]), s.Player().Position);
                    s.Run("tick");
                    Assert.Equal(new Vector3(708, -960, 29), s.Player().Position);
                }
            }
        }

        [Theory]
        [InlineData(2000, "FLEECA", 4)]
        [InlineData(1600, "PALETOJOB", 4)]
        [InlineData(1800, "Pacific_Standard", 4)]
        [InlineData(1200, "VANGELICO", 4)]
        [InlineData(1100, "UNION_DEPOSITORY", 6)]
        public void StandingOnATriggerPointKeepsOneLesterAndTheCrewMenuOpen(int point, string section, int crewStage)
        {
            string trigger = "goto " + point + " " + point + " " + point;
            using (var s = new Session())
            {
                s.Run(trigger, "tick 3");
                // At stage 1 the trigger point spawns only Lester, and three ticks there must not
                // spawn him again.
                Assert.Single(World.AllEntities.OfType<Ped>(), p => p != s.Player()); // Lester
            }
            using (var s = new Session())
            {
                s.Stage(section, crewStage);
                // At the crew stage (4, or 6 for the Union Depository), the crew menu opens on the
                // trigger point and stays open across the ticks.
                string shown = s.Run(trigger, "tick 3");
                Assert.Contains("[menu] > ", shown);
                Assert.DoesNotContain(" closed", shown);
            }
        }

        [Fact]
        public void KeyEFreezesTheVaultGatesThatStandThere()
        {
            using (var s = new Session())
            {
                Assert.DoesNotContain("[notify]", s.Run("key E"));
                s.Run("spawn prop hei_v_ilev_bk_gate_pris 252 222 101", "spawn prop hei_v_ilev_bk_gate2_pris 261 216 101",
                    "spawn prop hei_v_ilev_bk_gate2_pris 252 221 101");
                string pressed = s.Run("key E");
                Assert.Contains("[notify] Door A", pressed);
                Assert.Contains("[notify] Door B", pressed);
                var gates = World.AllEntities.OfType<Prop>().ToList();
                // Only the first two props stand at their gate spots and get frozen; the gate2
                // model placed at 252 221 101 must stay free.
                Assert.True(gates[0].FreezePosition && gates[1].FreezePosition);
                Assert.False(gates[2].FreezePosition);
            }
        }
    }
}
