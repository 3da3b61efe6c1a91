// Stand-in for the game itself (namespace GTA): the player, the game clock, the controls the
// console presses, the UI calls (printed as tagged lines), settings files, models and the enums the
// scripts name. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GTA.Math;
using GTA.Native;

namespace GTA
{
    public enum Control
    {
        Context, MoveUpOnly, MoveDownOnly, VehicleHandbrake, ThrowGrenade,
        FrontendUp, FrontendDown, FrontendLeft, FrontendRight, FrontendAccept, FrontendCancel,
    }

    public enum BlipSprite
    {
        DollarMission = 1000, Dust, FriendlyShoot, GetawayCar, Juggernaut, PoliceCarDot, PoliceStation, RollingStock, Sonar, TargetA, TargetB, TargetD,
    }

    public enum BlipColor { White, Red, Green, Blue, Yellow = 5 }
    public enum MarkerType { UpsideDownCone, VerticalCylinder, DebugSphere }
    public enum VehicleSeat { Any = -2, Driver = -1, Passenger = 0, LeftRear = 1, RightRear = 2, ExtraSeat1 = 3, ExtraSeat2, ExtraSeat3, ExtraSeat4 }
    public enum ExplosionType { ProxMine = 1000 }
    public enum VehicleColor { }
    public enum VehicleLockStatus { Unlocked, LockedForPlayer }
    public enum Bone { PH_R_Hand }
    public enum WindowTitle { EnterMessage20 }

    public class Player
    {
        public Ped Character { get; internal set; }
        public int Money { get; set; }
        public int WantedLevel { get; set; }
        public bool IsAlive => Character.IsAlive;
        /// <summary>
        /// This is always false here, so no ped ever counts as targeted; the script hook asks the
        /// game whether the player is aiming at that ped.
        /// </summary>
        public bool IsTargetting(Ped ped) => false;
    }

    public static class Game
    {
        internal static readonly HashSet<Control> Held = new HashSet<Control>(), Pressed = new HashSet<Control>(), JustPressed = new HashSet<Control>();
        static HashSet<Control> down = new HashSet<Control>(), justDown = new HashSet<Control>();
        static int deadSince = -1;

        public static Player Player { get; internal set; }
        /// <summary>Game time in milliseconds; it advances a fixed step each frame.</summary>
        public static int GameTime { get; internal set; }

        /// <summary>Holds the control from the next frame on, until Release.</summary>
        public static void Hold(Control c) { Held.Add(c); JustPressed.Add(c); }
        public static void Release(Control c) => Held.Remove(c);
        /// <summary>Just pressed and held for the next frame only.</summary>
        public static void Press(Control c) { Pressed.Add(c); JustPressed.Add(c); }

        internal static void BeginFrame()
        {
            GameTime += ScriptDomain.FrameTime;
            down = new HashSet<Control>(Held.Concat(Pressed));
            justDown = new HashSet<Control>(JustPressed);
            Pressed.Clear();
            JustPressed.Clear();
            UI.BeginFrame();
            World.Markers.Clear();
        }

        internal static void EndFrame()
        {
            World.Update(ScriptDomain.FrameTime / 1000f);
            UI.EndFrame();
            // After dying, the player comes back to life a few seconds later, no longer wanted.
            if (Player.Character.IsAlive) deadSince = -1;
            else if (deadSince < 0) deadSince = GameTime;
            else if (GameTime - deadSince >= 5000)
            {
                // Unlike the game, the player is not moved to a hospital: health comes back where
                // they fell, 5000 ms of game time after death.
                Player.Character.Health = 200;
                Player.WantedLevel = 0;
                ScriptDomain.Print("player", "back to life");
            }
        }

        /// <summary>
        /// Both checks ignore the index, which in the script hook picks the game's control group;
        /// here they read only the sets that BeginFrame built.
        /// </summary>
        public static bool IsControlPressed(int index, Control control) => down.Contains(control);
        public static bool IsControlJustPressed(int index, Control control) => justDown.Contains(control);

        /// <summary>
        /// The time is ignored and nothing fades; in the game the screen fades over that many
        /// milliseconds.
        /// </summary>
        public static void FadeScreenOut(int time) => ScriptDomain.Print("fade", "out");
        public static void FadeScreenIn(int time) => ScriptDomain.Print("fade", "in");

        /// <summary>The keyboard box: prints its prompt and takes the next typed line as the answer.</summary>
        public static string GetUserInput(WindowTitle title, int maxLength)
        {
            ScriptDomain.Print("input", title + " (" + maxLength + " characters at most)");
            return ScriptDomain.ReadLine() ?? "";
        }
    }

    public static class UI
    {
        static string help;
        static bool helpShown;

        public static void Notify(string message) => ScriptDomain.Print("notify", message);

