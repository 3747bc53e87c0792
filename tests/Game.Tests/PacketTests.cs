/*
 * Checks the packet layer from both ends. Acks built on the server side reach their client
 * handler, unknown ids are logged and dropped, and requests the client sends can be read back. A
 * few receive helpers are also checked for the text and times they give.
 */
using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Xunit;

public class PacketTests
{
	[Fact]
	public void ServerPacketsReachTheirHandlerAndOthersReachNone()
	{
		object[] records = { new GS_STORE_INFO_ACK { bStart = true, bEnd = true, i16BaseCount = 2, i16BuyCount = 1, i16ItemVoucherDataCount = 1 }, new STORE_ITEM_BASE_DATA { i64StoreID = 5 }, new STORE_ITEM_BASE_DATA { i64StoreID = 4 }, new STOREBUYCOUNT_INFO { i64StoreID = 5, i32BuyCount = 3 }, new ITEM_VOUCHER_DATA { i64StoreID = 4, i32ItemNum = 2 } };
		// Send returns the bytes the handler read, expected to be the packed length less four.
		// Store items come out ordered by id, 4 before 5.
		Assert.Equal(SendPacket.Pack(0, records).Length - 4, Client.Send(ePACKET_ID.GS_STORE_INFO_ACK, records));
		StoreManager store = NrTSingleton<StoreManager>.Instance;
		Assert.Equal(new long[] { 4, 5 }, store.m_kItemMallData.ConvertAll(item => item.i64StoreID));
		Assert.Equal(3, store.m_kBuyCount[5]);
		Assert.Equal(2, store.m_kItemVoucherData.Single().i32ItemNum);
		// Console output is captured to check the log lines for ids with no handler. It is
		// restored in finally even when an assertion fails.
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		try
		{
			Assert.Equal(0, GameServer.Send(200170, new GS_STORE_INFO_ACK { bStart = true }));
			Assert.Equal(0, GameServer.Send(0, new GS_STORE_INFO_ACK { bStart = true }));
			Assert.Equal(0, GameServer.Send(200173, new GS_STORE_INFO_ACK { bStart = true }));
			Assert.Equal(0, GameServer.Send((int)PROTOCOL.WORLD.ID.eWORLD_PACKET_ID.WORLD_PACKET_BEGIN));
		}
		finally
		{
			System.Console.SetOut(console);
		}
		Assert.Contains("DONT FIND PACKET METHOD :(T)200170", log.ToString());
		Assert.Contains("DONT FIND METHOD :(T)WORLD_PACKET_BEGIN", log.ToString());
		// The dropped packets added no store items.
		Assert.Equal(2, store.m_kStoreItemBaseData.Count);
	}

	[Fact]
	public void ClientPacketsReadBackOnTheServer()
	{
		GameServer.Received.Clear();
		GS_NEWGUILD_INVITE_REQ request = new GS_NEWGUILD_INVITE_REQ { i64TargetCID = 1L << 40, szCharName = Client.Name("Hana") };
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEWGUILD_INVITE_REQ, request);
		Assert.Equal((int)ePACKET_ID.GS_NEWGUILD_INVITE_REQ, GameServer.Received[0].Key);
		// The length is four bytes ahead of the body, eight for the 64-bit CID and 21 two-byte
		// characters for the name, 54 in all. Using 1 << 40 checks that the upper bytes survive
		// the round trip.
		Assert.Equal(4 + 8 + 21 * 2, GameServer.Received[0].Value.Length);
		GS_NEWGUILD_INVITE_REQ back = GameServer.Read<GS_NEWGUILD_INVITE_REQ>(0);
		Assert.Equal(1L << 40, back.i64TargetCID);
		Assert.Equal("Hana", back.szCharName.NEWString());
	}

	[Fact]
	public void TimeAndTextHelpersDoWhatTheirCommentsSay()
	{
		Assert.Equal("abc", NrReceiveGame.ExtendedTrim("abc\0xyz "));
		Assert.Equal("abc", NrReceiveGame.ExtendedTrim("  abc  "));
		// Ninety seconds ahead gives 89 or 90, depending on whether a second passes. A past time
		// gives a negative value.
		Assert.Contains(NrReceiveGame.GetDueDate(Plugin_Common.GetCurTime() + 90), new long[] { 89, 90 });
		Assert.True(NrReceiveGame.GetDueDate(Plugin_Common.GetCurTime() - 90) < 0);
		// 86430 seconds is one day and 30 seconds after the epoch, and the expected value adds
		// nine hours to it.
		Assert.Equal(new System.DateTime(1970, 1, 2, 9, 0, 30), new NrReceiveGame().GetDate(86430));
	}
}
