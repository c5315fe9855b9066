// Stand-in for the engine (UnityEngine), which is not rebuilt: meshes hold their data, and the
// renderer is plain: Graphics.DrawMesh records the calls of the current frame for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] m_vertices = new Vector3[0];
        private Vector2[] m_uv = new Vector2[0];
        private Vector3[] m_normals = new Vector3[0];
        private Color[] m_colors = new Color[0];
        private int[] m_triangles = new int[0];

        // As in the engine, the arrays are copied on the way in and out.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_vertices.Clone(); }
            set { m_vertices = (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_uv.Clone(); }
            set { m_uv = (Vector2[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_normals.Clone(); }
            set { m_normals = (Vector3[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])m_colors.Clone(); }
            set { m_colors = (Color[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_triangles.Clone(); }
            set { m_triangles = (int[])value.Clone(); }
        }

        public void Clear()
        {
            m_vertices = new Vector3[0];
            m_uv = new Vector2[0];
            m_normals = new Vector3[0];
            m_colors = new Color[0];
            m_triangles = new int[0];
        }

        // Bounds are not kept: nothing reads them.
        public void RecalculateBounds()
        {
        }

        /// <summary>
        /// Each vertex gets the normalized sum of the normals of the triangles that use it.
        /// </summary>
        public void RecalculateNormals()
        {
            Vector3[] normals = new Vector3[m_vertices.Length];
            for (int i = 0; i + 2 < m_triangles.Length; i += 3)
            {
                Vector3 a = m_vertices[m_triangles[i]];
                Vector3 face = Vector3.Cross(m_vertices[m_triangles[i + 1]] - a, m_vertices[m_triangles[i + 2]] - a);
                for (int j = 0; j < 3; j++)
                {
                    normals[m_triangles[i + j]] += face;
                }
            }
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = normals[i].normalized;
            }
            m_normals = normals;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Behaviour
    {
        // As in the engine, each renderer gets its own material on first use.
        private Material m_material;

        public Material material
        {
            get { return m_material ?? (m_material = new Material()); }
            set { m_material = value; }
        }
    }

    /// <summary>
    /// The animation clips are not rebuilt: playing one records its name.
    /// </summary>
    public class Animation : Behaviour
    {
        private string m_playing;

        public bool Play(string animation)
        {
            m_playing = animation;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return m_playing == name;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            m_colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            return m_colors.TryGetValue(name, out value) ? value : new Color(0, 0, 0, 0);
        }
    }

    /// <summary>
    /// An orthographic camera looking along z: its square viewport spans twice orthographicSize
    /// around its position.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;

        // The first camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Object camera in FindObjectsOfType(typeof(Camera)))
                {
                    if (((Camera)camera).gameObject.tag == "MainCamera")
                    {
                        return (Camera)camera;
                    }
                }
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / (2 * orthographicSize) + 0.5f, offset.y / (2 * orthographicSize) + 0.5f, offset.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 0.5f) * 2 * orthographicSize, (position.y - 0.5f) * 2 * orthographicSize, position.z);
        }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public void Clear()
        {
            m_colors.Clear();
        }

        public void AddColor(string name, Color value)
        {
            m_colors[name] = value;
        }
    }

    /// <summary>
    /// One recorded Graphics.DrawMesh call, with the colours its property block held then.
    /// </summary>
    public sealed class DrawCall
    {
        public Mesh mesh;
        public Vector3 position;
        public Quaternion rotation;
        public Material material;
        public Dictionary<string, Color> colors;
    }

    public static class Graphics
    {
        public static readonly List<DrawCall> Calls = new List<DrawCall>();

        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties)
        {
            Calls.Add(new DrawCall
            {
                mesh = mesh,
                position = position,
                rotation = rotation,
                material = material,
                colors = new Dictionary<string, Color>(properties.m_colors)
            });
        }
    }
}
