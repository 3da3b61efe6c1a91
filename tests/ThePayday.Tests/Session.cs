using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GTA;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ThePayday.Tests
{
    /// <summary>
    /// A game folder of its own (scripts/Payday.ini as shipped) and the console running the real
    /// scripts in it; Run types commands and returns what they printed.
    /// </summary>
    public sealed class Session : IDisposable
    {
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        readonly StringWriter output = new StringWriter();
        readonly string oldDirectory = Environment.CurrentDirectory;
        readonly GameConsole.Program console;
        bool unloaded;
        int heistPlace;

        public Session(string typed = "")
        {
            Folder = Path.Combine(Path.GetTempPath(), "payday-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Folder, "scripts"));
            File.Copy(Path.Combine(Bin, "Payday.ini"), Ini);
            Environment.CurrentDirectory = Folder;
            console = new GameConsole.Program(Path.Combine(Bin, "ThePayday.dll"), new StringReader(typed), output);
        }

        public string Folder { get; }
        public string Ini => Path.Combine(Folder, "scripts", "Payday.ini");
        public Ped Player() => Game.Player.Character;

        public string Settings => File.ReadAllText(Ini);

        /// <summary>Sets the saved stage of a heist, as a run of the earlier stages would have.</summary>
        public void Stage(string section, int stage, params string[] saved)
        {
            var lines = File.ReadAllLines(Ini).ToList();
            int at = lines.IndexOf("[" + section + "]") + 1;
            lines[at] = "HeistStage=" + stage;
            lines.InsertRange(at + 1, saved);
            File.WriteAllLines(Ini, lines);
        }

        /// <summary>Chooses the heist at that place of the heists menu (0 Fleeca ... 4 Union Depository).</summary>
        public string StartHeist(int place)
        {
            // The list keeps its place between openings.
            var commands = new[] { "goto 708 -960 29", "press Context", "press FrontendAccept", "press FrontendAccept" }
                .Concat(Enumerable.Repeat("press FrontendDown", (place - heistPlace + 5) % 5)).Concat(new[] { "press FrontendAccept", "tick 2" });
            heistPlace = place;
            return Run(commands.ToArray());
        }

        /// <summary>The goto command to the marker drawn nearest the player in the last frame.</summary>
        public string GoToNearestMarker()
        {
            var m = World.Markers.OrderBy(p => World.GetDistance(p, Player().Position)).First();
            return FormattableString.Invariant($"goto {m.X} {m.Y} {m.Z}");
        }

        public const string Factory = "goto 718 -981 22";

        /// <summary>After those commands, 60 frames at the factory show no pass screen and pay nothing.</summary>
        public void AssertNothingPaidAtTheFactory(params string[] first)
        {
            long before = Game.Player.Money;
            string shown = Run(first.Concat(new[] { Factory, "tick 60" }).ToArray());
            Assert.DoesNotContain("Passed", shown);
            Assert.DoesNotContain("Your cut", shown);
            Assert.Equal(before, Game.Player.Money);
        }

        /// <summary>
        /// At the factory with the cops lost: the pass screen shows once, the player is paid their
        /// cut and the heist is back at stage 1. Returns that cut.
        /// </summary>
        public long AssertPaidAtTheFactory(string heist, string section)
        {
            long before = Game.Player.Money;
            string paid = Run(Factory, "tick 30");
            Assert.Contains("[notify] ~g~" + heist + " Passed~w~", paid);
            Assert.Single(Regex.Matches(paid, "Passed~w~").Cast<Match>());
            long cut = long.Parse(paid.Split('$')[1].Split(' ')[0].Replace(",", ""));
            Assert.Equal(before + cut, Game.Player.Money);
            Assert.Contains("[" + section + "]" + Environment.NewLine + "HeistStage=1", Settings);
            return cut;
        }

        /// <summary>Dying in the robbery shows the fail screen and keeps the saved stage.</summary>
        public void AssertDyingFails(string heist, string section, int stage)
        {
            Assert.Contains("[notify] ~r~" + heist + " Failed~w~ : you Died!", Run("die", "wait 25"));
            Assert.Contains("[" + section + "]" + Environment.NewLine + "HeistStage=" + stage, Settings);
        }

        /// <summary>Unloading leaves no blip and no entity but the player and those handed to the game.</summary>
        public void AssertUnloadsCleanly()
        {
            Assert.DoesNotContain("[error]", Quit());
            Assert.Equal(new Entity[] { Player() }, World.AllEntities.Where(e => e.IsPersistent));
            Assert.Empty(World.AllBlips);
        }

        /// <summary>Presses a control n times.</summary>
        public string Press(string control, int n) => Run(Enumerable.Repeat("press " + control, n).ToArray());

        public string Run(params string[] commands)
        {
            output.GetStringBuilder().Clear();
            foreach (var c in commands) Assert.True(console.Execute(c), c);
            return output.ToString();
        }

        /// <summary>Unloads the scripts, as quit does, and returns what that printed.</summary>
        public string Quit()
        {
            output.GetStringBuilder().Clear();
            unloaded = true;
            console.Unload();
            return output.ToString();
        }

        public void Dispose()
        {
            if (!unloaded) console.Unload();
            Environment.CurrentDirectory = oldDirectory;
            Directory.Delete(Folder, true);
        }
    }
}
