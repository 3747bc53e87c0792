/*
 * Feeds store, billing, attendance, tutorial and challenge acks to the client through Client.Send
 * and checks the state each handler leaves in its manager or dialog. Some tests close a dialog
 * first so that UIMgr.Get can only find one the ack itself opened. Several tests compare the byte
 * count Send returns with the sizes of the header and records sent.
 */
using System.Linq;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Xunit;

public class StoreTests
{
	[Fact]
	public void TutorialMailFiresItsTriggerOnlyOnOk()
	{
		// The list is shared through the singleton, so it is cleared to see only what these acks
		// fire.
		System.Collections.Generic.List<string> fired = NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.m_kFired;
		fired.Clear();
		// A nonzero result fires nothing. Zero results fire the monster trigger and then the
		// resource trigger.
		Client.Send(ePACKET_ID.GS_TUTORIAL_MONSTER_MAIL_ACK, new GS_TUTORIAL_MONSTER_MAIL_ACK { result = 1 });
		Assert.Empty(fired);
		Client.Send(ePACKET_ID.GS_TUTORIAL_MONSTER_MAIL_ACK, new GS_TUTORIAL_MONSTER_MAIL_ACK());
		Client.Send(ePACKET_ID.GS_TUTORIAL_RESOURCE_MAIL_ACK, new GS_TUTORIAL_RESOURCE_MAIL_ACK());
		Assert.Equal(new[] { "TUTORIAL_WB/DUMMY_MONSTER_CLEAR", "TUTORIAL_WB/DUMMY_RESOURCE_CLEAR" }, fired);
	}

	[Fact]
	public void AttendanceNotifyKeepsEachRecordItCarries()
	{
		AttendanceCheckInfoManager attendance = AttendanceCheckInfoManager.GetInstance();
		attendance.m_kInfo.Clear();
		GS_LOAD_ATTENDANCE_CHECK_INFO_NFY nfy = new GS_LOAD_ATTENDANCE_CHECK_INFO_NFY { i16AttendanceCheckCnt = 2, i16AttendanceCheckCycle = 7, ui8AttendanceEnable = 1, i16AttendanceCheckMax = 3 };
		int read = Client.Send(ePACKET_ID.GS_LOAD_ATTENDANCE_CHECK_INFO_NFY, nfy, new ATTENDANCE_CHECK_INFO { i16Day = 1 }, new ATTENDANCE_CHECK_INFO { i16Day = 2 }, new ATTENDANCE_CHECK_INFO { i16Day = 3 });
		// An 11-byte header plus three 10-byte records gives 41.
		Assert.Equal(11 + 3 * 10, read);
		Assert.Equal(new short[] { 1, 2, 3 }, attendance.m_kInfo.Keys);
		Assert.Equal(2, attendance.ATTENDANCE_CHECK_CNT);
		Assert.Equal(7, attendance.ATTENDANCE_CHECK_CYCLE);
		Assert.True(attendance.IS_ATTENDANCE_ENABLE);
		// The check ack sets the count and keeps the cycle. With ui8AttendanceEnable left at 0, it
		// turns the enable flag off.
		Client.Send(ePACKET_ID.GS_ATTENDANCE_CHECK_ACK, new GS_ATTENDANCE_CHECK_ACK { i16AttendanceCheckCnt = 3 });
		Assert.Equal(new object[] { (short)3, (short)7, false }, new object[] { attendance.ATTENDANCE_CHECK_CNT, attendance.ATTENDANCE_CHECK_CYCLE, attendance.IS_ATTENDANCE_ENABLE });
		// Of the two info acks, the values from the zero-result one are what remains.
		Client.Send(ePACKET_ID.GS_ATTENDANCE_CHECK_INFO_GET_ACK, new GS_ATTENDANCE_CHECK_INFO_GET_ACK { i32Result = 1, i16AttendanceCheckCnt = 9 });
		Client.Send(ePACKET_ID.GS_ATTENDANCE_CHECK_INFO_GET_ACK, new GS_ATTENDANCE_CHECK_INFO_GET_ACK { i16AttendanceCheckCnt = 4, i16AttendanceCheckCycle = 30, ui8AttendanceEnable = 1 });
		Assert.Equal(new object[] { (short)4, (short)30, true }, new object[] { attendance.ATTENDANCE_CHECK_CNT, attendance.ATTENDANCE_CHECK_CYCLE, attendance.IS_ATTENDANCE_ENABLE });
	}

