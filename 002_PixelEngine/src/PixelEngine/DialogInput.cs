namespace PixelEngine
{
    // One choice of a dialog: the input that picks it, its text and what it does.
    public class DialogInput
    {
        public string ButtonName { get; set; }
        public string Text { get; set; }
        public System.Action Action { get; set; }
        public bool CloseOnInput { get; set; }
        public bool WaitForRelease { get; set; }
    }
}
