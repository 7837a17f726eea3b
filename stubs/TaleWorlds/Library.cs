// Stand-in for the game's TaleWorlds.Library assembly: only the members this module calls, written from those calls.
using System;

namespace TaleWorlds.Library
{
    public struct Color
    {
        public static Color White;
    }

    public struct Vec3
    {
        public float x, y, z;
        public float Distance(Vec3 v) { return (float)Math.Sqrt((x - v.x) * (x - v.x) + (y - v.y) * (y - v.y) + (z - v.z) * (z - v.z)); }
    }
}