	[Fact]
	public void ValidatedPurchaseGoesToBillingWithTheAccountAndIsNeverPaid()
	{
		NrCharacterManager chars = NrTSingleton<NrCharacterManager>.Instance;
		chars.CharAccountInfo.m_szUserID = "player01";
		chars.CharAccountInfo.m_i64SN = 9001;
		BillingManager.Instance.getBillingBase().GameServerID = null;
		Prime31.GoogleIAB.PublicKey = null;
		// An empty server name leaves the billing server id and the public key unset.
		Client.Send(ePACKET_ID.GS_BILLING_SERVERNAME_ACK, new GS_BILLING_SERVERNAME_ACK());
		Assert.Null(BillingManager.Instance.getBillingBase().GameServerID);
		Assert.Null(Prime31.GoogleIAB.PublicKey);
		// A named server is stored for the character and the billing base, and it sets the public
		// key.
		Client.Send(ePACKET_ID.GS_BILLING_SERVERNAME_ACK, new GS_BILLING_SERVERNAME_ACK { serverName = Client.Name("Asia-1", 32) });
		Assert.Equal("Asia-1", chars.MyCharInfo.m_szServerName);
		Assert.Equal("Asia-1", BillingManager.Instance.getBillingBase().GameServerID);
		Assert.Equal(BillingManager.Instance.PUBLICKEY, Prime31.GoogleIAB.PublicKey);

		GameServer.Received.Clear();
		Prime31.GoogleIAB.PurchaseRequests.Clear();
		// The buy info dialog is closed first so its absence after validation can be checked.
		UIMgr.Instance.Close(G_ID.STORE_BUYINFO_DLG);
		Client.Send(ePACKET_ID.GS_BILLING_CHECK_VALIDATE_ACK, new GS_BILLING_CHECK_VALIDATE_ACK { IDX = 77, serverName = Client.Name("Asia-1", 32) });
		// Validation starts a store purchase whose payload joins product 77 with the account id,
		// serial, server and 1. Nothing goes to the game server, and no dialog opens.
		Assert.Equal(new[] { "77 player01|9001|Asia-1|1" }, Prime31.GoogleIAB.PurchaseRequests);
		Assert.Empty(GameServer.Received);
		Assert.Null(UIMgr.Instance.Get<Store_BuyInfo_Dlg>(G_ID.STORE_BUYINFO_DLG));

		// The success notice shows the completion message, opens the buy info dialog for the
		// product and sends only the new mail count request.
		Client.Send(ePACKET_ID.GS_BLLING_SUCCESS_NFY, new GS_BLLING_SUCCESS_NFY { productIDX = 77 });
		Assert.Equal("Your purchase is complete.", Client.LastMessage());
		Assert.Equal(77, UIMgr.Instance.Get<Store_BuyInfo_Dlg>(G_ID.STORE_BUYINFO_DLG).m_i64ProductIDX);
		Assert.Equal((int)ePACKET_ID.GS_MAILBOX_NEWMAIL_COUNT_REQ, Assert.Single(GameServer.Received).Key);
	}

