/*
 * A named sequence of frame indices, with its rate and looping flag, read from XML attributes.
 */
using System.Xml.Serialization;

namespace PixelEngine
{
    public class PixAnimationSequence
    {
        [XmlAttribute]
        public string Name;
        [XmlAttribute]
        public int[] Frames;
        [XmlAttribute]
        public int FramesPerSecond;
        [XmlAttribute]
        public bool Loop;
    }
}
