// Stand-in for the game world (namespace GTA): an in-memory world that holds the player and what
// the scripts create: peds, vehicles, props, blips and cameras. Tasks that move carry a ped, or the
// vehicle its living driver drives, toward the target at a steady pace each frame; the rest are
// recorded and do nothing. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GTA.Math;
using GTA.Native;

namespace GTA
{
    public abstract class Entity
    {
        static int lastHandle;
        Vector3 position;
        Blip blip;

        protected Entity(Model model, Vector3 position)
        {
            Handle = ++lastHandle;
            Model = model;
            this.position = position;
            Exists = true;
        }

        public int Handle { get; }
        public Model Model { get; }
        public bool Exists { get; internal set; }
        public virtual Vector3 Position { get => position; set => position = value; }
        public Vector3 Rotation { get; set; }
        public float Heading { get => Rotation.Z; set => Rotation = new Vector3(Rotation.X, Rotation.Y, value); }
        public int Health { get; set; } = 200;
        public bool IsAlive => Exists && Health > 0;
        public int Alpha { get; set; } = 255;
        public bool FreezePosition { get; set; }
        public bool HasCollision { get; set; } = true;
        public bool IsInvincible { get; set; }
        public bool IsPersistent { get; set; } = true;
        public bool IsVisible { get; set; } = true;

        /// <summary>The entity's blip, or one that is not on the map when it has none.</summary>
        public Blip CurrentBlip => blip ?? new Blip(this);

        public Blip AddBlip()
        {
            blip?.Remove();
            blip = new Blip(this);
            World.Blips.Add(blip);
            return blip;
        }

        public Vector3 ForwardVector
        {
            get
            {
                double h = Heading * System.Math.PI / 180;
                return new Vector3((float)-System.Math.Sin(h), (float)System.Math.Cos(h), 0);
            }
        }

        /// <summary>Offset X to the right, Y forward and Z up, turned by the heading.</summary>
        public Vector3 GetOffsetInWorldCoords(Vector3 offset)
        {
            Vector3 f = ForwardVector, right = new Vector3(f.Y, -f.X, 0);
            return Position + right * offset.X + f * offset.Y + new Vector3(0, 0, offset.Z);
        }

        public virtual void Delete()
        {
            if (!Exists) return;
            Exists = false;
            blip?.Remove();
            World.Entities.Remove(this);
        }

        public override string ToString() => GetType().Name.ToLowerInvariant() + " #" + Handle + " " + Model;
    }

    public class Ped : Entity
    {
        public Ped(Model model, Vector3 position) : base(model, position)
        {
            Task = new Tasks(this);
        }

        public Tasks Task { get; }
        public WeaponCollection Weapons { get; } = new WeaponCollection();
        public PedGroup CurrentPedGroup { get; } = new PedGroup();
        public int Armor { get; set; }
        public bool CanRagdoll { get; set; }
        public bool CanSufferCriticalHits { get; set; }
        public bool CanWrithe { get; set; }
        public bool BlockPermanentEvents { get; set; }
        public int RelationshipGroup { get; set; }
        public bool IsPlayer => this == Game.Player.Character;
        /// <summary>
        /// IsShooting is fixed at false here, whereas in the game it reports whether the ped is
        /// firing a weapon.
        /// </summary>
        public bool IsShooting => false;
        public Vehicle CurrentVehicle { get; internal set; }
        public Vehicle LastVehicle { get; internal set; }

        public override Vector3 Position
        {
            get => CurrentVehicle != null ? CurrentVehicle.Position : base.Position;
            set { LeaveVehicle(); base.Position = value; }
        }

        /// <summary>
        /// IsInCombatAgainst always gives false here, while the game reports whether the ped is
        /// fighting that ped; GetBoneIndex returns the Bone value itself instead of looking up the
        /// ped's skeleton.
        /// </summary>
        public bool IsInCombatAgainst(Ped ped) => false;
        public int GetBoneIndex(Bone bone) => (int)bone;

        public void SetIntoVehicle(Vehicle vehicle, VehicleSeat seat)
        {
            LeaveVehicle();
            vehicle.Seats[seat] = this;
            CurrentVehicle = LastVehicle = vehicle;
        }

        public void LeaveVehicle()
        {
            if (CurrentVehicle == null) return;
            var v = CurrentVehicle;
            foreach (var seat in v.Seats.Where(s => s.Value == this).Select(s => s.Key).ToList()) v.Seats.Remove(seat);
            base.Position = v.Position + new Vector3(2, 0, 0);
            CurrentVehicle = null;
        }

