// Stand-in for the Unity engine: maths, sprites, assets, preferences, and the devices as plain stand-ins
// (no sound, no window, no display; what was asked of them is kept for the host to read).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        /// <summary>
        /// The arguments are dropped and the struct has no fields, unlike Unity, where x and y are
        /// kept.
        /// </summary>
        public Vector2(float theX, float theY) { }
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float theX, float theY, float theZ) { x = theX; y = theY; z = theZ; }
    }

    public struct Vector4
    {
        public Vector4(float theX, float theY, float theZ, float theW) { }
    }

    public struct Vector2Int : IEquatable<Vector2Int>
    {
        public int x, y;
        public Vector2Int(int theX, int theY) { x = theX; y = theY; }
        public int this[int theIndex] => theIndex == 0 ? x : y;
        public bool Equals(Vector2Int theOther) => x == theOther.x && y == theOther.y;
        public override bool Equals(object theOther) => theOther is Vector2Int v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(x, y);
        public static bool operator ==(Vector2Int a, Vector2Int b) => a.Equals(b);
        public static bool operator !=(Vector2Int a, Vector2Int b) => !a.Equals(b);
    }

    public struct Color
    {
        public float a;
        /// <summary>
        /// Only alpha is kept here; Unity also keeps r, g and b.
        /// </summary>
        public Color(float theR, float theG, float theB, float theA) { a = theA; }
    }

    public struct Rect
    {
        public Rect(float theX, float theY, float theWidth, float theHeight) { }
    }

    public static class Mathf
    {
        public static int Clamp(int theValue, int theMin, int theMax) => Math.Clamp(theValue, theMin, theMax);
        public static float Clamp01(float theValue) => Math.Clamp(theValue, 0.0f, 1.0f);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int RoundToInt(float theValue) => (int)Math.Round(theValue);
        public static int FloorToInt(float theValue) => (int)Math.Floor(theValue);
        public static float Log(float theValue, float theBase) => (float)Math.Log(theValue, theBase);
        public static float Pow(float theValue, float thePower) => (float)Math.Pow(theValue, thePower);
    }

    public static class Random
    {
        static System.Random itsRandom = new System.Random();
        public static void InitState(int theSeed) { itsRandom = new System.Random(theSeed); }
        public static int Range(int theMin, int theMax) => itsRandom.Next(theMin, theMax);
    }

    public class Texture2D : Object
    {
        public Texture2D(int theWidth, int theHeight) { }
    }

    public enum SpriteMeshType { FullRect }

    public class Sprite : Object
    {
        /// <summary>
        /// Every argument is ignored and an empty sprite comes back, unlike Unity, which cuts the
        /// sprite out of the texture.
        /// </summary>
        public static Sprite Create(Texture2D theTexture, Rect theRect, Vector2 thePivot, float thePixelsPerUnit, uint theExtrude, SpriteMeshType theMeshType)
            => new Sprite();
        public static Sprite Create(Texture2D theTexture, Rect theRect, Vector2 thePivot, float thePixelsPerUnit, uint theExtrude, SpriteMeshType theMeshType, Vector4 theBorder)
            => Create(theTexture, theRect, thePivot, thePixelsPerUnit, theExtrude, theMeshType);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Vector2 size;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string theText) { text = theText; }
    }

    // Kept as "key=value" lines in a file under the home folder, so a value outlives the program.
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
        static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        public static int GetInt(string theKey, int theDefault) => Load().TryGetValue(theKey, out string v) && int.TryParse(v, out int n) ? n : theDefault;
        public static void SetInt(string theKey, int theValue)
        {
            Dictionary<string, string> thePrefs = Load();
            thePrefs[theKey] = theValue.ToString();
            File.WriteAllLines(FilePath, thePrefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class AudioListener
    {
        public static float volume = 1.0f;
    }

    public class AudioClip : Object { }

    // Plays nothing: what it is asked to play and stop goes to Engine.sounds.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1.0f;
        public bool loop;
        public void Play() { Engine.sounds.Add("play " + clip.name); }
        public void Stop() { Engine.sounds.Add("stop " + clip.name); }
        public void PlayOneShot(AudioClip theClip) { Engine.sounds.Add("play " + theClip.name); }
    }

    public struct Resolution
    {
        public int width, height;
    }

    // A window on a 1920x1080 display, whose size changes when asked.
    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; private set; }
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        public static void SetResolution(int theWidth, int theHeight, bool isFullScreen)
        {
            width = theWidth;
            height = theHeight;
            fullScreen = isFullScreen;
        }
    }

    public class Camera : Component
    {
        public static Camera main { get; internal set; }
        public float orthographicSize = 5.0f;
        /// <summary>
        /// Each new camera becomes main here, whereas Unity gives the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public Camera() { main = this; }
        /// <summary>
        /// The camera's position is ignored here, as if it sat at the origin; Unity takes its
        /// transform into account.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 thePosition) => new Vector3(
            (thePosition.x / Screen.width - 0.5f) * 2.0f * orthographicSize * Screen.width / Screen.height,
            (thePosition.y / Screen.height - 0.5f) * 2.0f * orthographicSize, 0.0f);
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static Texture2D texture { get; internal set; }
        /// <summary>
        /// Hotspot and mode are ignored; only the texture is kept.
        /// </summary>
        public static void SetCursor(Texture2D theTexture, Vector2 theHotspot, CursorMode theMode) { texture = theTexture; }
    }
}
