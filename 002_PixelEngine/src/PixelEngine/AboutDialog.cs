/*
 * A dialog titled with GameNameAndVersion, which is read at construction, so it must be set first.
 */
namespace PixelEngine
{
    public class AboutDialog : InputDialog
    {
        public static string GameNameAndVersion;

        public AboutDialog(params DialogInput[] inputs)
            : base(PixUI.DefaultUnpressedNinePatch, new TextBlock(GameNameAndVersion), inputs)
        {
        }
    }
}
