/*
 * Tests that SpriteBatch gathers the images drawn in a frame into one mesh per batch, and that
 * batches are kept per texture and depth and stacked in the order they were drawn. A frame is
 * ResetAll, then the Draw calls, then UpdateAll, which writes each batch's mesh and sets its game
 * object's z and whether it is active. GetSpriteBatch gives back the same batch for the same image
 * and depth, so a test can fetch the batch again to read its mesh.
 */
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SpriteBatchTests
    {
        private static PixImage NewImage()
        {
            // A 4 by 2 image; only its size matters to the vertex checks.
            return PixImageGen.CreateRectangleImage(4, 2, PixColor.White, PixColor.Yellow);
        }

        // One frame: each batch draws the image at (0, 0)
        private static void Frame(PixImage image, params SpriteBatch[] batches)
        {
            SpriteBatch.ResetAll();
            foreach (SpriteBatch batch in batches)
            {
                batch.Draw(image, 0, 0, 0, PixColor.White, 1, SpriteEffects.None);
            }
            SpriteBatch.UpdateAll();
        }

        [Fact]
        public void ImagesDrawnInAFrameBecomeQuadsOfTheirBatchMesh()
        {
            TestGame.StartAtTitle();
            PixImage image = NewImage();
            SpriteBatch batch = SpriteBatch.GetSpriteBatch(image, 0.5f);
            SpriteBatch.ResetAll();
            batch.Draw(image, 10, 20, 0.5f, new PixColor(255, 0, 0, 128), 2, SpriteEffects.None);
            batch.Draw(image, 30, 40, 0.5f, PixColor.White, 1, SpriteEffects.FlipHorizontally);
            SpriteBatch.UpdateAll();
            Mesh mesh = SpriteBatch.GetSpriteBatch(image, 0.5f).gameObject.GetComponent<MeshFilter>().mesh;
            float z = batch.Depth;
            // The first draw, at (10, 20) scaled 2, covers 8 by 4: x 10 to 18, and with y measured
            // up from 480, 480 - 20 - 4 = 456 to 460. The second, unscaled at (30, 40), gives x 30
            // to 34 and y 438 to 440. Each quad lists its corners right-bottom, right-top,
            // left-bottom, left-top.
            Assert.Equal(new Vector3[] { new Vector3(18, 456, z), new Vector3(18, 460, z), new Vector3(10, 456, z), new Vector3(10, 460, z),
                new Vector3(34, 438, z), new Vector3(34, 440, z), new Vector3(30, 438, z), new Vector3(30, 440, z) }, mesh.vertices);
            // Flipping horizontally swaps the u values of the left and right corners.
            Assert.Equal(new Vector2[] { new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 0), new Vector2(0, 1),
                new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0), new Vector2(1, 1) }, mesh.uv);
            // Colour bytes become floats from 0 to 1, so alpha 128 becomes 128/255.
            Color red = new Color(1, 0, 0, 128 / 255f), white = new Color(1, 1, 1, 1);
            Assert.Equal(new[] { red, red, red, red, white, white, white, white }, mesh.colors);
            // Each quad has two triangles, 2-1-0 and 3-1-2, offset by 4 for the second quad.
            Assert.Equal(new[] { 2, 1, 0, 3, 1, 2, 6, 5, 4, 7, 5, 6 }, mesh.triangles);
        }

        [Fact]
        public void BatchesAreKeptPerTextureAndDepthAndStackedInDrawOrder()
        {
            TestGame.StartAtTitle();
            PixImage image = NewImage(), tiles = NewImage();
            tiles.OneBatchOnly = true;
            SpriteBatch near = SpriteBatch.GetSpriteBatch(image, 0.5f), far = SpriteBatch.GetSpriteBatch(image, 2);
            // Asking again with the same image and depth returns the same batch, and a
            // OneBatchOnly image shares one batch across depths.
            Assert.Same(near, SpriteBatch.GetSpriteBatch(image, 0.5f));
            Assert.Same(SpriteBatch.GetSpriteBatch(tiles, 0), SpriteBatch.GetSpriteBatch(tiles, 2));
            Assert.Equal((8, 9), (near.gameObject.layer, far.gameObject.layer));
            Frame(image, far, near);
            // far was drawn first and sits at z 2, near second at z 1, so a batch drawn later gets
            // a smaller z.
            Assert.Equal((2f, 1f), (far.transform.position.z, near.transform.position.z));
            Frame(image, near);
            // A batch with no draws in a frame is deactivated, while a batch that drew stays
            // active.
            Assert.Equal((false, true), (far.gameObject.activeSelf, near.gameObject.activeSelf));
        }
    }
}
