// Stand-in for Unity's rendering placeholders (renderers, materials, meshes, text meshes, gizmos, screen and device info): nothing is drawn, the state is kept.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;

        /// <summary>
        /// The shader is dropped, while a Unity material keeps it.
        /// </summary>
        public Material(Shader aShader)
        {
        }

        public Material(Material aSource)
        {
            name = aSource.name;
            color = aSource.color;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material _sharedMaterial;
        [field: SerializeField] public bool enabled { get; set; } = true;
        // Runtime only: a copy clones its material again on its first get, as in Unity.
        private bool _ownMaterial;

        public Material sharedMaterial
        {
            get { return _sharedMaterial; }
            set { _sharedMaterial = value; }
        }

        public Material material
        {
            get
            {
                if (!_ownMaterial && _sharedMaterial != null)
                {
                    // The copy keeps the same name, while Unity appends " (Instance)" to it.
                    _sharedMaterial = new Material(_sharedMaterial);
                    _ownMaterial = true;
                }
                return _sharedMaterial;
            }
            set
            {
                _sharedMaterial = value;
                _ownMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh _mesh;

        public Mesh mesh
        {
            get
            {
                if (_mesh == null)
                {
                    _mesh = new Mesh();
                }
                return _mesh;
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
        public Material material;
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;

        // Unity adds the MeshRenderer a TextMesh draws with.
        private void Awake()
        {
            if (GetComponent<Renderer>() == null)
            {
                gameObject.AddComponent<MeshRenderer>();
            }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        /// <summary>
        /// Draws nothing, while Unity draws the box outline in the Scene view.
        /// </summary>
        public static void DrawWireCube(Vector3 aCenter, Vector3 aSize)
        {
        }
    }

    public static class QualitySettings
    {
        private static int _level;

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int aLevel)
        {
            _level = aLevel;
        }
    }

    /// <summary>A portrait phone screen.</summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }
}
