using System.Xml.Serialization;

namespace Dragon
{
    // An enemy of a level: its class, where it starts in tiles, and the seconds before it comes.
    public class LevelEnemy
    {
        [XmlAttribute]
        public string Type;
        [XmlAttribute]
        public float X;
        [XmlAttribute]
        public float Y;
        [XmlAttribute]
        public float Delay;
    }
}
