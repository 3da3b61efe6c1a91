// Stand-in for the game: a console that loads scripts/ThePayday.dll as the script hook does, runs
// the scripts frame by frame and takes typed commands for the player, one a line (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Math;

namespace GameConsole
{
    public class Program
    {
        readonly ScriptDomain domain;
        readonly TextReader input;

        public Program(string scriptsDll, TextReader input, TextWriter output)
        {
            this.input = input;
            ScriptDomain.Out = output;
            ScriptDomain.ReadLine = input.ReadLine;
            domain = new ScriptDomain(scriptsDll);
        }

        public static void Main()
        {
            var console = new Program("scripts/ThePayday.dll", System.Console.In, System.Console.Out);
            System.Console.Out.WriteLine("[game] scripts loaded; type commands (see README.md), quit to end");
            console.Run();
        }

        /// <summary>Runs commands until quit or the end of the input, then unloads the scripts.</summary>
        public void Run()
        {
            string line;
            while ((line = input.ReadLine()) != null && Execute(line)) { }
            Unload();
        }

        public void Unload() => domain.Unload();

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++) domain.Frame();
        }

        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        static Ped Me => Game.Player.Character;

        /// <summary>Carries out one command; false for quit.</summary>
        public bool Execute(string line)
        {
            var w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            string rest = string.Join(" ", w.Skip(1));
            try
            {
                switch (w[0].ToLowerInvariant())
                {
                    case "quit": return false;
                    case "tick": Frames(w.Length > 1 ? int.Parse(w[1]) : 1); break;
                    case "wait": Frames((int)(F(w[1]) * 1000 / ScriptDomain.FrameTime)); break;
                    case "press": foreach (var c in w.Skip(1)) Game.Press(Control(c)); Frames(1); break;
                    case "hold": foreach (var c in w.Skip(1)) Game.Hold(Control(c)); break;
                    case "release": foreach (var c in w.Skip(1)) Game.Release(Control(c)); break;
                    case "key": domain.KeyDown((Keys)Enum.Parse(typeof(Keys), w[1], true)); Frames(1); break;
                    case "goto": GoTo(w, rest); break;
                    case "enter": Enter(); break;
                    case "leave": Me.LeaveVehicle(); break;
                    case "spawn": Spawn(w); break;
                    case "kill":
                        foreach (var p in World.GetNearbyPeds(Me.Position, w.Length > 1 ? F(w[1]) : 10).Where(p => p != Me)) p.Health = 0;
                        break;
                    case "wreck":
                        foreach (var v in World.GetNearbyVehicles(Me.Position, w.Length > 1 ? F(w[1]) : 10)) v.Health = 0;
                        break;
                    case "die": Me.Health = 0; break;
                    case "wanted": Game.Player.WantedLevel = int.Parse(w[1]); break;
                    case "status":
                        Print("status", "at " + Me.Position + ", health " + Me.Health + ", money " + Game.Player.Money + ", wanted " +
                            Game.Player.WantedLevel + ", vehicle " + (Me.CurrentVehicle?.ToString() ?? "none"));
                        break;
                    case "blips": foreach (var b in World.AllBlips) Print("blip", b.ToString()); break;
                    case "near":
                        float r = w.Length > 1 ? F(w[1]) : 20;
                        foreach (var m in World.Markers.Where(m => World.GetDistance(m, Me.Position) <= r)) Print("near", "marker at " + m);
                        foreach (var e in World.AllEntities.Where(e => e != Me && World.GetDistance(e.Position, Me.Position) <= r))
                            Print("near", e + " at " + e.Position + ", heading " + (int)e.Heading + (e.IsAlive ? "" : ", dead") + (e is Ped p && p.Task.Current != null ? ", " + p.Task.Current : ""));
                        break;
                    default: Print("game", "unknown command: " + w[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Print("game", "cannot read \"" + line.Trim() + "\": " + e.Message);
            }
            return true;
        }

        static void Print(string tag, string text) => ScriptDomain.Print(tag, text);

        static GTA.Control Control(string name) => (GTA.Control)Enum.Parse(typeof(GTA.Control), name, true);

        /// <summary>The player, with the vehicle they sit in, is put at X Y Z or on the named blip.</summary>
        static void GoTo(string[] w, string rest)
        {
            Vector3 to;
            if (w[1] == "blip")
            {
                string name = rest.Substring(5).Trim();
                var blip = World.AllBlips.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase))
                    ?? World.AllBlips.FirstOrDefault(b => b.Name != null && b.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
                if (blip == null) { Print("game", "no blip named " + name); return; }
                to = blip.Position;
            }
            else to = new Vector3(F(w[1]), F(w[2]), F(w[3]));
            if (Me.CurrentVehicle != null) Me.CurrentVehicle.Position = to;
            else Me.Position = to;
            Print("player", "at " + to);
        }

        static void Enter()
        {
            var vehicle = World.GetNearbyVehicles(Me.Position, 10).OrderBy(v => World.GetDistance(v.Position, Me.Position)).FirstOrDefault();
            if (vehicle == null) { Print("game", "no vehicle within 10 m"); return; }
            vehicle.GetPedOnSeat(VehicleSeat.Driver).LeaveVehicle();
            Me.SetIntoVehicle(vehicle, VehicleSeat.Driver);
            Print("player", "driving " + vehicle);
        }

        static void Spawn(string[] w)
        {
            var at = w.Length > 5 ? new Vector3(F(w[3]), F(w[4]), F(w[5])) : Me.Position + Me.ForwardVector * 3;
            Entity e;
            switch (w[1])
            {
                case "vehicle": e = World.CreateVehicle(w[2], at); break;
                case "prop": e = World.CreateProp(w[2], at, false, false); break;
                case "ped": e = World.CreatePed(w[2], at); break;
                default: Print("game", "spawn vehicle|prop|ped MODEL [X Y Z]"); return;
            }
            Print("spawn", e + " at " + e.Position);
        }
    }
}
