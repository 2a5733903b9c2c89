using System.Collections.Generic;
using System.Xml.Serialization;

namespace PixelEngine
{
    // The images of a game, each a rectangle of a texture file.
    public class ImageManifest
    {
        [XmlArrayItem("Image")]
        public List<ImageManifestEntry> Images = new List<ImageManifestEntry>();
    }
}
