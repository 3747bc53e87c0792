// Stand-in for the device's local notifications: keeps what is scheduled, by id.
public static class DeviceNotification
{
	public static System.Collections.Generic.Dictionary<int, string> Scheduled = new System.Collections.Generic.Dictionary<int, string>();

	public static void Schedule(int id, long delaySeconds, string text)
	{
		DeviceNotification.Scheduled[id] = text;
	}

	public static void Cancel(int id)
	{
		DeviceNotification.Scheduled.Remove(id);
	}
}
