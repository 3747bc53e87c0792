using PROTOCOL;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the client once against the stand-in server, as the game's start does.
/// </summary>
public static class Client
{
	static Client()
	{
		NrReceiveGame.RegisterReceivePacketFunction();
		SendPacket.GetInstance().Connection = GameServer.Receive;
	}

	/// <summary>
	/// Opens the dialog anew through UIMgr, with the server's inbox emptied.
	/// </summary>
	public static T Open<T>(G_ID id) where T : class, new()
	{
		GameServer.Received.Clear();
		UIMgr.Instance.Close(id);
		return UIMgr.Instance.Open<T>(id);
	}

	public static int Send(PROTOCOL.GAME.ID.ePACKET_ID id, params object[] records)
	{
		return GameServer.Send((int)id, records);
	}

	public static char[] Name(string name, int length = 21)
	{
		char[] chars = new char[length];
		TKString.StringChar(name, ref chars);
		return chars;
	}

	public static string LastMessage()
	{
		return Main_UI_SystemMessage.m_kMessage[Main_UI_SystemMessage.m_kMessage.Count - 1];
	}
}
