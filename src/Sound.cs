/// <summary>
/// Turns a sound message into a clip request and plays the clip once. MsgHandler.Handle matches the
/// message name, casts the first three arguments to strings and asks the singleton's
/// TsAudioContainer for the clip. The container names a clip group/kind/name and calls the play
/// handler at once, which plays it on the manager's AudioSource. BGM_Register and SeasonManager
/// keep separate state: numbered music paths and an ambient flag.
/// </summary>
public class TsAudioManager : MonoBehaviour_Singleton<TsAudioManager>
{
	public TsAudioContainer AudioContainer = new TsAudioContainer();

	public UnityEngine.AudioSource AudioSource = new UnityEngine.AudioSource();

	public static TsAudioContainer Container
	{
		get
		{
			return TsAudioManager.Instance.AudioContainer;
		}
	}
}

public class TsAudioContainer
{
	/// <summary>
	/// Resolves the clip of group, kind and name and hands it to the callback.
	/// </summary>
	public void RequestAudioClip(string group, string kind, string name, TsBundle.PostProcPerItem callback)
	{
		UnityEngine.AudioClip clip = new UnityEngine.AudioClip();
		clip.name = string.Format("{0}/{1}/{2}", group, kind, name);
		// The callback runs before RequestAudioClip returns, with null as its param.
		callback(clip, null);
	}
}

public static class NrAudioClipDownloaded
{
	public static void OnEventAudioClipDownloadedImmedatePlay(UnityEngine.AudioClip clip, object param)
	{
		TsAudioManager.Instance.AudioSource.PlayOneShot(clip);
	}
}

namespace GameMessage
{
	public static class MsgHandler
	{
		public static void Handle(string message, params object[] args)
		{
			if (message == "Sound_RequestAudioClipImmedatePlay")
			{
				// args needs at least three strings. Fewer arguments throw
				// IndexOutOfRangeException, and a non-string argument throws InvalidCastException.
				TsAudioManager.Container.RequestAudioClip((string)args[0], (string)args[1], (string)args[2], new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
			}
		}
	}
}

/// <summary>
/// The background music registered, by id.
/// </summary>
public class BGM_Register
{
	public System.Collections.Generic.Dictionary<long, string> m_kBGM = new System.Collections.Generic.Dictionary<long, string>();

	private long m_i64LastID;

	public long RegisterBGM(string group, string kind, string name, bool fadeIn, bool loop)
	{
		// The pre-increment makes ids start at 1 and rise by one per call. fadeIn and loop are not
		// kept.
		this.m_kBGM[++this.m_i64LastID] = string.Format("{0}/{1}/{2}", group, kind, name);
		return this.m_i64LastID;
	}

	public void ReleaseBGM(long id)
	{
		this.m_kBGM.Remove(id);
	}
}

public class SeasonManager
{
	public bool m_bAmbientPlaying = true;

	/// <summary>
	/// Stops the ambient sound and tells whether it was playing.
	/// </summary>
	public bool StopAmbientSound()
	{
		bool playing = this.m_bAmbientPlaying;
		this.m_bAmbientPlaying = false;
		return playing;
	}

	public void RestartAmbientSound()
	{
		this.m_bAmbientPlaying = true;
	}
}
