using System.Collections.Generic;
using System.Xml.Serialization;

namespace PixelEngine
{
    // An animation file: the image, its frame size and the named sequences of frames.
    [XmlRoot("Animation")]
    public class PixAnimationData
    {
        [XmlAttribute]
        public string ImageName;
        [XmlAttribute]
        public int FrameWidth;
        [XmlAttribute]
        public int FrameHeight;
        [XmlArrayItem("Sequence")]
        public List<PixAnimationSequence> Sequences = new List<PixAnimationSequence>();
    }
}
