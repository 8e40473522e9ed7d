// Stand-in for the Unity engine (UnityEngine.dll): Resources and the assets it loads (Texture, Texture2D,
// AudioClip), with Material and Shader. Not Unity's code; only the members Card Slugger calls.
// Files are read from Engine.ResourcesFolder: <path>.png is a Texture2D (its size from the PNG header),
// <path>.wav an AudioClip (its length from the WAV header), and a component type (a prefab in Unity,
// e.g. an NGUI atlas or font) is built from <path>.txt, whose text the component reads itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path) || type == null) return null;
            string key = type.FullName + ":" + path;
            Object found;
            if (loaded.TryGetValue(key, out found) && found) return found;
            found = Read(Path.Combine(Engine.ResourcesFolder, path), type);
            if (found == null) return null;
            loaded[key] = found;
            return found;
        }

        static Object Read(string file, Type type)
        {
            string name = Path.GetFileName(file);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (!File.Exists(file + ".txt")) return null;
                Component c = new GameObject(name, true).AddComponent(type);
                Engine.ITextResource reader = c as Engine.ITextResource;
                if (reader != null) reader.LoadText(File.ReadAllText(file + ".txt"));
                return c;
            }
            Object asset = null;
            if (type.IsAssignableFrom(typeof(Texture2D)) && File.Exists(file + ".png"))
                asset = Texture2D.FromPng(File.ReadAllBytes(file + ".png"));
            else if (type.IsAssignableFrom(typeof(AudioClip)) && File.Exists(file + ".wav"))
                asset = AudioClip.FromWav(File.ReadAllBytes(file + ".wav"));
            if (asset != null) asset.name = name;
            return asset;
        }

        // Everything loaded and still alive, and every object of the scene, active or not.
        public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.Collect(type, true, true); }

        public static void UnloadUnusedAssets()
        {
            foreach (string key in loaded.Where(p => !p.Value).Select(p => p.Key).ToList()) loaded.Remove(key);
        }

        internal static IEnumerable<GameObject> AssetObjects()
        {
            return loaded.Values.OfType<Component>().Where(c => c).Select(c => c.gameObject);
        }
        internal static IEnumerable<Object> LoadedObjects() { return loaded.Values.Where(o => o && !(o is Component)); }
        internal static void Clear()
        {
            foreach (Object o in loaded.Values) Object.Destroy(o is Component ? ((Component)o).gameObject : o);
            loaded.Clear();
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public float mipMapBias;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Width and height are the first fields of the IHDR chunk that follows the 8-byte signature.
        internal static Texture2D FromPng(byte[] bytes)
        {
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (bytes == null || bytes.Length < 24 || !bytes.Take(8).SequenceEqual(sig)) return null;
            if (System.Text.Encoding.ASCII.GetString(bytes, 12, 4) != "IHDR") return null;
            return new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20));
        }

        static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        // A RIFF/WAVE file: the length is the size of the data chunk over the byte rate of the fmt chunk.
        internal static AudioClip FromWav(byte[] b)
        {
            if (b.Length < 12 || System.Text.Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || System.Text.Encoding.ASCII.GetString(b, 8, 4) != "WAVE")
                return null;
            int byteRate = 0, dataSize = 0;
            for (int i = 12; i + 8 <= b.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
                int size = BitConverter.ToInt32(b, i + 4);
                if (size < 0) break;
                if (id == "fmt " && i + 20 <= b.Length) byteRate = BitConverter.ToInt32(b, i + 16);
                if (id == "data") dataSize = size;
                i += 8 + size + (size & 1);
            }
            return new AudioClip { length = byteRate > 0 ? (float)dataSize / byteRate : 0f };
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (KeyValuePair<string, Vector2> p in source.offsets) offsets[p.Key] = p.Value;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
        }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
    }
}
