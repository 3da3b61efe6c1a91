using System;
using System.IO;
using System.Linq;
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
        public static Ped Player => Game.Player.Character;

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
