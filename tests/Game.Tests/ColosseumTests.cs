/*
 * Drives the colosseum dialog by feeding it server acks through Client.Send and pressing its
 * buttons. It then reads labels, sprites, effects, recorded sounds and the requests that
 * GameServer.Received collected. Each test starts from Open, which fixes the player's CID and
 * clears click locks so an earlier test does not leak into the next. Info sets the player's
 * standing, Enemies fills the opponent list and returns its rows, and Click presses a named button
 * on whichever colosseum dialog UIMgr currently holds.
 */
using System.Linq;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME.ID;
using Xunit;

public class ColosseumTests
{
	/// <summary>
	/// CID 500 is the player's own, so an opponent sent with CID 500 counts as the player in the
	/// start checks. Clearing lock ids 10 to 12 undoes any wait a previous test left. The battle
	/// test later clears id 11 alone to let Button_Start act again.
	/// </summary>
	private static Colosseum_Main_DLG Open()
	{
		NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_i64CID = 500;
		for (int lockID = 10; lockID <= 12; lockID++)
		{
			NrTSingleton<ButtonClickManager>.Instance.Set_ButtonTimeCheck(lockID, 0);
		}
		return Client.Open<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG);
	}

	/// <summary>
	/// The total ranking is 1000 here, so a rank reads as a share of it. CID 22 is listed as
	/// already worshipped, and the opponent test expects no worship button on that row. The sent
	/// ack is returned so a test can change a field and send it again.
	/// </summary>
	private static GS_COLOSSEUM_INFO_GET_ACK Info(int rank, int battles, int wins, int rewards)
	{
		GS_COLOSSEUM_INFO_GET_ACK info = new GS_COLOSSEUM_INFO_GET_ACK { i32Ranking = rank, i32TotalRanking = 1000, i32BattleCount = battles, i32StaticBattleCount = battles, i32WinCount = wins, i32DailyRewardCount = rewards, i32WorshipCount = 1 };
		info.i64WorshipCID[0] = 22;
		Client.Send(ePACKET_ID.GS_COLOSSEUM_INFO_GET_ACK, info);
		return info;
	}

	/// <summary>
	/// Every opponent shares guild 77 and BP 12345, so the worship request and the formatted
	/// "12,345" can be checked against fixed values. The name is "E" followed by the CID.
	/// </summary>
	private static COLOSSEUM_ENEMY_INFO Enemy(long cid, int rank)
	{
		return new COLOSSEUM_ENEMY_INFO { i64CID = cid, i32Ranking = rank, i64GuildID = 77, szCharName = Client.Name("E" + cid), i32GeneralBP = 12345, i32Contribute = 25 };
	}

	/// <summary>
	/// The ranker count marks how many leading records are rankers, and the rest count as random
	/// picks. For example, five enemies with three rankers give i32RandomCount 2, and a call with
	/// no enemies sends an empty list.
	/// </summary>
	private static System.Collections.Generic.List<LoopBaseItem> Enemies(int rankers, params COLOSSEUM_ENEMY_INFO[] enemies)
	{
		Client.Send(ePACKET_ID.GS_COLOSSEUM_ENEMYINFO_GET_ACK, new object[] { new GS_COLOSSEUM_ENEMYINFO_GET_ACK { i32RankerCount = rankers, i32RandomCount = enemies.Length - rankers } }.Concat(enemies).ToArray());
		return UIMgr.Instance.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG).GetControl<BindScrollView>("nlb_PVPUserList").Items;
	}

	private static void Click(string button)
	{
		UIMgr.Instance.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG).GetControl<UITextButton>(button).OnClick();
	}

	/// <summary>
	/// Opening must turn on the resource cache's remove stack, load three effects, silence the
	/// ambient sound, register the fight-ready music and send only the info request. Closing
	/// reverses each of these.
	/// </summary>
	[Fact]
	public void OpeningPreparesTheScreenAndClosingUndoesIt()
	{
		NrTSingleton<SeasonManager>.Instance.m_bAmbientPlaying = true;
		Colosseum_Main_DLG dlg = ColosseumTests.Open();
		Assert.True(Teldetec.Memory.ResourceCache.UseRemoveStack);
		Assert.Equal(3, NrTSingleton<ColosseumManager>.Instance.m_kEffectManager.m_kLoaded.Count);
		Assert.False(NrTSingleton<SeasonManager>.Instance.m_bAmbientPlaying);
		Assert.Contains("BGM/ETC/FIGHTREADY", NrTSingleton<BGM_Register>.Instance.m_kBGM.Values);
		Assert.Equal((int)ePACKET_ID.GS_COLOSSEUM_INFO_GET_REQ, GameServer.Received.Single().Key);
		ColosseumTests.Click("BT_Close");
		Assert.False(UIMgr.Instance.IsVisible(G_ID.COLOSSEUM_MAIN_DLG));
		Assert.Equal("UI_SFX/ETC/UI_CLOSE", UnityEngine.AudioSource.Played.Last());
		Assert.Equal("COLOSSEUM_MAIN_DLG/BT_Close", NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.m_kFired.Last());
		Assert.Empty(NrTSingleton<BGM_Register>.Instance.m_kBGM);
		Assert.True(NrTSingleton<SeasonManager>.Instance.m_bAmbientPlaying);
		Assert.False(Teldetec.Memory.ResourceCache.UseRemoveStack);
		// With ambient sound already off before opening, closing must leave it off, so the dialog
		// restores the earlier state instead of always turning it on.
		NrTSingleton<SeasonManager>.Instance.m_bAmbientPlaying = false;
		ColosseumTests.Open().Close();
		Assert.False(NrTSingleton<SeasonManager>.Instance.m_bAmbientPlaying);
	}

	[Fact]
	public void StandingShowsRankBattlesRewardAndGenerals()
	{
		Colosseum_Main_DLG dlg = ColosseumTests.Open();
		// Rank 13 of 1000 gives the 1.3% share. Three battles of five leave 2. Two wins out of
		// three battles give 1 loss and a 66% rate, cut down from 66.7 rather than rounded.
		GS_COLOSSEUM_INFO_GET_ACK info = new GS_COLOSSEUM_INFO_GET_ACK { i32Ranking = 13, i32TotalRanking = 1000, i32BattleCount = 3, i32StaticBattleCount = 3, i32WinCount = 2 };
		// The BP sum 2000 is 1500 plus 500 from the two generals, and grade 3 fills three of the
		// five star sprites.
		info.kGeneralInfo[0] = new COLOSSEUM_GENERAL_DETAIL_INFO { i32GeneralKind = 101, i32GeneralGrade = 3, i32GeneralLevel = 20, i32GeneralBP = 1500 };
		info.kGeneralInfo[1] = new COLOSSEUM_GENERAL_DETAIL_INFO { i32GeneralKind = 102, i32GeneralBP = 500 };
		Client.Send(ePACKET_ID.GS_COLOSSEUM_INFO_GET_ACK, info);
		string[] labels = { "Label_MyRanking", "Label_ChallengeCount", "Label_BT_AP", "Label_WinLoseCount", "La_BpSum", "La_MyGenName_0", "La_MyGenLevel_0" };
		Assert.Equal(new string[] { "Rank 13 (top 1.3%)", "3/5", "Battles left: 2", "2W 1L (win rate 66%)", "2000", "Aria", "Lv.20" }, labels.Select(name => dlg.GetControl<UILabel>(name).text));
		Assert.Equal(new string[] { "Win_I_Star", "Win_I_Star", "Win_I_Star", "Win_I_StarBG", "Win_I_StarBG" }, Enumerable.Range(0, 5).Select(i => dlg.GetControl<UISprite>("DT_MyGen_Star_0_" + i).spriteName));
		// Only two generals were sent, so the third name label stays hidden.
		Assert.False(dlg.GetControl<UILabel>("La_MyGenName_2").gameObject.activeSelf);
		// The reward button is off at three battles and again once one reward was taken. The
		// five-battle, no-reward case below turns it on.
		Assert.False(dlg.GetControl<UITextButton>("Button_ChallengeReward").isEnabled);
		// Seven battles read "2/5", rank 5 shows no share, the gold bar replaces the battles-left
		// label and the gold cost reads 4000. At exactly five battles the cost reads 1000.
		ColosseumTests.Info(5, 7, 0, 1);
		Assert.Equal(new string[] { "Rank 5", "2/5", "4000" }, new string[] { dlg.GetControl<UILabel>("Label_MyRanking").text, dlg.GetControl<UILabel>("Label_ChallengeCount").text, dlg.GetControl<UILabel>("Label_GoldCost").text });
		Assert.False(dlg.GetControl<UITextButton>("Button_ChallengeReward").isEnabled);
		Assert.True(dlg.GetControl<UISprite>("DrawTexture_GoldBar").gameObject.activeSelf);
		Assert.False(dlg.GetControl<UILabel>("Label_BT_AP").gameObject.activeSelf);
		ColosseumTests.Info(0, 5, 0, 0);
		Assert.Equal("1000", dlg.GetControl<UILabel>("Label_GoldCost").text);
		Assert.True(dlg.GetControl<UITextButton>("Button_ChallengeReward").isEnabled);
		// Both the reward effect and the square button effect are shown, the latter scaled to 1.3
		// on x.
		Assert.True(BaseEffectManager.GetInstance().m_kUnits.Last(unit => unit.m_strName == "Fx_Reward").GetEffect().activeSelf);
		Assert.True(BaseEffectManager.GetInstance().m_kUnits.Last(unit => unit.m_strName == "fx_UI_button_square01").GetEffect().activeSelf);
		Assert.Equal(1.3f, BaseEffectManager.GetInstance().m_kUnits.Last(unit => unit.m_strName == "fx_UI_button_square01").m_kLocalScale.x);
	}

	[Fact]
	public void OpponentsListRankersFirstWithWorshipWhereAllowed()
	{
		ColosseumTests.Open();
		// At rank 0 the list refresh is refused with a message and no list request.
		ColosseumTests.Info(0, 0, 0, 0);
		ColosseumTests.Click("Button_ListRenew");
		Assert.Equal("You cannot enter the colosseum yet.", Client.LastMessage());
		ColosseumTests.Info(37, 0, 0, 0);
		ColosseumTests.Click("Button_ListRenew");
		// A second press within the lock only shows the wait message, so exactly one list request
		// goes out.
		ColosseumTests.Click("Button_ListRenew");
		Assert.Equal("Please wait a moment.", Client.LastMessage());
		Assert.Single(GameServer.Received, packet => packet.Key == (int)ePACKET_ID.GS_COLOSSEUM_ENEMYINFO_GET_REQ);
		// Three rankers with ranks 2, 1, 3 come first in their arrival order, ahead of the two
		// random picks. The rank 3 row is the player's own CID 500.
		System.Collections.Generic.List<LoopBaseItem> rows = ColosseumTests.Enemies(3, ColosseumTests.Enemy(22, 2), ColosseumTests.Enemy(21, 1), ColosseumTests.Enemy(500, 3), ColosseumTests.Enemy(41, 40), ColosseumTests.Enemy(35, 35));
		Assert.Equal(new string[] { "2", "1", "3", "35", "40" }, rows.Select(row => row.Get<UILabel>("Label_Ranking").text));
		Assert.Equal(new string[] { "E21", "12,345" }, new string[] { rows[1].Get<UILabel>("Label_UserName").text, rows[1].Get<UILabel>("Label_BP").text });
		// Only CID 21 shows a worship button: it is a ranker that is neither the player nor listed
		// as worshipped.
		Assert.Equal(new bool[] { false, true, false, false, false }, rows.Select(row => row.Get<UITextButton>("Button_Worship").gameObject.activeSelf));
		Assert.Equal(new string[] { "1", "2" }, new string[] { rows[1].Get<UITextButton>("Button_Worship").text, rows[1].Get<UILabel>("La_WorshipCnt_0").text });
		// The second worship count label shows on the first ranker row and is hidden on the first
		// random row.
		Assert.True(rows[0].Get<UILabel>("La_WorshipCnt_1").gameObject.activeSelf);
		Assert.False(rows[3].Get<UILabel>("La_WorshipCnt_1").gameObject.activeSelf);
		Assert.Equal("bundle/pvp/pvp_mark_1_mobile.assetbundle", rows[1].Get<UITexture>("DT_RankMark").mainTexture.name);
		Assert.Equal("bundle/ui_image/pvp_bg_3_mobile.assetbundle", rows[3].Get<UITexture>("DrawTexture_BG01").mainTexture.name);
		Assert.False(UIMgr.Instance.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG).GetControl<UILabel>("Label_NewUserGuide").gameObject.activeSelf);
		// An empty list brings back the new-user guide that a filled list hid.
		ColosseumTests.Enemies(0);
		Assert.True(UIMgr.Instance.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG).GetControl<UILabel>("Label_NewUserGuide").gameObject.activeSelf);
	}

	[Fact]
	public void PickedOpponentShowsItsGeneralsAndStartsABattleWithinTheRules()
	{
		Colosseum_Main_DLG dlg = ColosseumTests.Open();
		GS_COLOSSEUM_INFO_GET_ACK info = ColosseumTests.Info(37, 0, 0, 0);
		// Starting with no pick only gives a message.
		ColosseumTests.Click("Button_Start");
		Assert.Equal("Pick an opponent first.", Client.LastMessage());
		System.Collections.Generic.List<LoopBaseItem> rows = ColosseumTests.Enemies(0, ColosseumTests.Enemy(23, 97), ColosseumTests.Enemy(24, 40));
		// Picking two rows in turn leaves only the second highlighted, while the last packet sent
		// still carries the first pick's CID and rank.
		rows[0].Click(rows[0]);
		rows[1].Click(rows[1]);
		Assert.Equal(new bool[] { false, true }, rows.Select(row => row.Get<UISprite>("DrawTexture_SelectUser").gameObject.activeSelf));
		GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ request = GameServer.Read<GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ>(GameServer.Received.Count - 1);
		Assert.Equal(new long[] { 23, 97 }, new long[] { request.i64CID, request.i32Ranking });
		string[] refusals = new string[3];
		// Each pass sends a detail ack, then the standing with byClosed equal to i/2 (0, 0, 1),
		// then presses Start. Rank 97 against the player's 37 is out of range, CID 500 is the
		// player, and the third pass is refused because of byClosed.
		long[][] details = { new long[] { 23, 97 }, new long[] { 500, 40 }, new long[] { 23, 40 } };
		for (int i = 0; i < 3; i++)
		{
			GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK detail = new GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK { kEnemyInfo = new COLOSSEUM_ENEMY_DETAIL_INFO { i64CID = details[i][0], i32Ranking = (int)details[i][1] } };
			detail.kGeneralInfo[0] = new COLOSSEUM_GENERAL_DETAIL_INFO { i32GeneralKind = 102 };
			Client.Send(ePACKET_ID.GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK, detail);
			info.byClosed = (byte)(i / 2);
			Client.Send(ePACKET_ID.GS_COLOSSEUM_INFO_GET_ACK, info);
			ColosseumTests.Click("Button_Start");
			refusals[i] = Client.LastMessage();
		}
		Assert.Equal("Bram", dlg.GetControl<UILabel>("La_EnemyGenName_0").text);
		Assert.Equal(new string[] { "That opponent is out of your rank range.", "You cannot challenge yourself.", "You cannot challenge from here now." }, refusals);
		info.byClosed = 0;
		Client.Send(ePACKET_ID.GS_COLOSSEUM_INFO_GET_ACK, info);
		// With an allowed pick, the first press asks the server for the battle enemy info. The
		// second press falls within the lock and only shows the wait message.
		ColosseumTests.Click("Button_Start");
		ColosseumTests.Click("Button_Start");
		Assert.Equal(23L, GameServer.Read<GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ>(GameServer.Received.Count - 1).i64CID);
		Assert.Single(GameServer.Received, packet => packet.Key == (int)ePACKET_ID.GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ);
		Assert.Equal("Please wait a moment.", Client.LastMessage());
		// Clearing lock 11 and raising the battle count to 5 makes the next start a paid one.
		NrTSingleton<ButtonClickManager>.Instance.Set_ButtonTimeCheck(11, 0);
		info.i32BattleCount = 5;
		Client.Send(ePACKET_ID.GS_COLOSSEUM_INFO_GET_ACK, info);
		// A count of 999 under item key 700001, one below the 1000 cost, gets the shortage notice.
		// A count of 1000 opens the buy box instead.
		NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kItemCount[700001] = 999;
		ColosseumTests.Click("Button_Start");
		Assert.Equal("Not enough gold.", UIMgr.Instance.Get<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_MOBILE_DLG).m_strMessage[0]);
		NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kItemCount[700001] = 1000;
		ColosseumTests.Click("Button_Start");
		MsgBox_Buy_Dlg box = UIMgr.Instance.Get<MsgBox_Buy_Dlg>(G_ID.BUY_CASH_DLG);
		Assert.Equal(new object[] { "Spend gold for another battle?", "Extra battle", 1000, true }, new object[] { box.m_strMessage, box.m_strTitle, box.m_i32Cost, box.m_bShow });
		// The box sends nothing by itself. The request goes out only when OK is pressed, which
		// also hides the box.
		Assert.Single(GameServer.Received, packet => packet.Key == (int)ePACKET_ID.GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ);
		box.m_BT_OK.OnClick();
		Assert.Equal(2, GameServer.Received.Count(packet => packet.Key == (int)ePACKET_ID.GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ));
		Assert.False(UIMgr.Instance.IsVisible(G_ID.BUY_CASH_DLG));
	}

	[Fact]
	public void WorshipRewardAndOtherScreens()
	{
		ColosseumTests.Open();
		// Five battles with no reward taken enable the reward button used below.
		ColosseumTests.Info(37, 5, 0, 0);
		System.Collections.Generic.List<LoopBaseItem> rows = ColosseumTests.Enemies(1, ColosseumTests.Enemy(21, 1));
		rows[0].Get<UITextButton>("Button_Worship").OnClick();
		// A second worship press sends no second request.
		rows[0].Get<UITextButton>("Button_Worship").OnClick();
		Assert.Single(GameServer.Received, packet => packet.Key == (int)ePACKET_ID.GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ);
		GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ worship = GameServer.Read<GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ>(GameServer.Received.Count - 1);
		// The worship request carries the row's CID and rank and the guild id set in Enemy.
		Assert.Equal(new long[] { 21, 1, 77 }, new long[] { worship.i64CID, worship.i32Ranking, worship.i64GuildID });
		ColosseumTests.Click("Button_ChallengeReward");
		Assert.Equal((int)ePACKET_ID.GS_COLOSSEUM_DAILY_REWARD_SET_REQ, GameServer.Received.Last().Key);
		// These four buttons open the ranking dialog on its PVP tab and the ranking reward,
		// history and general select dialogs. The last one is also reported as a form button
		// click.
		ColosseumTests.Click("Button_Ranking");
		ColosseumTests.Click("Button_RankReward");
		ColosseumTests.Click("Button_BattleLog");
		ColosseumTests.Click("Button_GenSet");
		Assert.Equal(eRankingType.RANKINGTYPE_PVP, UIMgr.Instance.Get<DLG_Ranking>(G_ID.RANKING_DLG).m_eToggleType);
		Assert.True(UIMgr.Instance.IsVisible(G_ID.COLOSSEUM_RANKING_REWARD_DLG) && UIMgr.Instance.IsVisible(G_ID.COLOSSEUM_HISTORY_DLG) && UIMgr.Instance.IsVisible(G_ID.COLOSSEUM_GENERALSELECT_DLG));
		Assert.Equal("COLOSSEUM_MAIN_DLG/Button_GenSet", NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.m_kFired.Last());
	}
}
