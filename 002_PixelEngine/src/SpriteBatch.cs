/*
 * Collects textured, coloured quads for one texture and depth level, then writes them into a
 * single Unity mesh. GetSpriteBatch hands out one batch per texture and depth key, creating its
 * GameObject on first use. Each Draw overload turns a PixImage region into four UVs and four
 * screen-space vertices, with y flipped against ScreenHeight. It queues these as a pooled
 * SpriteBatchItem and marks the batch active. UpdateAll then rebuilds each active batch's mesh,
 * returns its items to the pool and stacks the batches along z, while ResetAll hides them and
 * empties the active list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Color = UnityEngine.Color;
using SpriteEffects = Microsoft.Xna.Framework.Graphics.SpriteEffects;

public class SpriteBatch : MonoBehaviour {        
    private Texture2D texture;
    private MeshRenderer meshRenderer;
    private MeshFilter meshFilter;
    private Mesh mesh;
    public static bool DepthEnabled = true;
    /// <summary>
    /// Batches that received a Draw since the last ResetAll; UpdateAll walks this list in the order
    /// they were added.
    /// </summary>
    private static List<SpriteBatch> activeBatches = new List<SpriteBatch>();
    /// <summary>
    /// Cache keyed first by texture, then by depth key, so repeated GetSpriteBatch calls for the
    /// same pair return the same batch.
    /// </summary>
    private static Dictionary<Texture2D, Dictionary<float, SpriteBatch>> spriteBatches = new Dictionary<Texture2D, Dictionary<float, SpriteBatch>>();
    /// <summary>
    /// Quads queued since the last UpdateMesh; each holds four vertices, four UVs and one colour.
    /// </summary>
    private List<SpriteBatchItem> items = new List<SpriteBatchItem>();
    public float Depth;
    /// <summary>
    /// Sine and cosine of the current rotation, set by the rotating Draw before RotatePoint reads
    /// them.
    /// </summary>
    private float s, c;
    private Vector3[] vertices;
    private Color[] colors;
    private Vector2[] uvs;
    private int[] triangles;
    private bool inUse = false;
    /// <summary>
    /// Set by FillTriangles; tells UpdateMesh to clear the mesh and assign the triangle indices
    /// again after the buffers were rebuilt.
    /// </summary>
    private bool neeedTriangleReset = false;
    /// <summary>
    /// Number of vertex slots written by the last UpdateMesh, used to blank the leftover slots when
    /// fewer quads are drawn.
    /// </summary>
    private int previousVertexCount = 4;

    public bool InUse {
        get { return inUse;  }
        set { inUse = value; }
    }

    public Texture2D Texture {
        get { return texture;  }
        // Requires Initalize to have run first, since it writes to the renderer's material.
        set { texture = value; meshRenderer.material.mainTexture = texture; }
    }

    /// <summary>
    /// Starts with buffers for a single quad: four vertices and six triangle indices.
    /// </summary>
    public SpriteBatch() {
        vertices = new Vector3[4];
        uvs = new Vector2[4];
        colors = new Color[4];
        triangles = new int[6];
        FillTriangles();
        previousVertexCount = 4;
    }

    /// <summary>
    /// Returns the cached batch for this image's texture and depth, or creates and caches one.
    /// </summary>
    public static SpriteBatch GetSpriteBatch(PixImage image, float depth) {
        // Images flagged OneBatchOnly use the key 0 whatever depth is requested, so all their
        // sprites land in one batch.
        if (image.OneBatchOnly) depth = 0;

        Dictionary<float, SpriteBatch> depthBatches;

        if (!spriteBatches.TryGetValue(image.Texture, out depthBatches)) {
            depthBatches = new Dictionary<float, SpriteBatch>();
            spriteBatches[image.Texture] = depthBatches;
        }

        if (depthBatches.ContainsKey(depth)) return depthBatches[depth];

        SpriteBatch spriteBatch = SpriteBatch.CreateSpriteBatch(image.Texture);
        depthBatches[depth] = spriteBatch;
        // Maps the depth key linearly into the camera's clip range, scaled by .99 to stay short of
        // the far plane; e.g. near 0.3, far 1000 and depth 0.5 give 0.3 + 999.7 * 0.5 * .99 ≈
        // 495.15. This becomes the z of every vertex the batch emits while DepthEnabled is true.
        spriteBatch.Depth = Camera.main.nearClipPlane + (Camera.main.farClipPlane - Camera.main.nearClipPlane) * depth * .99f;
        // Depth keys above 1 go to layer 9, all others to layer 8.
        if (depth > 1) {
            spriteBatch.gameObject.layer = 9;
        }
        else {
            spriteBatch.gameObject.layer = 8; 
        }
        return spriteBatch;
    }

    protected static SpriteBatch CreateSpriteBatch(Texture2D texture) {
        GameObject gameObject = new GameObject();
        gameObject.AddComponent<SpriteBatch>();
        SpriteBatch spriteBatch = gameObject.GetComponent<SpriteBatch>();
        // Initalize must run before the Texture setter, which needs the MeshRenderer that
        // Initalize adds.
        spriteBatch.Initalize();
        spriteBatch.Texture = texture;
        return spriteBatch;
    }

    public void Initalize() {
        meshRenderer = gameObject.AddComponent<MeshRenderer>();
        meshFilter = gameObject.AddComponent<MeshFilter>();
        mesh = meshFilter.mesh;
        // The material is loaded from Resources by name, and the GameObject stays inactive until
        // the first Draw calls Activate.
        meshRenderer.material = Resources.Load("TextureMaterial") as Material;
        gameObject.SetActive(false);
    }

    public void Begin(bool sortByDepth) {
    }

    /// <summary>
    /// Registers the batch in activeBatches and shows it once; later calls do nothing until inUse
    /// is cleared.
    /// </summary>
    private void Activate() {
        if (!inUse) {
            activeBatches.Add(this);
            gameObject.SetActive(true);
            inUse = true;
        }
    }

    public void Draw(PixImage image, float x, float y, float depth, PixColor color, float scale, SpriteEffects spriteEffects) {
        // Uses the whole image as the source region.
        Rectangle rectangle = new Rectangle(0, 0, image.Width, image.Height);
        Draw(image, x, y, ref rectangle, depth, color, scale, spriteEffects);
    }

    public void Draw(PixImage image, float x, float y, ref Rectangle srcRectangle, float depth, PixColor color, float scale, SpriteEffects spriteEffects) {
        // When depth is disabled the batch's own Depth is set to zero, so the vertices below get z
        // 0.
        if (!DepthEnabled) {
            Depth = 0;
        }
        Activate();
        SpriteBatchItem spriteBatchItem = SpriteBatchItem.Pool.ObtainObject();
        // UV order is right-bottom, right-top, left-bottom, left-top; v is flipped because texture
        // coordinates start at the bottom. For ActualWidth and ActualHeight 64, XOffset 16,
        // YOffset 0 and a source of (0,0,16,16), u runs from 0.25 to 0.5 and v from 0.75 to 1.
        spriteBatchItem.UVs = new Vector2[] {
                new Vector2((float)(image.XOffset + srcRectangle.Right)  / image.ActualWidth ,
                            (float)(image.ActualHeight - (image.YOffset + srcRectangle.Bottom)) / image.ActualHeight),
                new Vector2((float)(image.XOffset + srcRectangle.Right)  / image.ActualWidth ,
                            (float)(image.ActualHeight - (image.YOffset + srcRectangle.Top))    / image.ActualHeight),
                new Vector2((float)(image.XOffset + srcRectangle.Left)   / image.ActualWidth ,
                            (float)(image.ActualHeight - (image.YOffset + srcRectangle.Bottom)) / image.ActualHeight),
                new Vector2((float)(image.XOffset + srcRectangle.Left)   / image.ActualWidth ,
                            (float)(image.ActualHeight - (image.YOffset + srcRectangle.Top))    / image.ActualHeight)
            };
        // Vertices follow the same corner order as the UVs, with y measured up from the screen
        // bottom; a sprite at y 0 with height 16 and scale 1 spans ScreenHeight - 16 to
        // ScreenHeight.
        spriteBatchItem.Vertices = new Vector3[] { new Vector3(x + srcRectangle.Width * scale, PixGame.Instance.ScreenHeight - y - srcRectangle.Height * scale, Depth),
                new Vector3(x + srcRectangle.Width * scale, PixGame.Instance.ScreenHeight - y, Depth),
                new Vector3(x, PixGame.Instance.ScreenHeight - y - srcRectangle.Height * scale, Depth),
                new Vector3(x, PixGame.Instance.ScreenHeight - y, Depth) };
        // Converts 0–255 channels to Unity's 0–1 range, e.g. 128 becomes about 0.502.
        spriteBatchItem.Color = new Color(color.R / 255.0f, color.G / 255.0f, color.B / 255.0f, color.A / 255.0f);
        spriteBatchItem.SpriteEffects = spriteEffects;
        items.Add(spriteBatchItem);
    }

    /// <summary>
    /// Places the source region into destRectangle, whose width and height are multiplied by scale.
    /// </summary>
    public void Draw(PixImage image, ref Rectangle destRectangle, ref Rectangle srcRectangle, float depth, PixColor color, float scale, SpriteEffects spriteEffects) {
        if (!DepthEnabled) {
            Depth = 0;
        }
        Activate();
        SpriteBatchItem spriteBatchItem = SpriteBatchItem.Pool.ObtainObject();
        spriteBatchItem.UVs = new Vector2[] {
                new Vector2((float)(image.XOffset + srcRectangle.Right)  / image.ActualWidth ,
                            (float)(image.ActualHeight - (image.YOffset + srcRectangle.Bottom)) / image.ActualHeight),
                new Vector2((float)(image.XOffset + srcRectangle.Right)  / image.ActualWidth ,
                            (float)(image.ActualHeight - (image.YOffset + srcRectangle.Top))    / image.ActualHeight),
                new Vector2((float)(image.XOffset + srcRectangle.Left)   / image.ActualWidth ,
                            (float)(image.ActualHeight - (image.YOffset + srcRectangle.Bottom)) / image.ActualHeight),
                new Vector2((float)(image.XOffset + srcRectangle.Left)   / image.ActualWidth ,
                            (float)(image.ActualHeight - (image.YOffset + srcRectangle.Top))    / image.ActualHeight)
            };

        spriteBatchItem.Vertices = new Vector3[] { new Vector3(destRectangle.X + destRectangle.Width * scale, PixGame.Instance.ScreenHeight - destRectangle.Y - destRectangle.Height * scale, Depth),
                new Vector3(destRectangle.X + destRectangle.Width * scale, PixGame.Instance.ScreenHeight - destRectangle.Y, Depth),
                new Vector3(destRectangle.X, PixGame.Instance.ScreenHeight - destRectangle.Y - destRectangle.Height * scale, Depth),
                new Vector3(destRectangle.X, PixGame.Instance.ScreenHeight - destRectangle.Y, Depth) };
        spriteBatchItem.Color = new Color(color.R / 255.0f, color.G / 255.0f, color.B / 255.0f, color.A / 255.0f);
        spriteBatchItem.SpriteEffects = spriteEffects;
        items.Add(spriteBatchItem);
    }

    public void Draw(PixImage image, float x, float y, float depth, PixColor color, float rotation, Microsoft.Xna.Framework.Vector2 origin, SpriteEffects spriteEffects) {
        Rectangle rectangle = new Rectangle(0, 0, image.Width, image.Height);
        Draw(image, x, y, ref rectangle, depth, color, rotation, origin, spriteEffects);
    }

    public void Draw(PixImage image, float x, float y, ref Rectangle srcRectangle, float depth, PixColor color, float rotation, Microsoft.Xna.Framework.Vector2 origin, SpriteEffects spriteEffects) {
        if (!DepthEnabled) {
            Depth = 0;
        }
        Activate();
        SpriteBatchItem spriteBatchItem = SpriteBatchItem.Pool.ObtainObject();
        spriteBatchItem.UVs = new Vector2[] {
                new Vector2((float)(image.XOffset + srcRectangle.Right)  / image.ActualWidth ,
                            (float)(image.ActualHeight - (image.YOffset + srcRectangle.Bottom)) / image.ActualHeight),
                new Vector2((float)(image.XOffset + srcRectangle.Right)  / image.ActualWidth ,
                            (float)(image.ActualHeight - (image.YOffset + srcRectangle.Top))    / image.ActualHeight),
                new Vector2((float)(image.XOffset + srcRectangle.Left)   / image.ActualWidth ,
                            (float)(image.ActualHeight - (image.YOffset + srcRectangle.Bottom)) / image.ActualHeight),
                new Vector2((float)(image.XOffset + srcRectangle.Left)   / image.ActualWidth ,
                            (float)(image.ActualHeight - (image.YOffset + srcRectangle.Top))    / image.ActualHeight)
            };
        // Stored in fields so RotatePoint can reuse them for all four corners.
        s = Mathf.Sin(rotation);
        c = Mathf.Cos(rotation);
        // Local corners use x from 0 to Width and y from 0 to -Height, since height runs downward
        // on screen. RotatePoint turns each corner about origin and moves it so that origin lands
        // at (x, ScreenHeight - y).
        spriteBatchItem.Vertices = new Vector3[] { RotatePoint(x, srcRectangle.Width, PixGame.Instance.ScreenHeight - y, -srcRectangle.Height, Depth, origin),
                RotatePoint(x, srcRectangle.Width, PixGame.Instance.ScreenHeight - y, 0, Depth, origin),
                RotatePoint(x, 0, PixGame.Instance.ScreenHeight - y, -srcRectangle.Height, Depth, origin),
                RotatePoint(x, 0, PixGame.Instance.ScreenHeight - y, 0, Depth, origin) };
        spriteBatchItem.Color = new Color(color.R / 255.0f, color.G / 255.0f, color.B / 255.0f, color.A / 255.0f);
        spriteBatchItem.SpriteEffects = spriteEffects;
        items.Add(spriteBatchItem);
    }

    /// <summary>
    /// Shifts a local corner so origin sits at zero, rotates it by the stored s and c, then adds
    /// the screen offsets. With rotation 0 (s 0, c 1) the local corner (origin.X, -origin.Y) maps
    /// exactly to (xOffset, yOffset).
    /// </summary>
    private Vector3 RotatePoint(float xOffset, float x, float yOffset, float y, float depth, Microsoft.Xna.Framework.Vector2 origin) {
        x -= origin.X;
        y += origin.Y;
        float xr = x * c - y * s;
        float yr = x * s + y * c;
        return new Vector3(xr + xOffset, yr + yOffset, depth);
    }

    /// <summary>
    /// Writes two triangles per quad, (2,1,0) and (3,1,2), adding 4 for each later quad, so there
    /// is one six-index group for every four vertex slots.
    /// </summary>
    private void FillTriangles() {
        int triCount = vertices.Length;
        int t = 0;
        for (int i = 0; i < triCount; i += 4) {
            triangles[t++] = i + 2;
            triangles[t++] = i + 1;
            triangles[t++] = i + 0;
            triangles[t++] = i + 3;
            triangles[t++] = i + 1;
            triangles[t++] = i + 2;
        }
        neeedTriangleReset = true;
    }

    public void UpdateMesh() {
        int newVerticesSize = items.Count * 4;
        // Reallocates when the quads no longer fit, or when a buffer of more than 32 vertices is
        // over twice what is needed. E.g. 80 slots with 9 items (36 vertices) shrink to 36, while
        // 20 slots with 3 items keep their size.
        if (newVerticesSize > vertices.Length || (vertices.Length > 32 && newVerticesSize * 2 < vertices.Length)) {
            vertices = new Vector3[newVerticesSize];
            colors = new Color[newVerticesSize];
            uvs = new Vector2[newVerticesSize];
            triangles = new int[items.Count * 6];
            FillTriangles();
            previousVertexCount = newVerticesSize;
        }
        else if (newVerticesSize < previousVertexCount) {
            // Leftover slots from the previous frame collapse to one point at Depth, so their
            // triangles cover no area.
            for (int i = newVerticesSize; i < previousVertexCount; i++) {
                vertices[i].x = 0;
                vertices[i].y = 0;
                vertices[i].z = Depth;
            }
        }
        previousVertexCount = newVerticesSize;
        int index = 0;
        Vector2 temp;
        foreach (SpriteBatchItem item in items) {
            // A horizontal flip swaps the left and right UV columns (0 with 2, 1 with 3) on the
            // item itself, before they are copied.
            if ((item.SpriteEffects & SpriteEffects.FlipHorizontally) == SpriteEffects.FlipHorizontally) {
                temp = item.UVs[2];
                item.UVs[2] = item.UVs[0];
                item.UVs[0] = temp;

                temp = item.UVs[3];
                item.UVs[3] = item.UVs[1];
                item.UVs[1] = temp;
            }
            for (int i = 0; i < 4; i++) {
                vertices[index + i] = item.Vertices[i];
            }
            for (int i = 0; i < 4; i++) {
                uvs[index + i] = item.UVs[i];
            }
            
            colors[index++] = item.Color;
            colors[index++] = item.Color;
            colors[index++] = item.Color;
            colors[index++] = item.Color;
            
        }
        // Clearing first lets the new vertex arrays and triangle indices be assigned without
        // clashing with the mesh's previous sizes.
        if (neeedTriangleReset) {
            mesh.Clear();
        }
        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.uv = uvs;
        if (neeedTriangleReset) {
            mesh.triangles = triangles;
        }
        // Bounds follow the new vertex positions, so Unity does not cull the mesh using stale
        // extents.
        mesh.RecalculateBounds();
        // Items go back to the pool and the queue empties, ready for the next frame's Draw calls.
        foreach (SpriteBatchItem spriteBatchItem in items) {
            SpriteBatchItem.Pool.ReleaseObject(spriteBatchItem);
        }
        items.Clear();
        inUse = false;
    }

    /// <summary>
    /// Hides every batch drawn to and empties the active list, so the next Draw registers each
    /// batch again.
    /// </summary>
    public static void ResetAll() {
        foreach (SpriteBatch spriteBatch in activeBatches) {
            spriteBatch.gameObject.SetActive(false);
        }
        activeBatches.Clear();
    }

    public static void UpdateAll() {
        // Earlier-activated batches get a larger z: with three active batches they are placed at
        // 3, 2 and 1.
        float z = activeBatches.Count;
        foreach (SpriteBatch spriteBatch in activeBatches) {
            spriteBatch.UpdateMesh();
            spriteBatch.transform.position = new Vector3(0, 0, z);
            z--;
        }
    }
}
