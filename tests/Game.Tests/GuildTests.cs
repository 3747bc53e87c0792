/*
 * Tests the guild mail and invite dialogs. Each dialog opens through Client.Open, gets the
 * server's answers through Client.Send, and is checked by its labels, the loading spinner and the
 * requests GameServer.Received collected. OpenInviteList builds the shared starting state, a list
 * of three candidates, which the search and invite tests then act on.
 */
using System.Linq;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME.ID;
using Xunit;

public class GuildTests
{
	[Fact]
	public void MailSendsTheTypedTextAndPlaysItsSounds()
	{
		NewGuild_Mail_Dlg dlg = Client.Open<NewGuild_Mail_Dlg>(G_ID.NEWGUILD_MAIL_DLG);
		Assert.Equal("UI_SFX/ETC/UI_OPEN", UnityEngine.AudioSource.Played.Last());
		UIInput text = dlg.GetControl<UIInput>("TA_Text");
		text.value = "Meet at the gate";
		dlg.GetControl<UITextButton>("BT_Finish").OnClick();
		// Two hundred characters go out as 127, the input's character limit, and sending leaves
		// the dialog open.
		text.value = new string('a', 200);
		dlg.GetControl<UITextButton>("BT_Finish").OnClick();
		Assert.Equal((int)ePACKET_ID.GS_NEWGUILD_MAILBOX_SEND_REQ, GameServer.Received[0].Key);
		Assert.Equal("Meet at the gate", GameServer.Read<GS_NEWGUILD_MAILBOX_SEND_REQ>(0).szMessage.NEWString());
		Assert.Equal(new string('a', 127), GameServer.Read<GS_NEWGUILD_MAILBOX_SEND_REQ>(1).szMessage.NEWString());
		Assert.True(UIMgr.Instance.IsVisible(G_ID.NEWGUILD_MAIL_DLG));
		dlg.GetControl<UITextButton>("BT_Write_Close").OnClick();
		Assert.False(UIMgr.Instance.IsVisible(G_ID.NEWGUILD_MAIL_DLG));
		Assert.Equal("UI_SFX/ETC/UI_CLOSE", UnityEngine.AudioSource.Played.Last());
	}

	/// <summary>
	/// The government level 1200 reads as "1,200". A portrait kind of 0 falls back to the country 1
	/// portrait, and any other kind uses its own.
	/// </summary>
	private static NEWGUILD_INVITE_LIST_INFO Candidate(long cid, string name, long point, short job, int portrait)
	{
		return new NEWGUILD_INVITE_LIST_INFO { i64CID = cid, szCharName = Client.Name(name), i64MilitaryPoint = point, i32GovernmentLevel = 1200, i16JobID = job, i32PortraitKind = portrait, byCountry = 1 };
	}

	private static System.Collections.Generic.List<LoopBaseItem> OpenInviteList()
	{
		// Clearing the invited users keeps an invite left by another test from changing this list.
		NrTSingleton<NewGuildManager>.Instance.m_kInvitedUser.Clear();
		NewGuild_Invite_Dlg dlg = Client.Open<NewGuild_Invite_Dlg>(G_ID.NEWGUILD_INVITE_DLG);
		Assert.Equal((int)ePACKET_ID.GS_NEWGUILD_INVITELIST_GET_REQ, GameServer.Received[0].Key);
		// Candidates arrive as Low, Top, Mid with points 300, 1234567, 500 and are shown ordered
		// by point, highest first.
		Client.Send(ePACKET_ID.GS_NEWGUILD_INVITELIST_GET_ACK, new GS_NEWGUILD_INVITELIST_GET_ACK { i32Count = 3 }, GuildTests.Candidate(1, "Low", 300, 0, 101), GuildTests.Candidate(2, "Top", 1234567, 1, 0), GuildTests.Candidate(3, "Mid", 500, 0, 0));
		return dlg.GetControl<BindScrollView>("NLB_InviteMemberList").Items;
	}

