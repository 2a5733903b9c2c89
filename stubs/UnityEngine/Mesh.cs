// Stands in for Unity (the host), which can't be had here.
using System;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] vertexArray = Array.Empty<Vector3>();
        private Color[] colorArray = Array.Empty<Color>();
        private Vector2[] uvArray = Array.Empty<Vector2>();
        private int[] triangleArray = Array.Empty<int>();

        // Setters keep a copy, as Unity does
        public Vector3[] vertices
        {
            get { return vertexArray; }
            set { vertexArray = (Vector3[])value?.Clone(); }
        }

        public Color[] colors
        {
            get { return colorArray; }
            set { colorArray = (Color[])value?.Clone(); }
        }

        public Vector2[] uv
        {
            get { return uvArray; }
            set { uvArray = (Vector2[])value?.Clone(); }
        }

        public int[] triangles
        {
            get { return triangleArray; }
            set { triangleArray = (int[])value?.Clone(); }
        }

        public void Clear()
        {
            vertexArray = Array.Empty<Vector3>();
            colorArray = Array.Empty<Color>();
            uvArray = Array.Empty<Vector2>();
            triangleArray = Array.Empty<int>();
        }

        public void RecalculateBounds()
        {
        }
    }
}
