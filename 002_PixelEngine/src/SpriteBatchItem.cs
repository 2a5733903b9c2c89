/*
 * Holds one queued quad's corner positions, UVs, colour and flip flags between SpriteBatch.Draw
 * and UpdateMesh.
 */
using Microsoft.Xna.Framework;
using UnityEngine;
using PixelEngine;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Color = UnityEngine.Color;
using SpriteEffects = Microsoft.Xna.Framework.Graphics.SpriteEffects;

internal class SpriteBatchItem : IInitializable {
    public Vector2[] UVs;
    public Vector3[] Vertices;
    public Color Color;
    public SpriteEffects SpriteEffects;
    /// <summary>
    /// Shared pool that Draw takes items from and UpdateMesh returns them to.
    /// </summary>
    public static ObjectPool<SpriteBatchItem> Pool = new ObjectPool<SpriteBatchItem>(100);

    public void Initialize() {
    }
}
