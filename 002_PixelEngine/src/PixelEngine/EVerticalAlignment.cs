/*
 * Vertical alignment choices; InGame's score text uses Top.
 */
namespace PixelEngine
{
    public enum EVerticalAlignment
    {
        Center, Top, Bottom, Stretch
    }
}
