/*
 * Horizontal alignment choices; InGame's score text uses Left.
 */
namespace PixelEngine
{
    public enum EHorizontalAlignment
    {
        Center, Left, Right, Stretch
    }
}
