// Stand-in for the Unity engine's maths, logging, sound, animation, resources, JSON and paths, with
// only what the game's scripts call. Sounds and animations are printed instead of played.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return a * d;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public override string ToString()
        {
            return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")";
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>An int from min up to max, max excluded.</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineLoop.Print("log: " + message);
        }

        public static void LogWarning(object message)
        {
            EngineLoop.Print("warning: " + message);
        }
    }

    public class Animator : Component
    {
        public void SetTrigger(string trigger)
        {
            EngineLoop.Print(name + " animation: " + trigger);
        }

        public void SetInteger(string parameter, int value)
        {
            EngineLoop.Print(name + " animation: " + parameter + " = " + value);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            EngineLoop.Print("sound: " + clip.name);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Loads Resources/path.* from beside the program, or returns null.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            // Here a folder that does not exist makes Directory.GetFiles throw, whereas Unity's
            // Resources.Load returns null for any path it cannot find.
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
            if (file == null) return null;
            T asset = new T();
            asset.name = Path.GetFileName(path);
            if (asset is TextAsset) (asset as TextAsset).text = File.ReadAllText(file);
            return asset;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // IncludeFields makes System.Text.Json fill public fields as JsonUtility does, but it
            // also fills public settable properties, which Unity's JsonUtility ignores.
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public static class Application
    {
        /// <summary>The PERSISTENT_DATA_PATH environment variable, else a folder in the user's data.</summary>
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BattleScripts");
            }
        }
    }
}