	[Fact]
	public void PeriodItemShowsTheProductsVoucherItemsByName()
	{
		// Product 5 gets three voucher entries, the middle one empty, and product 6 gets one.
		Client.Send(ePACKET_ID.GS_CASHSTORE_INFO_ACK, new GS_CASHSTORE_INFO_ACK { bStart = true, bEnd = true, i16ItemVoucherDataCount = 4 },
			new Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA { i64IDX = 5, i32ItemUnique = 101, i32ItemNum = 5 },
			new Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA { i64IDX = 5 },
			new Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA { i64IDX = 5, i32ItemUnique = 202, i32ItemNum = 1 },
			new Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA { i64IDX = 6, i32ItemUnique = 700001, i32ItemNum = 100 });
		// Closing first means the dialog read below is the one this ack opened.
		UIMgr.Instance.Close(G_ID.DLG_NOTIFY_MESSAGE);
		Client.Send(ePACKET_ID.GS_BILLING_PERIODITEM_ADD_ACK, new GS_BILLING_PERIODITEM_ADD_ACK { productIDX = 5 });
		DLG_Notify_Message_mobile dlg = UIMgr.Instance.Get<DLG_Notify_Message_mobile>(G_ID.DLG_NOTIFY_MESSAGE);
		// Each entry fills one slot with its line, item unique and count. The empty entry leaves
		// null and zeros in its slot.
		Assert.Equal(new object[] { "Speed Scroll x5", 101, 5, null, 0, 0, "Gold Pouch x1", 202, 1 }, Enumerable.Range(0, 3).SelectMany(i => new object[] { dlg.m_strMessage[i], dlg.m_i32Value[i], dlg.m_i32Count[i] }));
		Client.Send(ePACKET_ID.GS_BILLING_PERIODITEM_ADD_ACK, new GS_BILLING_PERIODITEM_ADD_ACK { productIDX = 6 });
		// A later ack replaces the lines, so product 6 leaves a single line.
		Assert.Equal(new[] { "Gold x100" }, dlg.m_strMessage);
		// A nonzero result shows the failure message.
		Client.Send(ePACKET_ID.GS_BILLING_PERIODITEM_ADD_ACK, new GS_BILLING_PERIODITEM_ADD_ACK { result = 1, productIDX = 5 });
		Assert.Equal("The period item could not be given.", Client.LastMessage());
	}

	[Fact]
	public void BillingSetValuesAreKeptAndShownAgain()
	{
		Trade_CashStore_Dlg dlg = Client.Open<Trade_CashStore_Dlg>(G_ID.TRADE_CASHSTORE_DLG);
		// With the cash store dialog open, the period item values are shown there under their IDX.
		// The store item values are kept by CashStoreManager.
		Client.Send(ePACKET_ID.GS_BILLING_PERIODITEM_SET_NFY, new GS_BILLING_PERIODITEM_SET_NFY { IDX = 5, leftDate = 20, leftTime = 3600, isTodayRecv = 1 });
		Client.Send(ePACKET_ID.GS_BILLING_STOREITEM_SET_NFY, new GS_BILLING_STOREITEM_SET_NFY { IDX = 8, leftBuyCount = 2, leftResetTime = 600 });
		Assert.Equal(new long[] { 20, 3600, 1 }, dlg.m_kShown[5]);
		Assert.Equal(new long[] { 2, 600 }, NrTSingleton<CashStoreManager>.Instance.CashStore.m_kData[8]);
	}

