/*
 * The stores a build may target; AppStore uses None.
 */
namespace PixelEngine
{
    public enum EAppStore
    {
        None, Ouya, Amazon, Kongregate
    }
}