	[Fact]
	public void InviteListShowsCandidatesByMilitaryPoint()
	{
		System.Collections.Generic.List<LoopBaseItem> rows = GuildTests.OpenInviteList();
		Assert.Equal(new string[] { "1,234,567", "500", "300" }, rows.Select(row => row.Get<UILabel>("La_Player_Power").text));
		// Job 1 puts the name with a colored Marshal prefix in the MG label, leaves the plain name
		// label empty and shows the grade sprite. Job 0 keeps the plain label and hides the
		// sprite.
		Assert.Equal(new string[] { "[ff4040]Marshal Top", string.Empty, "1,200" }, new string[] { rows[0].Get<UILabel>("La_PlayerName_MG").text, rows[0].Get<UILabel>("La_PlayerName").text, rows[0].Get<UILabel>("La_UserLv").text });
		Assert.True(rows[0].Get<UISprite>("DT_MG").gameObject.activeSelf);
		Assert.Equal("Win_I_MGGrade1", rows[0].Get<UISprite>("DT_MG").spriteName);
		Assert.Equal("Mid", rows[1].Get<UILabel>("La_PlayerName").text);
		Assert.False(rows[1].Get<UISprite>("DT_MG").gameObject.activeSelf);
		Assert.Equal(new string[] { "port_nation_1_IMG_47x47", "port_101_IMG_47x47" }, new string[] { rows[1].Get<UITexture>("DT_Portrait").mainTexture.name, rows[2].Get<UITexture>("DT_Portrait").mainTexture.name });
		Assert.Equal("Invite", rows[2].Get<UITextButton>("BT_Invite").text);
	}

	[Fact]
	public void SearchSendsTheNameAndShowsTheOneFound()
	{
		GuildTests.OpenInviteList();
		NewGuild_Invite_Dlg dlg = UIMgr.Instance.Get<NewGuild_Invite_Dlg>(G_ID.NEWGUILD_INVITE_DLG);
		LoadingSpin_Dlg.Show_LoadingSpin(false);
		// With the name box empty, search sends nothing and leaves the spinner off.
		dlg.GetControl<UITextButton>("BT_SearchUser").OnClick();
		Assert.Single(GameServer.Received);
		Assert.False(LoadingSpin_Dlg.m_bShow);
		dlg.GetControl<UIInput>("TF_WriteUserName").value = "Ha/na?";
		// The slash and question mark are stripped before sending, and the spinner runs until the
		// answer arrives.
		dlg.GetControl<UITextButton>("BT_SearchUser").OnClick();
		Assert.Equal("Hana", GameServer.Read<GS_NEWGUILD_INVITE_SEARCH_REQ>(1).szCharName.NEWString());
		Assert.True(LoadingSpin_Dlg.m_bShow);
		// The search answer replaces the whole list with the one candidate found.
		Client.Send(ePACKET_ID.GS_NEWGUILD_INVITE_SEARCH_ACK, new GS_NEWGUILD_INVITE_SEARCH_ACK { kInfo = GuildTests.Candidate(9, "Hana", 10, 0, 0) });
		Assert.False(LoadingSpin_Dlg.m_bShow);
		Assert.Equal("Hana", dlg.GetControl<BindScrollView>("NLB_InviteMemberList").Items.Single().Get<UILabel>("La_PlayerName").text);
	}

	[Fact]
	public void InviteSendsTheRowsCandidateAndDropsItOnSuccess()
	{
		System.Collections.Generic.List<LoopBaseItem> rows = GuildTests.OpenInviteList();
		// After sorting by points, row 1 holds Mid, CID 3.
		rows[1].Get<UITextButton>("BT_Invite").OnClick();
		GS_NEWGUILD_INVITE_REQ request = GameServer.Read<GS_NEWGUILD_INVITE_REQ>(1);
		Assert.Equal(3L, request.i64TargetCID);
		Assert.Equal("Mid", request.szCharName.NEWString());
		Assert.True(LoadingSpin_Dlg.m_bShow);
		// A nonzero result leaves the candidate not invited. The zero-result ack then stops the
		// spinner and removes the row.
		Client.Send(ePACKET_ID.GS_NEWGUILD_INVITE_ACK, new GS_NEWGUILD_INVITE_ACK { i32Result = 1, i64TargetCID = 3 });
		Assert.False(NrTSingleton<NewGuildManager>.Instance.IsInvitedUser(3));
		Client.Send(ePACKET_ID.GS_NEWGUILD_INVITE_ACK, new GS_NEWGUILD_INVITE_ACK { i64TargetCID = 3 });
		Assert.False(LoadingSpin_Dlg.m_bShow);
		rows = UIMgr.Instance.Get<NewGuild_Invite_Dlg>(G_ID.NEWGUILD_INVITE_DLG).GetControl<BindScrollView>("NLB_InviteMemberList").Items;
		// Each name is read from whichever label holds it, with the prefix removed from the marked
		// one, so Top and Low remain.
		Assert.Equal(new string[] { "Top", "Low" }, rows.Select(row => row.Get<UILabel>("La_PlayerName_MG").text.Replace("[ff4040]Marshal ", string.Empty) + row.Get<UILabel>("La_PlayerName").text));
		UIMgr.Instance.Get<NewGuild_Invite_Dlg>(G_ID.NEWGUILD_INVITE_DLG).GetControl<UITextButton>("BT_Close").OnClick();
		Assert.False(UIMgr.Instance.IsVisible(G_ID.NEWGUILD_INVITE_DLG));
	}
}
