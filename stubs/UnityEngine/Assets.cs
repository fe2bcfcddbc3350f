// Stand-in for the engine's assets and Resources folder: prefabs (JSON, see Prefab), PNG textures
// and sprites, materials, WAV clips and text/bytes assets, read from Resources/ beside the program;
// and Instantiate's deep copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text => Encoding.UTF8.GetString(bytes);
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Reads the size from a PNG's header; the pixels are not kept.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unity's LoadImage decodes PNG and JPG pixels. Here a JPG, or any data without PNG's
            // signature letters, gives false. Only the big-endian width and height in the IHDR
            // header, bytes 16 to 23, are read.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }

        /// <summary>
        /// Empty here, as is Apply: Unity copies pixels from the active render texture into this
        /// texture, and Apply uploads them.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        /// <summary>A real PNG of the texture's size (RGB, black: nothing is rendered).</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++) { z.WriteByte(0); z.Write(new byte[width * 3]); }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BE(ihdr, 0, width); BE(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BE(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BE(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (var b in Concat(Encoding.ASCII.GetBytes(type), data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BE(tail, 0, (int)~crc);
            s.Write(tail);
        }

        static IEnumerable<byte> Concat(byte[] a, byte[] b) { foreach (var x in a) yield return x; foreach (var x in b) yield return x; }

        /// <summary>The engine's small error texture, for an image that could not be loaded.</summary>
        internal static Texture2D Error() => new Texture2D(8, 8) { name = "error" };
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot is ignored and the texture is not kept, while a Unity sprite keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, name = texture.name };
    }

    public class Material : Object
    {
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_Extensions = { ".prefab", ".png", ".mat", ".wav", ".bytes", ".txt" };

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, null);

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            var dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                var files = Directory.GetFiles(dir);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (var f in files)
                    if (Load(path + "/" + Path.GetFileNameWithoutExtension(f), typeof(T)) is T t) list.Add(t);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Frees nothing and is done at once. Every loaded asset stays in the cache for the life of
        /// the program, whereas Unity unloads assets nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        static Object Load(string path, Type type)
        {
            foreach (var ext in s_Extensions)
            {
                var file = Path.Combine(Root, path + ext);
                if (!File.Exists(file)) continue;
                var key = file + "|" + (type == typeof(Sprite) ? "sprite" : "");
                if (!s_Cache.TryGetValue(key, out var asset))
                    s_Cache[key] = asset = Read(file, ext, type, Path.GetFileName(path));
                if (type == null || type.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }

        static Object Read(string file, string ext, Type type, string name)
        {
            var bytes = File.ReadAllBytes(file);
            switch (ext)
            {
                case ".prefab":
                    return Prefab.Read(JsonDocument.Parse(bytes).RootElement, null);
                case ".png":
                    var tex = new Texture2D(0, 0) { name = name };
                    tex.LoadImage(bytes);
                    return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
                case ".mat":
                    var c = JsonDocument.Parse(bytes).RootElement.GetProperty("color");
                    return new Material { name = name, color = new Color(c[0].GetSingle(), c[1].GetSingle(), c[2].GetSingle(), c[3].GetSingle()) };
                case ".wav":
                    int byteRate = BitConverter.ToInt32(bytes, 28), dataSize = BitConverter.ToInt32(bytes, 40);
                    return new AudioClip { name = name, length = byteRate == 0 ? 0 : dataSize / (float)byteRate };
                default:
                    return new TextAsset { name = name, bytes = bytes };
            }
        }
    }

    /// <summary>
    /// Prefab files are JSON, one object per GameObject:
    /// {"name":"btnBack","active":true,"tag":"Box","position":[x,y,z],"rotation":[x,y,z],"scale":[x,y,z],
    ///  "components":[{"type":"Button"},{"type":"Text","text":"0"}],"children":[...]}
    /// A component is found by class name; its other keys set public fields or properties.
    /// Instantiate copies a hierarchy: new components with their public and [SerializeField] fields,
    /// references into the copy pointed at the copy, UnityEvents new.
    /// </summary>
    static class Prefab
    {
        static Dictionary<string, Type> s_Types;

        static Type FindType(string name, bool retry = true)
        {
            if (s_Types == null)
            {
                s_Types = new Dictionary<string, Type>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (var t in types)
                        if (t != null && typeof(Component).IsAssignableFrom(t) && !s_Types.ContainsKey(t.Name)) s_Types[t.Name] = t;
                }
            }
            if (s_Types.TryGetValue(name, out var type)) return type;
            s_Types = null;
            return retry ? FindType(name, false) : throw new ArgumentException("Unknown component type " + name);
        }

        internal static GameObject Read(JsonElement e, Transform parent)
        {
            var go = new GameObject(e.GetProperty("name").GetString(), true);
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            if (e.TryGetProperty("active", out var a)) go.m_ActiveSelf = a.GetBoolean();
            if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("components", out var comps))
                foreach (var ce in comps.EnumerateArray())
                {
                    var type = FindType(ce.GetProperty("type").GetString());
                    Component c;
                    if (type == typeof(RectTransform)) { go.UseRectTransform(); c = go.transform; }
                    else go.Attach(c = (Component)Activator.CreateInstance(type, true));
                    foreach (var p in ce.EnumerateObject())
                        if (p.Name != "type") SetMember(c, p.Name, p.Value);
                }
            var tr = go.transform;
            if (e.TryGetProperty("position", out var pos)) tr.localPosition = (Vector3)Convert(pos, typeof(Vector3));
            if (e.TryGetProperty("rotation", out var rot)) tr.localRotation = Quaternion.Euler((Vector3)Convert(rot, typeof(Vector3)));
            if (e.TryGetProperty("scale", out var scale)) tr.localScale = (Vector3)Convert(scale, typeof(Vector3));
            if (e.TryGetProperty("children", out var children))
                foreach (var ch in children.EnumerateArray()) Read(ch, tr);
            return go;
        }

        static void SetMember(object target, string name, JsonElement value)
        {
            var t = target.GetType();
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public);
            if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return; }
            var p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public) ?? throw new ArgumentException(t.Name + " has no member " + name);
            p.SetValue(target, Convert(value, p.PropertyType));
        }

        static object Convert(JsonElement v, Type type)
        {
            float F(int i) => v[i].GetSingle();
            if (type == typeof(Vector3)) return new Vector3(F(0), F(1), v.GetArrayLength() > 2 ? F(2) : 0);
            if (type == typeof(Vector2)) return new Vector2(F(0), F(1));
            if (type == typeof(Color)) return new Color(F(0), F(1), F(2), v.GetArrayLength() > 3 ? F(3) : 1);
            if (type == typeof(Texture) || type == typeof(Texture2D)) return Resources.Load<Texture>(v.GetString());
            if (type == typeof(Sprite)) return Resources.Load<Sprite>(v.GetString());
            if (type == typeof(AudioClip)) return Resources.Load<AudioClip>(v.GetString());
            return JsonSerializer.Deserialize(v.GetRawText(), type);
        }

        /// <summary>Deep-copies a hierarchy, names the copy Name(Clone), then wakes it under its parent.</summary>
        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, null, map);
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) CopyFields(pair.Key, c, map);
            copy.name = original.name + "(Clone)";
            bool loading = Engine.s_Loading;
            Engine.s_Loading = true;
            copy.m_IsAsset = false;
            foreach (var g in copy.SelfAndDescendants()) { g.m_IsAsset = false; foreach (var c in g.m_Components) Engine.Register(c); }
            Engine.AddRoot(copy);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Engine.s_Loading = loading;
            Engine.RefreshTree(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true) { m_ActiveSelf = src.m_ActiveSelf, tag = src.tag };
            if (src.transform is RectTransform) go.UseRectTransform();
            go.transform.CopyLocal(src.transform);
            if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.m_Components.Add(nc);
                nc.m_GameObject = go;
                map[c] = nc;
            }
            foreach (var child in src.transform.m_Children)
                if (!child.m_Destroyed) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Object src, Component dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Besides public and [SerializeField] fields, this copies compiler backing
                    // fields of auto-properties. Unity's Instantiate does not carry those over
                    // unless they are marked for serialization. [NonSerialized] fields are
                    // skipped, as in Unity.
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && !f.Name.Contains("k__BackingField"))) continue;
                    f.SetValue(dst, MapValue(f.GetValue(src), f.FieldType, map));
                }
        }

        static object MapValue(object value, Type type, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // Unity's Instantiate keeps the persistent listeners of a UnityEvent; here the
                // copy gets a new, empty event of the same type.
                case Events.UnityEventBase _: return Activator.CreateInstance(value.GetType());
                case Array arr:
                    var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                    for (int i = 0; i < arr.Length; i++) na.SetValue(MapValue(arr.GetValue(i), null, map), i);
                    return na;
                case IList list when value.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) nl.Add(MapValue(item, null, map));
                    return nl;
                // Any other reference, such as an instance of a [Serializable] class, is shared
                // with the original rather than copied, whereas Unity gives the clone its own
                // copy. Strings and structs come out the same either way.
                default: return value;
            }
        }
    }
}
