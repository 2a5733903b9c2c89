namespace PixelEngine
{
    public class PixRandom
    {
        private System.Random random = new System.Random();

        public void SetSeed(uint seed)
        {
            random = new System.Random((int)seed);
        }

        // An integer from 0 up to but not including n.
        public int Next(int n)
        {
            return random.Next(n);
        }

        // A float from 0 up to but not including 1.
        public float Next()
        {
            return (float)random.NextDouble();
        }
    }
}
