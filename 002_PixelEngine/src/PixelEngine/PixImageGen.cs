/*
 * Builds PixImage instances from flat PixColor arrays filled in code: a single pixel, an outlined
 * rectangle, a two-colour checkerboard and a downsampled copy of another image. Each generator
 * allocates a width*height array and writes it through SetTexturePixel with row-major indexing. It
 * then passes the array to PixImage.FromColorData with the same width and height, so the array
 * length and the dimensions must agree.
 */
namespace PixelEngine
{
	public class PixImageGen
	{
		public static PixImage CreateSinglePixelImage(PixColor color)
		{
			PixColor[] colorData = new PixColor[1];
			SetTexturePixel(ref colorData, 1, 0, 0, color);
			return PixImage.FromColorData(colorData, 1, 1);
		}

		public static PixImage CreateRectangleImage(int width, int height, PixColor outlineColor, PixColor fillColor)
		{
			return CreateRectangleImage(width, height, outlineColor, 1, fillColor);
		}

		public static PixImage CreateRectangleImage(int width, int height, PixColor outlineColor, int outlineWidth, PixColor fillColor)
		{
			var colorData = new PixColor[width * height];

			for (var x = 0; x < width; x++)
			{
				for (var y = 0; y < height; y++)
				{
					// A pixel is outline when it lies within outlineWidth of any edge. For
					// example, width 5, height 4 and outlineWidth 1 put outline at x 0 or 4 and at
					// y 0 or 3, leaving a 3x2 block of fill.
					if (x < outlineWidth || x >= width - outlineWidth || y < outlineWidth || y >= height - outlineWidth)
					{
						SetTexturePixel(ref colorData, width, x, y, outlineColor);
					}
					else
					{
						SetTexturePixel(ref colorData, width, x, y, fillColor);
					}
				}
			}


            return PixImage.FromColorData(colorData, width, height);
		}

		public static PixImage CreateGridImage(int gridSize, int gridWidth, int gridHeight, PixColor color1, PixColor color2)
		{
			// The image size is the cell count times the cell size, so gridSize 4 with gridWidth 3
			// gives 12 pixels across.
			int pixelWidth = gridWidth * gridSize;
			int pixelHeight = gridHeight * gridSize;
			PixColor[] colorData = new PixColor[pixelWidth * pixelHeight];

			for (int x = 0; x < gridWidth; x++)
			{
				for (int y = 0; y < gridHeight; y++)
				{
					// Cells alternate by the parity of x+y, so cell (0,0) uses color1 and its
					// right and lower neighbours use color2.
					var usesColor1 = (x + y) % 2 == 0;

					for (int pX = 0; pX < gridSize; pX++)
					{
						for (int pY = 0; pY < gridSize; pY++)
						{
							if (usesColor1)
							{
								SetTexturePixel(ref colorData, pixelWidth, x * gridSize + pX, y * gridSize + pY, color1);
							}
							else
							{
								SetTexturePixel(ref colorData, pixelWidth, x * gridSize + pX, y * gridSize + pY, color2);
							}
						}
					}
				}
			}

			return PixImage.FromColorData(colorData, pixelWidth, pixelHeight);
		}

		public static PixImage GetPixelatedImage(PixImage sourceImage, int decimationFactor)
		{
			PixColor[] colorData = sourceImage.GetData();

			// Integer division drops leftover edge pixels. A 10-wide source with factor 3 gives 3
			// columns, sampled from source x 0, 3 and 6; each output pixel copies one source
			// pixel, with no averaging.
			int width = sourceImage.Width / decimationFactor;
			int height = sourceImage.Height / decimationFactor;

			PixColor[] newColorData = new PixColor[width * height];

			for (var x = 0; x < width; x++)
			{
				for (var y = 0; y < height; y++)
				{
					SetTexturePixel(ref newColorData, width, x, y, GetTexturePixel(ref colorData, sourceImage.Width, x * decimationFactor, y * decimationFactor));
				}
			}

			return PixImage.FromColorData(newColorData, width, height);
		}

		public static void SetTexturePixel(ref PixColor[] data, int width, int x, int y, PixColor color)
		{
			// Row-major index: with width 5, pixel (2,1) lands at 2 + 1*5 = 7.
			data[x + y * width] = color;
		}

		public static PixColor GetTexturePixel(ref PixColor[] data, int width, int x, int y)
		{
			return data[x + y * width];
		}
	}
}