        public override void Delete()
        {
            LeaveVehicle();
            base.Delete();
        }
    }

    public class Vehicle : Entity
    {
        internal readonly Dictionary<VehicleSeat, Ped> Seats = new Dictionary<VehicleSeat, Ped>();

        public Vehicle(Model model, Vector3 position) : base(model, position) { }

        public float Speed { get; set; }
        public bool IsStopped => Speed == 0;
        public bool IsStolen { get; set; }
        public bool SirenActive { get; set; }
        public VehicleLockStatus LockStatus { get; set; }
        public VehicleColor PrimaryColor { get; set; }
        public VehicleColor SecondaryColor { get; set; }
        /// <summary>The model's name.</summary>
        public string DisplayName => Model.ToString();

        public Ped CreatePedOnSeat(VehicleSeat seat, Model model)
        {
            var ped = World.Add(new Ped(model, Position));
            ped.SetIntoVehicle(this, seat);
            return ped;
        }

        /// <summary>The ped on that seat, or one that does not exist for an empty seat.</summary>
        public Ped GetPedOnSeat(VehicleSeat seat)
        {
            if (seat == VehicleSeat.Any && Seats.Count > 0) return Seats.Values.First();
            return Seats.TryGetValue(seat, out var ped) ? ped : new Ped(0, Position) { Exists = false };
        }

        /// <summary>
        /// Both bodies are empty in this stub, so the vehicle stays where it is; in the game they
        /// move it onto the ground or onto the nearest road.
        /// </summary>
        public void PlaceOnGround() { }
        public void PlaceOnNextStreet() { }

        public override void Delete()
        {
            foreach (var ped in Seats.Values.ToList()) ped.LeaveVehicle();
            base.Delete();
        }
    }

    public class Prop : Entity
    {
        public Prop(Model model, Vector3 position) : base(model, position) { }
    }

    public class Blip
    {
        readonly Entity entity;
        Vector3 position;

        internal Blip(Vector3 position) { this.position = position; }
        internal Blip(Entity entity) { this.entity = entity; }

        /// <summary>An entity's blip follows it.</summary>
        public Vector3 Position { get => entity?.Position ?? position; set => position = value; }
        public string Name { get; set; }
        public BlipSprite Sprite { get; set; }
        public BlipColor Color { get; set; }
        public bool ShowRoute { get; set; }
        public bool IsShortRange { get; set; }

        public void Remove() => World.Blips.Remove(this);

        public override string ToString() =>
            "\"" + Name + "\" sprite " + Sprite + ", " + Color + ", at " + Position + (ShowRoute ? ", route" : "") + (IsShortRange ? ", short range" : "");
    }

    public class WeaponCollection
    {
        /// <summary>
        /// Give does nothing here, so no ped is ever armed, whereas the game hands the ped the
        /// weapon and its ammunition.
        /// </summary>
        public void Give(WeaponHash weapon, int ammo, bool equip, bool loaded) { }
    }

    public class Tasks
    {
        readonly Ped ped;
        internal Tasks(Ped ped) { this.ped = ped; }

        /// <summary>The task being carried out, e.g. "RunTo", "DriveTo", "Cower".</summary>
        public string Current { get; private set; }
        internal Vector3? Target;
        internal Vehicle Driving;
        internal float Pace;

        void Set(string name, Vector3? target = null, float pace = 0, Vehicle vehicle = null)
        {
            Current = name; Target = target; Pace = pace; Driving = vehicle;
        }

        public void GoTo(Vector3 target) => Set("GoTo", target, 1.5f);
        public void RunTo(Vector3 target, bool ignorePaths = false) => Set("RunTo", target, 5f);
        public void DriveTo(Vehicle vehicle, Vector3 target, float radius, float speed, int style = 0) => Set("DriveTo", target, System.Math.Max(speed, 5f), vehicle);
        public void FightAgainst(Ped target) => Set("FightAgainst");
        public void FleeFrom(Ped target) => Set("FleeFrom");
        public void WanderAround(Vector3 position, float radius) => Set("WanderAround");
        public void Cower(int duration) => Set("Cower");
        public void StandStill(int duration) => Set("StandStill");
        public void PlayAnimation(string dict, string name, float speed, int duration, bool loop, float playback) => Set("PlayAnimation " + name);
        public void ClearAll() => Set(null);
        public void ClearAllImmediately() => Set(null);

