// Stand-in for the Unity engine (UnityEngine): Camera, Animator, renderers, audio, particles, canvases and
// the assets (Sprite, Material, Font, AudioClip, TextAsset, Texture2D). Nothing is drawn or heard: each
// keeps the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        // The camera set here, else the first enabled Camera of the scene.
        public static Camera main
        {
            get
            {
                // Unity's Camera.main is read-only and returns the first enabled camera tagged
                // MainCamera; this stub adds a setter, and without it picks the first enabled,
                // active Camera whatever its tag.
                if (Host.mainCamera != null) return Host.mainCamera;
                foreach (Component c in Host.components)
                {
                    Camera cam = c as Camera;
                    if (cam != null && !cam.destroyed && cam.enabled && cam.go.activeInHierarchy) return cam;
                }
                return null;
            }
            set { Host.mainCamera = value; }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            // This is always an unrotated orthographic projection, whatever orthographic says,
            // where Unity uses the camera's full settings. Example: size 5 on a 1080 by 1920
            // screen gives a half-width of 2.8125, so a point 2.8125 right of the camera maps to x
            // 1080.
            Vector3 c = transform.position;
            float h = orthographicSize, w = orthographicSize * aspect;
            return new Vector3((p.x - c.x + w) / (2 * w) * Screen.width, (p.y - c.y + h) / (2 * h) * Screen.height, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = orthographicSize * aspect;
            return new Vector3(c.x - w + p.x / Screen.width * 2 * w, c.y - h + p.y / Screen.height * 2 * h, c.z + p.z);
        }
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        readonly string state;
        readonly float time;

        internal AnimatorStateInfo(string state, float time) { this.state = state; this.time = time; }
        public float normalizedTime { get { return time; } }
        public bool IsName(string name) { return name == state || name == "Base Layer." + state; }
    }

    // Plays named states: normalizedTime runs from 0 by dt * speed / length (1 s unless set). Stand-in
    // only, in place of an animator controller: initialState, SetNext and SetLength.
    public class Animator : Behaviour
    {
        string initial = "Idle";
        Dictionary<string, string> nextStates = new Dictionary<string, string>();
        Dictionary<string, float> lengths = new Dictionary<string, float>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] string state;
        [NonSerialized] float time;

        public float speed = 1;
        public AnimatorUpdateMode updateMode;

        string Current { get { return state ?? initial; } }

        public string initialState
        {
            get { return initial; }
            set { initial = value; ResetState(); }
        }

        public void SetNext(string stateName, string nextState) { nextStates[stateName] = nextState; }
        public void SetLength(string stateName, float seconds) { lengths[stateName] = seconds; }

        public void Play(string stateName) { Play(stateName, -1); }
        public void Play(string stateName, int layer)
        {
            state = stateName;
            time = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(Current, time); }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }

        internal void ResetState()
        {
            state = null;
            time = 0;
        }

        internal void Advance()
        {
            float dt = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            float length;
            if (!lengths.TryGetValue(Current, out length) || length <= 0) length = 1;
            time += dt * speed / length;
            string next;
            if (time >= 1 && nextStates.TryGetValue(Current, out next))
            {
                state = next;
                time = 0;
            }
        }
    }

    public class Renderer : Component
    {
        [NonSerialized] Material own;

        public bool enabled = true;
        public int sortingOrder;

        // The renderer's own material, made on first use.
        public Material material
        {
            // Unity's getter copies the renderer's shared material on first use; this stub has no
            // shared material and makes a new Default-Material instead.
            get { return own ?? (own = new Material()); }
            set { own = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { name = "Default-Material"; }
        public Material(Material source)
        {
            name = source.name;
            foreach (KeyValuePair<string, Color> kv in source.colors) colors[kv.Key] = kv.Value;
        }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }

        internal override Object CopyAsset() { return new Material(this); }
    }

    public class Sprite : Object
    {
        readonly Bounds spriteBounds;

        // Stand-in only: a sprite of that size in world units, centred.
        public Sprite(string name, float width = 1, float height = 1)
        {
            this.name = name;
            spriteBounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
        }

        public Bounds bounds { get { return spriteBounds; } }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    // No sound device: records what it was asked.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] bool playing, paused;

        public bool isPlaying { get { return playing; } }
        // Stand-in only: the last clip of PlayOneShot, how many one-shots and how many Play calls.
        [field: NonSerialized] public AudioClip LastOneShot { get; private set; }
        [field: NonSerialized] public int OneShotCount { get; private set; }
        [field: NonSerialized] public int PlayCount { get; private set; }

        public void Play()
        {
            PlayCount++;
            paused = false;
            // isPlaying stays true until Stop or Pause, since no clip ever ends here; in Unity it
            // turns false once a non-looping clip finishes.
            playing = clip != null;
        }
        public void Stop() { playing = paused = false; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
        public void UnPause() { if (paused) { paused = false; playing = true; } }
        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1); }
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            LastOneShot = oneShot;
            OneShotCount++;
        }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing, paused;

        public bool isPlaying { get { return playing; } }
        public bool isPaused { get { return paused; } }
        /// <summary>
        /// Play and Stop affect only this system, where Unity by default also plays or stops child
        /// systems, and nothing ends on its own as a non-looping Unity system does.
        /// </summary>
        public void Play() { playing = true; paused = false; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
        public void Stop() { playing = paused = false; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string text) { content = text ?? ""; }

        public string text { get { return content; } }
        public override string ToString() { return content; }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    // Pixels are kept bottom row first, as in the engine.
    public class Texture2D : Object
    {
        int w, h;
        TextureFormat fmt;
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = Math.Max(0, width);
            h = Math.Max(0, height);
            fmt = format;
            pixels = new Color[w * h];
        }

        public int width { get { return w; } }
        public int height { get { return h; } }
        public TextureFormat format { get { return fmt; } }

        public Color[] GetPixels(int miplevel) { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors, int miplevel)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels: array size does not match the texture");
            Array.Copy(colors, pixels, pixels.Length);
        }

        public Color GetPixel(int x, int y)
        {
            if (w == 0 || h == 0) return Color.clear;
            // Coordinates always wrap, as under Unity's Repeat wrap mode, since this stub has no
            // wrapMode to clamp them. Example: x = -1 on a width of 4 reads x = 3.
            x = ((x % w) + w) % w;
            y = ((y % h) + h) % h;
            return pixels[y * w + x];
        }


        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * w - 0.5f, y = v * h - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(bottom, top, fy);
        }

        // Copies from the screen, which the stand-in never draws: opaque black within the screen.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int sx0 = (int)source.x, sy0 = (int)source.y;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = sx0 + x, sy = sy0 + y;
                    int dx = destX + x, dy = destY + y;
                    if (sx >= 0 && sx < Screen.width && sy >= 0 && sy < Screen.height && dx < w && dy < h && dx >= 0 && dy >= 0)
                        pixels[dy * w + dx] = Color.black;
                }
            }
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            if (w == 0 || h == 0) return new byte[0];
            bool alpha = fmt != TextureFormat.RGB24;
            using (MemoryStream ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(Raw(alpha), w, h,
                    alpha ? StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha : StbImageWriteSharp.ColorComponents.RedGreenBlue, ms);
                return ms.ToArray();
            }
        }

        public byte[] EncodeToJPG() { return EncodeToJPG(75); }
        public byte[] EncodeToJPG(int quality)
        {
            if (w == 0 || h == 0) return new byte[0];
            using (MemoryStream ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WriteJpg(Raw(false), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, quality);
                return ms.ToArray();
            }
        }

        // Top row first, as image files keep them.
        byte[] Raw(bool alpha)
        {
            int n = alpha ? 4 : 3, i = 0;
            byte[] data = new byte[w * h * n];
            for (int y = h - 1; y >= 0; y--)
            {
                for (int x = 0; x < w; x++)
                {
                    Color c = pixels[y * w + x];
                    data[i++] = ToByte(c.r);
                    data[i++] = ToByte(c.g);
                    data[i++] = ToByte(c.b);
                    if (alpha) data[i++] = ToByte(c.a);
                }
            }
            return data;
        }

        static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }

        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult image;
            try
            {
                // StbImageSharp also decodes formats such as BMP, TGA and GIF, which Unity's
                // LoadImage, made for PNG and JPG, does not take; Unity loads PNG as ARGB32 and
                // JPG as RGB24, while this stub always uses RGBA32.
                image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            if (image == null) return false;
            w = image.Width;
            h = image.Height;
            fmt = TextureFormat.RGBA32;
            pixels = new Color[w * h];
            for (int row = 0; row < h; row++)
            {
                for (int x = 0; x < w; x++)
                {
                    int i = (row * w + x) * 4;
                    pixels[(h - 1 - row) * w + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
                }
            }
            return true;
        }

        internal override Object CopyAsset()
        {
            Texture2D copy = (Texture2D)base.CopyAsset();
            copy.pixels = (Color[])pixels.Clone();
            return copy;
        }
    }
}
