// Stand-in for LeanTween, the tween library. No tween runs without the engine, so there is nothing to cancel.
public static class LeanTween
{
	public static void cancel(UnityEngine.GameObject gameObject)
	{
	}
}
