/*
 * A type offering Initialize, as PixParticle does with an empty body.
 */
namespace PixelEngine
{
    public interface IInitializable
    {
        void Initialize();
    }
}