        /// <summary>Moves the ped, or the vehicle it drives, a frame's way toward the target.</summary>
        internal void Update(float seconds)
        {
            if (Target == null) return;
            if (!ped.IsAlive)
            {
                if (Driving != null) Driving.Speed = 0;
                Target = null;
                return;
            }
            Entity mover = ped;
            if (Driving != null)
            {
                if (Driving.GetPedOnSeat(VehicleSeat.Driver) != ped || !Driving.Exists) { Target = null; return; }
                mover = Driving;
            }
            Vector3 to = Target.Value - mover.Position;
            float distance = to.Length(), step = Pace * seconds;
            if (distance <= step)
            {
                mover.Position = Target.Value;
                Target = null;
                if (mover is Vehicle arrived) arrived.Speed = 0;
                return;
            }
            mover.Position = mover.Position + to * (step / distance);
            mover.Heading = (float)(System.Math.Atan2(-to.X, to.Y) * 180 / System.Math.PI);
            if (mover is Vehicle v) v.Speed = Pace;
        }
    }

    public static class World
    {
        static readonly Random random = new Random();
        internal static List<Entity> Entities = new List<Entity>();
        internal static List<Blip> Blips = new List<Blip>();

        public static Camera RenderingCamera { get; set; }
        public static IEnumerable<Entity> AllEntities => Entities;
        public static IEnumerable<Blip> AllBlips => Blips;

        /// <summary>A new world with the player (Franklin) standing at the origin.</summary>
        internal static void Reset()
        {
            Entities = new List<Entity>();
            Blips = new List<Blip>();
            Game.GameTime = 0;
            Game.Held.Clear();
            Game.Pressed.Clear();
            Game.JustPressed.Clear();
            Game.Player = new Player { Character = Add(new Ped(PedHash.Franklin, new Vector3())) };
        }

        internal static T Add<T>(T entity) where T : Entity
        {
            Entities.Add(entity);
            return entity;
        }

        internal static void Update(float seconds)
        {
            foreach (var ped in Entities.OfType<Ped>().ToList()) ped.Task.Update(seconds);
        }

        public static Ped CreatePed(Model model, Vector3 position, float heading = 0) => Add(new Ped(model, position) { Heading = heading });
        public static Ped CreateRandomPed(Vector3 position) => CreatePed(random.Next(), position);
        public static Vehicle CreateVehicle(Model model, Vector3 position, float heading = 0) => Add(new Vehicle(model, position) { Heading = heading });
        /// <summary>
        /// The dynamic and placeOnGround flags are ignored here, so a prop stays exactly where it
        /// was asked for; in the game placeOnGround can drop it to the ground.
        /// </summary>
        public static Prop CreateProp(Model model, Vector3 position, bool dynamic, bool placeOnGround) => Add(new Prop(model, position));
        public static Prop CreateProp(Model model, Vector3 position, Vector3 rotation, bool dynamic, bool placeOnGround) => Add(new Prop(model, position) { Rotation = rotation });
        /// <summary>
        /// The position, rotation and field of view are ignored here and a bare Camera is returned,
        /// unlike the game, which creates a scripted camera with them.
        /// </summary>
        public static Camera CreateCamera(Vector3 position, Vector3 rotation, float fov) => new Camera();

        public static Blip CreateBlip(Vector3 position)
        {
            var blip = new Blip(position);
            Blips.Add(blip);
            return blip;
        }

        public static float GetDistance(Vector3 a, Vector3 b) => (a - b).Length();

        static T[] Nearby<T>(Vector3 position, float radius) where T : Entity =>
            Entities.OfType<T>().Where(e => GetDistance(e.Position, position) <= radius).ToArray();

        public static Ped[] GetNearbyPeds(Vector3 position, float radius) => Nearby<Ped>(position, radius);
        public static Vehicle[] GetNearbyVehicles(Vector3 position, float radius) => Nearby<Vehicle>(position, radius);
        public static Prop[] GetNearbyProps(Vector3 position, float radius) => Nearby<Prop>(position, radius);
        public static Prop[] GetNearbyProps(Vector3 position, float radius, Model model) =>
            Nearby<Prop>(position, radius).Where(p => p.Model == model).ToArray();

        /// <summary>The markers drawn in the last frame; nothing is drawn, but the console lists them.</summary>
        public static List<Vector3> Markers = new List<Vector3>();

        public static void DrawMarker(MarkerType type, Vector3 pos, Vector3 dir, Vector3 rot, Vector3 scale, Color color)
        {
            if (!Markers.Contains(pos)) Markers.Add(pos);
        }
        /// <summary>
        /// AddExplosion does nothing in this stub, so nothing is damaged or thrown, unlike the
        /// game.
        /// </summary>
        public static void AddExplosion(Vector3 position, ExplosionType type, float radius, float cameraShake) { }
    }
}
