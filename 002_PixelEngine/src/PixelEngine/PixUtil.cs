/*
 * Clamps value into [min, max]; if min exceeds max, a value below min still returns min.
 */
namespace PixelEngine
{
    public static class PixUtil
    {
        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }
    }
}