        /// <summary>The help text shows for one frame; it prints only when it changes.</summary>
        internal static void Help(string text)
        {
            helpShown = true;
            if (text != help) ScriptDomain.Print("help", text);
            help = text;
        }

        internal static void BeginFrame() => helpShown = false;
        internal static void EndFrame() { if (!helpShown) help = null; }
    }

    public static class Audio
    {
        public static void PlaySoundFrontend(string sound, string set) { }
        public static void SetAudioFlag(string flag, bool toggle) { }
    }

    public class Scaleform
    {
        public Scaleform(int handle) { }
        /// <summary>
        /// Load always reports success, and no movie is ever drawn; the script hook's Scaleform
        /// loads and renders a real movie.
        /// </summary>
        public bool Load(string name) => true;
        public void CallFunction(string function, params object[] args) { }
        public void Render2D() { }
        public void Unload() { }
        public void Dispose() { }
    }

    public class Camera
    {
        public bool IsActive { get; set; }
        public float FarClip { get; set; }
        public void Destroy() => IsActive = false;
    }

    public class PedGroup { }

    public struct Model
    {
        public readonly int Hash;
        public readonly string Name;

        public Model(int hash) { Hash = hash; Name = null; }

        public Model(string name)
        {
            Name = name;
            // Jenkins' one-at-a-time hash of the lower-case name.
            uint h = 0;
            foreach (char c in name.ToLowerInvariant())
            {
                h += c; h += h << 10; h ^= h >> 6;
            }
            h += h << 3; h ^= h >> 11; h += h << 15;
            Hash = unchecked((int)h);
        }

        /// <summary>
        /// The script hook takes an enum's number as the model hash, but here a named member is
        /// hashed by its name instead, so PedHash.Franklin gives the same hash as the string
        /// "Franklin".
        /// </summary>
        static Model FromEnum(Enum e, long value) => Enum.IsDefined(e.GetType(), e) ? new Model(e.ToString()) : new Model(unchecked((int)value));

        public static implicit operator Model(int hash) => new Model(hash);
        public static implicit operator Model(string name) => new Model(name);
        public static implicit operator Model(PedHash h) => FromEnum(h, (long)h);
        public static implicit operator Model(VehicleHash h) => FromEnum(h, (long)h);
        public static bool operator ==(Model a, Model b) => a.Hash == b.Hash;
        public static bool operator !=(Model a, Model b) => a.Hash != b.Hash;
        public override bool Equals(object o) => o is Model m && m == this;
        public override int GetHashCode() => Hash;
        public override string ToString() => Name ?? "0x" + Hash.ToString("X8");

        /// <summary>
        /// This is true at once, whatever the timeout; the script hook waits for the game to load
        /// the model.
        /// </summary>
        public bool Request(int timeout) => true;
        public void MarkAsNoLongerNeeded() { }
    }

    /// <summary>Reads and writes INI files: [SECTION] then KEY=VALUE lines.</summary>
    public class ScriptSettings
    {
        readonly string path;
        readonly List<KeyValuePair<string, Dictionary<string, string>>> sections = new List<KeyValuePair<string, Dictionary<string, string>>>();

        ScriptSettings(string path) { this.path = path; }

        public static ScriptSettings Load(string path)
        {
            var settings = new ScriptSettings(path);
            if (!File.Exists(path)) return settings;
            Dictionary<string, string> section = settings.Section("");
            foreach (var raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]")) section = settings.Section(line.Substring(1, line.Length - 2).Trim());
                else if (line.Contains("=") && !line.StartsWith(";"))
                {
                    int eq = line.IndexOf('=');
                    section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return settings;
        }

        Dictionary<string, string> Section(string name)
        {
            foreach (var s in sections)
                if (string.Equals(s.Key, name, StringComparison.OrdinalIgnoreCase)) return s.Value;
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            sections.Add(new KeyValuePair<string, Dictionary<string, string>>(name, d));
            return d;
        }

        public T GetValue<T>(string section, string name, T defaultValue)
        {
            if (!Section(section).TryGetValue(name, out var value)) return defaultValue;
            try { return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture); }
            catch (Exception) { return defaultValue; }
        }

        public void SetValue<T>(string section, string name, T value) =>
            Section(section)[name] = Convert.ToString(value, CultureInfo.InvariantCulture);

        public bool Save()
        {
            var lines = new List<string>();
            foreach (var s in sections.Where(s => s.Value.Count > 0))
            {
                if (s.Key != "") lines.Add("[" + s.Key + "]");
                lines.AddRange(s.Value.Select(kv => kv.Key + "=" + kv.Value));
            }
            string dir = Path.GetDirectoryName(path);
            if (dir != "") Directory.CreateDirectory(dir);
            File.WriteAllLines(path, lines);
            return true;
        }
    }
}
