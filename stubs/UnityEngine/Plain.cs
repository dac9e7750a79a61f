// Part of the stand-in for Unity's engine: the plain classes that keep the state set on them and draw
// or play nothing: Debug (to standard error), Screen, SystemInfo, Input, the engine's enums and
// attributes, audio, cameras, renderers, materials, textures, particles and colliders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    // ---- Logging ----

    // Writes to standard error, so standard output stays for what the screen shows.
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(null, message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: ", exception);
        }

        private static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(prefix == null ? text : prefix + text);
        }
    }

    // ---- Device ----

    // A phone in portrait: 640 x 960 pixels at 320 dpi.
    public static class Screen
    {
        private static int s_Width = 640;
        private static int s_Height = 960;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        public static float dpi
        {
            get { return 320f; }
        }
    }

    public enum DeviceType
    {
        Handheld = 1,
    }

    // The stand-in phone; the start may set other values.
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = "0f3c9a1e5b7d42c8a6e1d9b4c2f80a17";
        public static string deviceModel { get; set; } = "Stand-in Android Phone";
        public static string deviceName { get; set; } = "Stand-in Phone";
        public static DeviceType deviceType { get; set; } = DeviceType.Handheld;
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    // ---- Input ----

    public enum KeyCode
    {
        Escape = 27,
    }

    // Holds what the start (or a test) sets: pointer position, keys and buttons.
    // The "down" and "up" sets are this frame's events; EndFrame clears them.
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static string inputString { get; set; } = "";

        // Keys pressed this frame and released this frame.
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        // Mouse buttons (0 left, 1 right, 2 middle) pressed and released this frame.
        public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();
        public static readonly HashSet<int> mouseButtonsUp = new HashSet<int>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        // Ends this frame's events; the player loop calls it after each frame.
        public static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            mouseButtonsDown.Clear();
            mouseButtonsUp.Clear();
            inputString = "";
        }
    }

    // ---- Enums used by engine calls ----

    // SendMessageOptions is in GameObject.cs, beside SendMessage.

    public enum CameraClearFlags
    {
        Skybox = 1,
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5,
    }

    // ---- Attributes (read only by the scene builder, for SerializeField) ----

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
            componentMenu = menuName;
        }

        public string componentMenu { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    // ---- Audio: sources remember what they were told and play nothing ----

    public class AudioClip : Object
    {
        // Seconds; a placeholder clip is empty.
        public float length { get; set; }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_StartTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public int priority { get; set; } = 128;
        public float panLevel { get; set; } = 1f;

        // Playing from Play until Stop or Pause; a clip that does not loop ends after its length.
        // The scene's clips are not rebuilt, so a source without a clip plays (silently) until stopped.
        public bool isPlaying
        {
            get
            {
                if (!m_Playing)
                {
                    return false;
                }
                if (clip != null && !loop && Time.time - m_StartTime >= clip.length)
                {
                    m_Playing = false;
                }
                return m_Playing;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    // ---- Camera ----

    // Orthographic mapping only (rotation ignored): the camera's pixel rect, centred on the camera's
    // position, spans 2 * orthographicSize world units in height.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        // Normalized viewport rect, (0, 0, 1, 1) for the whole screen.
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // Old names of the clip planes.
        public float near
        {
            get { return nearClipPlane; }
            set { nearClipPlane = value; }
        }

        public float far
        {
            get { return farClipPlane; }
            set { farClipPlane = value; }
        }

        // The first camera in the scene.
        public static Camera main
        {
            get { return Object.FindObjectOfType(typeof(Camera)) as Camera; }
        }

        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
            }
        }

        private Vector3 Position
        {
            get
            {
                Transform t = transform;
                return t != null ? t.position : Vector3.zero;
            }
        }

        // World units per screen pixel.
        private float UnitsPerPixel
        {
            get
            {
                float h = pixelRect.height;
                return h > 0f && orthographicSize > 0f ? 2f * orthographicSize / h : 1f;
            }
        }

        // z of the result is the camera's z plus the point's z (its distance in front of the camera).
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            float u = UnitsPerPixel;
            Vector3 c = Position;
            return new Vector3(c.x + (position.x - r.center.x) * u, c.y + (position.y - r.center.y) * u, c.z + position.z);
        }

        // A ray from the near plane straight into the screen.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, Vector3.forward);
        }
    }

    // ---- Rendering: assets and components that keep their settings ----

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            mipmapCount = mipmap ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1;
        }

        public TextureFormat format { get; private set; } = TextureFormat.ARGB32;
        public int mipmapCount { get; private set; } = 1;

        // Nothing is drawn, so there are no pixels to read; the texture stays black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        // A real PNG of the texture's size, all black (a few kilobytes once compressed).
        public byte[] EncodeToPNG()
        {
            int w = Math.Max(1, width);
            int h = Math.Max(1, height);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            byte[] header = new byte[13];
            PutInt(header, 0, w);
            PutInt(header, 4, h);
            header[8] = 8;  // bit depth
            header[9] = 2;  // colour type: RGB
            WriteChunk(png, "IHDR", header);

            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w * 3];  // filter byte, then black pixels
                for (int i = 0; i < h; i++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void PutInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            PutInt(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                typeAndData[i] = (byte)type[i];
            }
            Array.Copy(data, 0, typeAndData, 4, data.Length);
            s.Write(typeAndData, 0, typeAndData.Length);
            byte[] crc = new byte[4];
            PutInt(crc, 0, (int)Crc32(typeAndData));
            s.Write(crc, 0, 4);
        }

        private static uint Crc32(byte[] data)
        {
            uint c = 0xFFFFFFFFu;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
            }
            return c ^ 0xFFFFFFFFu;
        }
    }

    public class Material : Object
    {
        public Material()
        {
        }

        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        private Material m_Material;

        // A renderer always has a material to set things on.
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material();
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class ParticleSystem : Component
    {
        private bool m_Playing;
        private bool m_Paused;

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
        }
    }

    // ---- Colliders: NGUI's touch areas ----

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
    }
}
