// Stands in for Unity (the host), which can't be had here.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Sin(float f)
        {
            return MathF.Sin(f);
        }

        public static float Cos(float f)
        {
            return MathF.Cos(f);
        }
    }
}
