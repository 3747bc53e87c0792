// Stand-in for the Unity engine: only the members the game's code calls, run without a player.
// What a screen would show stays readable as state; sounds played are kept in AudioSource.Played.
namespace UnityEngine
{
	public class Object
	{
		public string name = string.Empty;
	}

	public class GameObject : Object
	{
		public int layer;

		public GameObject parent;

		public bool activeSelf = true;

		public void SetActive(bool value)
		{
			this.activeSelf = value;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject = new GameObject();
	}

	public class MonoBehaviour : Component
	{
	}

	public class Texture2D : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : MonoBehaviour
	{
		public static System.Collections.Generic.List<string> Played = new System.Collections.Generic.List<string>();

		public void PlayOneShot(AudioClip clip)
		{
			AudioSource.Played.Add(clip.name);
		}
	}

	public struct Vector3
	{
		public float x;

		public float y;

		public float z;

		public static Vector3 zero
		{
			get
			{
				return default(Vector3);
			}
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static int Abs(int value)
		{
			return System.Math.Abs(value);
		}

		public static float Round(float value)
		{
			return (float)System.Math.Round(value);
		}

		public static int FloorToInt(float value)
		{
			return (int)System.Math.Floor(value);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			System.Console.WriteLine("Warning: " + message);
		}
	}

	public static class Application
	{
		public static bool isEditor = false;
	}

	/// <summary>
	/// Loads what ships in the Resources folder beside the program: text files as TextAsset, images
	/// as Texture2D. A path with no file gives null.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			string dir = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
			string name = System.IO.Path.GetFileName(path);
			if (!System.IO.Directory.Exists(dir))
			{
				return null;
			}
			foreach (string file in System.IO.Directory.GetFiles(dir, name + ".*"))
			{
				if (file.EndsWith(".txt"))
				{
					return new TextAsset { name = name, text = System.IO.File.ReadAllText(file) };
				}
				return new Texture2D { name = name };
			}
			return null;
		}
	}
}
