/*
 * One manifest entry, read from XML attributes; PixGame.LoadImageManifest turns it into a
 * PixImage, taking Width and Height only when Width is above zero.
 */
using System.Xml.Serialization;

namespace PixelEngine
{
    // No width or height means the whole texture.
    public class ImageManifestEntry
    {
        [XmlAttribute]
        public string Name;
        [XmlAttribute]
        public string Texture;
        [XmlAttribute]
        public int X;
        [XmlAttribute]
        public int Y;
        [XmlAttribute]
        public int Width;
        [XmlAttribute]
        public int Height;
        [XmlAttribute]
        public bool OneBatchOnly;
    }
}
