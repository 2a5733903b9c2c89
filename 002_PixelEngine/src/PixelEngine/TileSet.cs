/*
 * Tile sheets are registered by name in one static table shared by all sets, and each can draw a
 * single tile of its image. DrawTile first swaps an animated tile's column for its current frame,
 * then cuts that tile's rectangle from the image named by ImageName and draws it through the
 * sprite batch for that image and depth.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    // An image of equal tiles, named so levels can find it.
    public class TileSet
    {
        private static Dictionary<string, TileSet> tileSets = new Dictionary<string, TileSet>();

        public string ImageName { get; set; }
        public int TileWidth { get; set; }
        public int TileHeight { get; set; }
        public List<TileAnimation> TileAnimations { get; private set; }

        public TileSet()
        {
            TileAnimations = new List<TileAnimation>();
        }

        public static void AddTileSet(string name, TileSet tileSet)
        {
            // Adding a name again replaces the earlier set.
            tileSets[name] = tileSet;
        }

        public static TileSet GetTileSet(string name)
        {
            // An unknown name throws KeyNotFoundException.
            return tileSets[name];
        }

        // An animated tile shows the frame for the seconds since its animation started.
        public void DrawTile(int column, int row, float x, float y, float depth, float seconds)
        {
            foreach (TileAnimation animation in TileAnimations)
            {
                if (row == animation.YTileOffset && column >= animation.XTileOffsetStart
                    && column < animation.XTileOffsetStart + animation.NumFrames)
                {
                    // The cast happens before %. Example: start 4, 3 frames, 0.2 s per frame, at
                    // 0.7 s gives (int)3.5 = 3, and 3 % 3 = 0, so column 4.
                    column = animation.XTileOffsetStart + (int)(seconds / animation.SecondsPerFrame) % animation.NumFrames;
                }
            }
            PixImage image = PixGame.Instance.GetImage(ImageName);
            // Tiles are packed with no spacing. Column 2, row 1 of 16x16 tiles starts at (32, 16).
            Rectangle source = new Rectangle(column * TileWidth, row * TileHeight, TileWidth, TileHeight);
            SpriteBatch.GetSpriteBatch(image, depth).Draw(image, x, y, ref source, depth, PixColor.White, 1, SpriteEffects.None);
        }
    }
}
