// Stands in for Unity (the host), which can't be had here.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    public static class Resources
    {
        // Unity hands back the same object for the same resource
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        private static readonly string[] extensions = { ".png", ".xml", ".txt", ".wav", ".mat" };

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object cached))
            {
                return cached;
            }
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string extension in extensions)
            {
                string file = Path.Combine(root, path + extension);
                if (!File.Exists(file))
                {
                    continue;
                }
                Object loaded = Read(file, extension);
                loaded.name = Path.GetFileNameWithoutExtension(file);
                cache[path] = loaded;
                return loaded;
            }
            return null;
        }

        private static Object Read(string file, string extension)
        {
            switch (extension)
            {
                case ".png":
                    return ReadTexture(file);
                // A .wav gives an empty clip and a .mat a blank Material without reading the file,
                // whereas Unity loads their data.
                case ".wav":
                    return new AudioClip();
                case ".mat":
                    return new Material();
                default:
                    return new TextAsset(File.ReadAllText(file));
            }
        }

        private static Texture2D ReadTexture(string file)
        {
            ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
            Color32[] pixels = new Color32[image.Width * image.Height];
            for (int y = 0; y < image.Height; y++)
            {
                // stb gives rows top-down; store them bottom-up
                int source = (image.Height - 1 - y) * image.Width * 4;
                for (int x = 0; x < image.Width; x++)
                {
                    int i = source + x * 4;
                    pixels[x + y * image.Width] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            }
            Texture2D texture = new Texture2D(image.Width, image.Height);
            texture.SetPixels32(pixels);
            return texture;
        }
    }
}
