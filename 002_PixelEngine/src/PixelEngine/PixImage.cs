/*
 * Wraps a Unity texture with a sub-rectangle so several images can share one texture, and converts
 * pixel data between the engine's top-down rows and Unity's bottom-up rows. Offsets are measured
 * from the top-left, so both conversions flip the row index.
 */
using UnityEngine;

namespace PixelEngine
{
    // A rectangle of a Unity texture, measured in pixels from the texture's top-left corner.
    public class PixImage
    {
        public Texture2D Texture { get; set; }
        public int XOffset { get; set; }
        public int YOffset { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool OneBatchOnly { get; set; }

        public int ActualWidth
        {
            get { return Texture.width; }
        }

        public int ActualHeight
        {
            get { return Texture.height; }
        }

        public PixImage(Texture2D texture)
        {
            Texture = texture;
            // Defaults to the whole texture; the manifest loader changes the offset and size
            // afterwards.
            Width = texture.width;
            Height = texture.height;
        }

        // data is row-major from the top row; Unity textures store the bottom row first.
        public static PixImage FromColorData(PixColor[] data, int width, int height)
        {
            Texture2D texture = new Texture2D(width, height);
            Color32[] pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    PixColor color = data[x + y * width];
                    // Row y lands at height-1-y, so in a 4-row image the top row 0 goes to Unity
                    // row 3.
                    pixels[x + (height - 1 - y) * width] = new Color32((byte)color.R, (byte)color.G, (byte)color.B, (byte)color.A);
                }
            }
            texture.SetPixels32(pixels);
            // Apply uploads the pixels so the texture can be drawn.
            texture.Apply();
            return new PixImage(texture);
        }

        public PixColor[] GetData()
        {
            Color32[] pixels = Texture.GetPixels32();
            PixColor[] data = new PixColor[Width * Height];
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    // Flips within the full texture: with a 64-high texture, YOffset 16 and y 0,
                    // the row read is 64-1-16-0 = 47. The texture must be readable.
                    Color32 pixel = pixels[XOffset + x + (ActualHeight - 1 - YOffset - y) * ActualWidth];
                    data[x + y * Width] = new PixColor(pixel.r, pixel.g, pixel.b, pixel.a);
                }
            }
            return data;
        }
    }
}
