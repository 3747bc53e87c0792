// Stand-ins for the two analytics SDKs (Adbrix on Android, AdBrix on iOS): they keep the events they are given.
namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static class Adbrix
		{
			public static System.Collections.Generic.List<string> Events = new System.Collections.Generic.List<string>();

			public static void firstTimeExperience(string name)
			{
				Adbrix.Events.Add(name);
			}
		}
	}
}

public static class AdBrixPluginIOS
{
	public static System.Collections.Generic.List<string> Events = new System.Collections.Generic.List<string>();

	public static void FirstTimeExperience(string name)
	{
		AdBrixPluginIOS.Events.Add(name);
	}
}
