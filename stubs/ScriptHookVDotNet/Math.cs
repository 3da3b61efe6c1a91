// Stand-in for the script hook's GTA.Math: the Vector3 the scripts use.
using System;

namespace GTA.Math
{
    public struct Vector3
    {
        static readonly Random random = new Random();
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 Zero => new Vector3();

        public float Length() => (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>A point at the given distance from this one, in a random direction on the ground plane.</summary>
        public Vector3 Around(float distance)
        {
            double angle = random.NextDouble() * 2 * System.Math.PI;
            return this + new Vector3((float)System.Math.Cos(angle), (float)System.Math.Sin(angle), 0) * distance;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.X * f, a.Y * f, a.Z * f);

        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", X, Y, Z);
    }
}
