/*
 * Global UI defaults: both images stay null until assigned, and the text color starts white.
 */
namespace PixelEngine
{
    public static class PixUI
    {
        public static PixImage DefaultPressedNinePatch;
        public static PixImage DefaultUnpressedNinePatch;
        public static PixColor DefaultTextColor = PixColor.White;
    }
}
