// The host's part: starts the client against the stand-in server, opens the four dialogs through
// UIMgr, plays a player's input and a server reply for each, runs a few frames and prints what the
// dialogs show and what the server received.
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME.ID;

public static class Program
{
	/// <summary>
	/// Copies the name into a 21-char array, the same length as the records' name fields. Packing
	/// then writes the field at its full fixed width.
	/// </summary>
	private static char[] Name(string name)
	{
		char[] chars = new char[21];
		TKString.StringChar(name, ref chars);
		return chars;
	}

	public static void Main()
	{
		// Receive handlers are registered before any reply is sent with GameServer.Send below.
		NrReceiveGame.RegisterReceivePacketFunction();
		// SendObject hands each packed request to Connection, so every request the dialogs make
		// reaches GameServer.Receive.
		SendPacket.GetInstance().Connection = GameServer.Receive;
		UIMgr ui = UIMgr.Instance;

		NewGuild_Mail_Dlg mail = ui.Open<NewGuild_Mail_Dlg>(G_ID.NEWGUILD_MAIL_DLG);
		mail.GetControl<UIInput>("TA_Text").value = "Meet at the gate";
		mail.GetControl<UITextButton>("BT_Finish").OnClick();
		// Count - 1 indexes the newest packet received, which is the mail request the Finish click
		// has just sent.
		System.Console.WriteLine("Mail sent: " + GameServer.Read<GS_NEWGUILD_MAILBOX_SEND_REQ>(GameServer.Received.Count - 1).szMessage.NEWString());

		NewGuild_Invite_Dlg invite = ui.Open<NewGuild_Invite_Dlg>(G_ID.NEWGUILD_INVITE_DLG);
		NEWGUILD_INVITE_LIST_INFO hana = new NEWGUILD_INVITE_LIST_INFO { i64CID = 7, szCharName = Name("Hana"), i64MilitaryPoint = 1234567, i32GovernmentLevel = 12, i32PortraitKind = 101 };
		NEWGUILD_INVITE_LIST_INFO joon = new NEWGUILD_INVITE_LIST_INFO { i64CID = 8, szCharName = Name("Joon"), i64MilitaryPoint = 500, i32GovernmentLevel = 3, i16JobID = 1 };
		// The ack's i32Count of 2 matches the two records that follow it inline.
		GameServer.Send((int)ePACKET_ID.GS_NEWGUILD_INVITELIST_GET_ACK, new GS_NEWGUILD_INVITELIST_GET_ACK { i32Count = 2 }, hana, joon);
		// The rows in Items are built by BindScrollView.Repostiion, one per datum added.
		foreach (LoopBaseItem row in invite.GetControl<BindScrollView>("NLB_InviteMemberList").Items)
		{
			System.Console.WriteLine("Invite row: {0}{1} power {2} lv {3} [{4}]", row.Get<UILabel>("La_PlayerName").text, row.Get<UILabel>("La_PlayerName_MG").text, row.Get<UILabel>("La_Player_Power").text, row.Get<UILabel>("La_UserLv").text, row.Get<UITextButton>("BT_Invite").text);
		}

		// The player's territory is set to (100, 100) before the hideout dialog opens.
		// WorldCellManager.CalcDistance would put the hideouts below at 5 and 10 cells away.
		UserTerritroyManager.m_kTerritoryInfo = new TERRITORY_INFO { i32PosX = 100, i32PosY = 100 };
		NewGuild_Hideout_Dlg hideout = ui.Open<NewGuild_Hideout_Dlg>(G_ID.NEWGUILD_HIDEOUT_DLG);
		((UnityForms.Button)hideout.GetControl("BT_Refresh")).OnClick();
		long now = Plugin_Common.GetCurTime();
		// Expiry times are built from the current time: now + 90 is still running and now - 5 has
		// already passed, so both states appear in the list.
		GameServer.Send((int)ePACKET_ID.GS_GUILD_HIDEOUT_LIST_GET_ACK, new PROTOCOL.GAME.GS_GUILD_HIDEOUT_LIST_GET_ACK { i32Count = 2 },
			new GUILD_HIDEOUT { HideoutUnique = 10, ExpireTime = now + 90, RemainedHp = 300, PosX = 103, PosY = 104, DiscoverName = Name("Hana") },
			new GUILD_HIDEOUT { HideoutUnique = 20, ExpireTime = now - 5, RemainedHp = 3000, PosX = 90, PosY = 100, DiscoverName = Name("Joon") });
		// A frame runs here, before the hideout rows are read.
		ui.Update();
		UnityForms.NewListBox list = (UnityForms.NewListBox)hideout.GetControl("NLB_HideoutList");
		for (int i = 0; i < list.Count; i++)
		{
			UIListItemContainer row = (UIListItemContainer)list.GetItem(i);
			// Elements are picked by position in the row container; the printout labels them in
			// the order 4, 6, 7, 5, 8, 2.
			System.Console.WriteLine("Hideout row: {0} at {1}, {2}, AP {3}, by {4}, {5}", ((UnityForms.Label)row.GetElement(4)).Text, ((UnityForms.Label)row.GetElement(6)).Text, ((UnityForms.Label)row.GetElement(7)).Text, ((UnityForms.Label)row.GetElement(5)).Text, ((UnityForms.Label)row.GetElement(8)).Text, ((UnityForms.Label)row.GetElement(2)).Text);
		}

		Colosseum_Main_DLG colosseum = ui.Open<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG);
		GS_COLOSSEUM_INFO_GET_ACK info = new GS_COLOSSEUM_INFO_GET_ACK { i32Ranking = 37, i32TotalRanking = 1000, i32BattleCount = 3, i32StaticBattleCount = 3, i32WinCount = 2, i32WorshipCount = 1 };
		// Only slot 0 of kGeneralInfo is set, which is why only the _0 general labels are printed
		// below.
		info.kGeneralInfo[0] = new COLOSSEUM_GENERAL_DETAIL_INFO { i32GeneralKind = 101, i32GeneralGrade = 3, i32GeneralLevel = 20, i32GeneralBP = 1500 };
		GameServer.Send((int)ePACKET_ID.GS_COLOSSEUM_INFO_GET_ACK, info);
		// The renew click comes before the enemy-info reply, so that reply follows a request from
		// the dialog.
		colosseum.GetControl<UITextButton>("Button_ListRenew").OnClick();
		// The three trailing records add up to the two counts, 1 ranker plus 2 random.
		GameServer.Send((int)ePACKET_ID.GS_COLOSSEUM_ENEMYINFO_GET_ACK, new GS_COLOSSEUM_ENEMYINFO_GET_ACK { i32RankerCount = 1, i32RandomCount = 2 },
			new COLOSSEUM_ENEMY_INFO { i64CID = 21, i32Ranking = 1, szCharName = Name("Champion"), i32GeneralBP = 98765, i32Contribute = 25 },
			new COLOSSEUM_ENEMY_INFO { i64CID = 22, i32Ranking = 40, szCharName = Name("Rival"), i32GeneralBP = 4000 },
			new COLOSSEUM_ENEMY_INFO { i64CID = 23, i32Ranking = 35, szCharName = Name("Neighbour"), i32GeneralBP = 4200 });
		ui.Update();
		foreach (string name in new string[] { "Label_MyRanking", "Label_ChallengeCount", "Label_BT_AP", "Label_WinLoseCount", "La_BpSum", "La_MyGenName_0", "La_MyGenLevel_0" })
		{
			System.Console.WriteLine("Colosseum {0}: {1}", name, colosseum.GetControl<UILabel>(name).text);
		}
		foreach (LoopBaseItem row in colosseum.GetControl<BindScrollView>("nlb_PVPUserList").Items)
		{
			System.Console.WriteLine("Opponent row: #{0} {1} BP {2}", row.Get<UILabel>("Label_Ranking").text, row.Get<UILabel>("Label_UserName").text, row.Get<UILabel>("Label_BP").text);
		}

		// Each key is the packet id taken from the header; casting it to ePACKET_ID prints its
		// name.
		foreach (System.Collections.Generic.KeyValuePair<int, byte[]> packet in GameServer.Received)
		{
			System.Console.WriteLine("Server received: {0} ({1} bytes)", (ePACKET_ID)packet.Key, packet.Value.Length);
		}
	}
}
