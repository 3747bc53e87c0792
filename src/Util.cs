/// <summary>
/// Small helpers used across the client: moving text between strings and fixed-size NUL-terminated
/// char buffers, logging through Unity's Debug, platform and bundle settings, time in seconds and
/// its HH:MM:SS form, and resource and scene lookups. StringChar clears the buffer before copying
/// and truncates to its size, which lets NEWString find the end of the text at the first NUL.
/// </summary>
public static class TKString
{
	/// <summary>
	/// The text of a fixed-length char array, up to its first NUL.
	/// </summary>
	public static string NEWString(this char[] chars)
	{
		string text = new string(chars);
		// An array with no NUL gives all of its characters, e.g. 'a','b','\0','x' gives "ab".
		int end = text.IndexOf('\0');
		return (end < 0) ? text : text.Substring(0, end);
	}

	public static void CharChar(char[] source, ref char[] target)
	{
		TKString.StringChar(TKString.NEWString(source), ref target);
	}

	/// <summary>
	/// Copies as much of the text as the target holds and clears the rest.
	/// </summary>
	public static void StringChar(string source, ref char[] target)
	{
		System.Array.Clear(target, 0, target.Length);
		// "hello" copied into 3 chars leaves 'h','e','l' and no NUL, so NEWString then returns all
		// three.
		source.CopyTo(0, target, 0, System.Math.Min(source.Length, target.Length));
	}
}

public static class TsLog
{
	public static bool m_bLogError = true;

	public static void EnableAllLogType(bool log, bool warning, bool error, bool assert, bool exception)
	{
		// Only the error flag is kept; the other arguments have no effect.
		TsLog.m_bLogError = error;
	}

	public static void Log(string message)
	{
		UnityEngine.Debug.Log(message);
	}

	public static void LogWarning(string message, params object[] args)
	{
		UnityEngine.Debug.LogWarning(string.Format(message, args));
	}

	public static void LogError(string message, params object[] args)
	{
		if (TsLog.m_bLogError)
		{
			UnityEngine.Debug.Log(string.Format(message, args));
		}
	}
}

public static class TsPlatform
{
	public static bool IsEditor
	{
		get
		{
			return UnityEngine.Application.isEditor;
		}
	}

	public static string GetPlatformPostfix()
	{
		return "_mobile";
	}
}

public class TsBundle
{
	public delegate void PostProcPerItem(UnityEngine.AudioClip clip, object param);

	public static class Option
	{
		public static string extAsset = ".assetbundle";
	}
}

public static class Plugin_Common
{
	/// <summary>
	/// The server's clock: seconds since 1970-01-01 09:00, the base that GetDueDate counts from.
	/// </summary>
	public static long GetCurTime()
	{
		return (long)(System.DateTime.Now - new System.DateTime(1970, 1, 1, 9, 0, 0)).TotalSeconds;
	}

	public static string CustomConvertTime_Ing(long seconds)
	{
		// Hours do not wrap at 24, e.g. 90061 seconds gives 25:01:01.
		return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	public static string Get_Lv(int level)
	{
		return string.Format("Lv.{0}", level);
	}
}

namespace Teldetec.Memory
{
	public static class ResourceCache
	{
		public static bool UseRemoveStack;

		public static UnityEngine.Object LoadFromResources(string path)
		{
			return UnityEngine.Resources.Load(path);
		}
	}
}

namespace Teldetec.Framework.Stage
{
	public static class Scene
	{
		public enum Type
		{
			NONE,
			WORLD,
			TERRITORY
		}

		public static Scene.Type CurScene = Scene.Type.TERRITORY;

		public static bool IsCurScene(Scene.Type type)
		{
			return Scene.CurScene == type;
		}
	}
}
