namespace PixelEngine
{
    // Tiles of row YTileOffset from column XTileOffsetStart cycle through NumFrames columns.
    public class TileAnimation
    {
        public int YTileOffset { get; set; }
        public int XTileOffsetStart { get; set; }
        public int NumFrames { get; set; }
        public float SecondsPerFrame { get; set; }
    }
}