	[Fact]
	public void StoreInfoInChunksKeepsBothAndRefreshesAtTheEnd()
	{
		StoreManager store = NrTSingleton<StoreManager>.Instance;
		// A buy count left from elsewhere must be gone after the new info arrives.
		store.m_kBuyCount[99] = 3;
		UIMgr.Instance.Close(G_ID.STORE_DLG);
		// The start chunk with bShowDLG opens the store dialog but shows nothing until the end
		// chunk.
		Client.Send(ePACKET_ID.GS_STORE_INFO_ACK, new GS_STORE_INFO_ACK { bStart = true, bShowDLG = true, i8Login = 1, i16BaseCount = 1, i16BuyCount = 1 },
			new STORE_ITEM_BASE_DATA { i64StoreID = 2 }, new STOREBUYCOUNT_INFO { i64StoreID = 2, i32BuyCount = 4 });
		Store_Dlg dlg = UIMgr.Instance.Get<Store_Dlg>(G_ID.STORE_DLG);
		Assert.True(dlg.m_bShow);
		Assert.Empty(dlg.m_kShown);
		int read = Client.Send(ePACKET_ID.GS_STORE_INFO_ACK, new GS_STORE_INFO_ACK { bEnd = true, i16BaseCount = 1, i16ItemVoucherDataCount = 1 },
			new STORE_ITEM_BASE_DATA { i64StoreID = 1 }, new ITEM_VOUCHER_DATA { i64StoreID = 1 });
		// A 14-byte header, a 20-byte base record and a 16-byte voucher record make 50.
		Assert.Equal(14 + 20 + 16, read);
		// Items from both chunks are shown together, and the buy counts hold only what this
		// exchange sent.
		Assert.Equal(new long[] { 1, 2 }, dlg.m_kShown.ConvertAll(s => s.i64StoreID));
		Assert.Equal(new long[] { 2 }, store.m_kBuyCount.Keys);
		Assert.Single(store.m_kItemVoucherData);

		Client.Open<Form>(G_ID.CASHSTORE_FREE_DLG);
		// A cash store start chunk leaves the free dialog open. The end chunk makes the first
		// chunk's item, 30, the recommended one, switches the store to the recommend tab and
		// closes the free dialog.
		Client.Send(ePACKET_ID.GS_CASHSTORE_INFO_ACK, new GS_CASHSTORE_INFO_ACK { bStart = true, i16BaseCount = 1 }, new CASHSTORE_ITEM_BASE_DATA { i64IDX = 30 });
		Assert.True(UIMgr.Instance.IsVisible(G_ID.CASHSTORE_FREE_DLG));
		Client.Send(ePACKET_ID.GS_CASHSTORE_INFO_ACK, new GS_CASHSTORE_INFO_ACK { bEnd = true, i16BaseCount = 1 }, new CASHSTORE_ITEM_BASE_DATA { i64IDX = 31 });
		Assert.Equal(30, MainRight_Dlg.m_kRecommandItem.i64IDX);
		Assert.Equal(Store_Dlg.TB_INDEX.CASH_RECOMMEND_INDEX, dlg.m_eTab);
		Assert.False(UIMgr.Instance.IsVisible(G_ID.CASHSTORE_FREE_DLG));
	}

	[Fact]
	public void ChallengeAckSetsThePlayersChallengesAndRefreshes()
	{
		// A fresh character info object keeps challenges set by other tests out.
		NrTSingleton<NrCharacterManager>.Instance.MyCharInfo = new NrMyCharInfo();
		UserChallengeInfo info = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserChallengeInfo();
		info.m_kChallenge[9] = new Challenge_Info { i16ChallengeUnique = 9 };
		int read = Client.Send(ePACKET_ID.GS_CHAR_CHALLENGE_GET_ACK, new GS_CHAR_CHALLENGE_GET_ACK { dailyInitializedTime = 1, monthlyInitializedTime = 2, weeklyInitializedTime = 3, challengeTotalNum = 2, achieveGroupNum = 1 },
			new Challenge_Info { i16ChallengeUnique = 4 }, new Challenge_Info { i16ChallengeUnique = 5 }, new UserChallengeInfo.CompleteInfo { i32GroupUnique = 7 });
		// A 28-byte header, two 10-byte challenge records and a 12-byte complete record make 60.
		Assert.Equal(28 + 2 * 10 + 12, read);
		// The initialize times are kept in daily, monthly, weekly order.
		Assert.Equal(new long[] { 1, 2, 3 }, info.m_i64InitializeTime);
		Assert.Equal(new short[] { 4, 5 }, NrTSingleton<ChallengeManager>.Instance.m_kChallenge.ConvertAll(c => c.i16ChallengeUnique));
		Assert.Equal(7, Assert.Single(info.m_kCompleteInfo).i32GroupUnique);
	}
}
