/*
 * Holds a level as read from and written to XML: player start, fireball interval, timed enemies
 * and rows of tile numbers. Load deserializes the file under Levels and parses each row into the
 * private tiles grid, which CheckCollision and Draw both read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using PixelEngine;

namespace Dragon
{
    // A grid of tiles, each row a line of tile numbers (-1 for none); every tile is solid.
    public class Level
    {
        [XmlAttribute]
        public float PlayerX;
        [XmlAttribute]
        public float PlayerY;
        // Seconds between fireball launches, 0 for none.
        [XmlAttribute]
        public float FireballSeconds;
        [XmlArrayItem("Enemy")]
        public List<LevelEnemy> Enemies = new List<LevelEnemy>();
        [XmlArrayItem("Row")]
        public List<string> Rows = new List<string>();

        /// <summary>
        /// Rows may differ in length; IsSolid treats cells past a row's end as empty.
        /// </summary>
        private int[][] tiles;

        [XmlIgnore]
        public string Name { get; private set; }

        public static Level Load(string name)
        {
            Level level = PixGame.Instance.DeserializeXml("Levels/" + name + ".xml", typeof(Level)) as Level;
            level.Name = name;
            level.tiles = new int[level.Rows.Count][];
            for (int row = 0; row < level.Rows.Count; row++)
            {
                // Empty entries are dropped, so runs of spaces are allowed: "-1 0  3" gives -1, 0
                // and 3. A non-number makes int.Parse throw.
                level.tiles[row] = Array.ConvertAll(level.Rows[row].Split(' ', StringSplitOptions.RemoveEmptyEntries), int.Parse);
            }
            return level;
        }

        private bool IsSolid(int x, int y)
        {
            // This check comes first because integer division truncates toward zero: x -5 with
            // TileSize 16 would otherwise land in column 0.
            if (x < 0 || y < 0)
            {
                return false;
            }
            int row = y / DragonGame.TileSize;
            int column = x / DragonGame.TileSize;
            return row < tiles.Length && column < tiles[row].Length && tiles[row][column] >= 0;
        }

        // An opaque pixel of the mask, placed at the entity, lies on a tile.
        public bool CheckCollision(PixEntity entity, CollisionMask mask)
        {
            for (int y = 0; y < mask.Height; y++)
            {
                for (int x = 0; x < mask.Width; x++)
                {
                    // The cast truncates the entity's position, so a dragon at X 10.7 tests pixel
                    // columns from 10.
                    if (mask.IsOpaque(x, y) && IsSolid((int)entity.X + x, (int)entity.Y + y))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void Draw(float seconds)
        {
            TileSet tileSet = TileSet.GetTileSet("TileSet");
            // Tiles are numbered row by row across the tile-set image: with 8 columns, tile 19 is
            // 0-based column 3 of row 2.
            int tileColumns = PixGame.Instance.GetImage(tileSet.ImageName).Width / tileSet.TileWidth;
            for (int row = 0; row < tiles.Length; row++)
            {
                for (int column = 0; column < tiles[row].Length; column++)
                {
                    int tile = tiles[row][column];
                    if (tile >= 0)
                    {
                        tileSet.DrawTile(tile % tileColumns, tile / tileColumns, column * DragonGame.TileSize, row * DragonGame.TileSize, 0.5f, seconds);
                    }
                }
            }
        }

        public void SaveXml()
        {
            // Writes to the source Levels folder under Name, replacing any existing file.
            using (StreamWriter writer = new StreamWriter(Path.Combine(DragonGame.SourcePath, "Levels", Name + ".xml")))
            {
                new XmlSerializer(typeof(Level)).Serialize(writer, this);
            }
        }
    }
}
