/// <summary>
/// Makes one T on first use.
/// </summary>
public class NrTSingleton<T> where T : new()
{
	private static T s_kInstance;

	public static T Instance
	{
		get
		{
			if (s_kInstance == null)
			{
				s_kInstance = new T();
			}
			return s_kInstance;
		}
	}
}

/// <summary>
/// The singleton of a behaviour: one T, made on first use, as NrTSingleton makes it.
/// </summary>
public class MonoBehaviour_Singleton<T> : UnityEngine.MonoBehaviour where T : new()
{
	public static T Instance
	{
		get
		{
			return NrTSingleton<T>.Instance;
		}
	}
}
