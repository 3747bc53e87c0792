// Stand-in for the game server: it keeps each packet the client sends (id and bytes) and answers
// nothing by itself; Send hands one server packet to the client's receive path.
public static class GameServer
{
	public static System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, byte[]>> Received = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, byte[]>>();

	public static void Receive(byte[] bytes)
	{
		PROTOCOL.NkDeserializePacket packet = new PROTOCOL.NkDeserializePacket(bytes, 0);
		GameServer.Received.Add(new System.Collections.Generic.KeyValuePair<int, byte[]>(packet.GetPacket<PROTOCOL.BASE.PacketHeader>().type, bytes));
	}

	/// <summary>
	/// Reads the body of the index-th received packet back into its packet class.
	/// </summary>
	public static T Read<T>(int index) where T : new()
	{
		PROTOCOL.NkDeserializePacket packet = new PROTOCOL.NkDeserializePacket(GameServer.Received[index].Value, 0);
		packet.GetPacket<PROTOCOL.BASE.PacketHeader>();
		return packet.GetPacket<T>();
	}

	/// <summary>
	/// Sends one server packet, a header record followed by its trailing records, and returns what
	/// the client's receive path read of it.
	/// </summary>
	public static int Send(int id, params object[] records)
	{
		return PROTOCOL.NrReceiveGame.Receive(PROTOCOL.SendPacket.Pack(id, records));
	}
}
