/*
 * Tests the hideout dialog. Open fixes the player's territory at (100, 100), SendList delivers a
 * hideout list ack, and the assertions read row elements through Text or from the list directly.
 * Distances, timers and the go action all come from each hideout's position and expiry, measured
 * against that territory and the current time.
 */
using Protocol.Plugin.Define;
using PROTOCOL.GAME.ID;
using UnityForms;
using Xunit;

public class HideoutTests
{
	private static NewGuild_Hideout_Dlg Open()
	{
		// Distances shown in the list are measured from this position.
		UserTerritroyManager.m_kTerritoryInfo = new TERRITORY_INFO { i32PosX = 100, i32PosY = 100 };
		return Client.Open<NewGuild_Hideout_Dlg>(G_ID.NEWGUILD_HIDEOUT_DLG);
	}

	private static GUILD_HIDEOUT Hideout(int unique, long expireIn, int x)
	{
		// Expiry is set relative to now, so a negative expireIn gives an already expired hideout.
		return new GUILD_HIDEOUT { HideoutUnique = unique, ExpireTime = Plugin_Common.GetCurTime() + expireIn, RemainedHp = 300, PosX = x, PosY = 104, DiscoverName = Client.Name("Hana") };
	}

	private static void SendList(params GUILD_HIDEOUT[] hideouts)
	{
		// Records start with a count header, followed by one record per hideout. With no hideouts,
		// only the header with count 0 goes out.
		object[] records = new object[hideouts.Length + 1];
		records[0] = new PROTOCOL.GAME.GS_GUILD_HIDEOUT_LIST_GET_ACK { i32Count = hideouts.Length };
		hideouts.CopyTo(records, 1);
		Client.Send(ePACKET_ID.GS_GUILD_HIDEOUT_LIST_GET_ACK, records);
	}

	private static string Text(NewGuild_Hideout_Dlg dlg, int row, int element)
	{
		// The tests below read element 2 as the timer, 4 as the name, 6 as the position, 7 as the
		// distance and 8 as the finder.
		return ((Label)((UIListItemContainer)((NewListBox)dlg.GetControl("NLB_HideoutList")).GetItem(row)).GetElement(element)).Text;
	}

	[Fact]
	public void OpeningSetsTheViewAndShowsTheEmptyLabel()
	{
		NewGuild_Hideout_Dlg dlg = HideoutTests.Open();
		Assert.Equal("territory_general_bg", ((UnityEngine.Object)((DrawTexture)dlg.GetControl("DT_PubBG")).Image).name);
		DropDownList sort = (DropDownList)dlg.GetControl("DDL_Sort");
		// There are eight sort choices, and the first is picked by default. With no list yet, the
		// empty label shows.
		Assert.Equal(8, sort.Items.Count);
		Assert.Equal("[ffffff] Grade (low first)", sort.Items[2].Columns[0]);
		Assert.Equal(0, sort.SelectIndex);
		Assert.True(((Label)dlg.GetControl("La_ListEmpty")).Visible);
	}

	[Fact]
	public void ListShowsKnownHideoutsAndCountsDown()
	{
		NewGuild_Hideout_Dlg dlg = HideoutTests.Open();
		// The spinner is turned on so the test can see the list ack turn it off.
		LoadingSpin_Dlg.Show_LoadingSpin(true);
		HideoutTests.SendList(HideoutTests.Hideout(10, 90, 103), HideoutTests.Hideout(20, -5, 90), HideoutTests.Hideout(99, 60, 100));
		UIMgr.Instance.Update();
		Assert.False(LoadingSpin_Dlg.m_bShow);
		// Three hideouts are sent but only two rows are made: unique 99 gets none.
		Assert.Equal(2, ((NewListBox)dlg.GetControl("NLB_HideoutList")).Count);
		// The unique 20 hideout at (90, 104) lies sqrt(10² + 4²), about 10.77, from (100, 100),
		// shown as 10.8. Its negative expiry reads Time over, yet it stays listed.
		Assert.Equal(new string[] { "Iron Fort", "(90, 104)", "10.8 away", "10", "Time over" }, new string[] { Text(dlg, 1, 4), Text(dlg, 1, 6), Text(dlg, 1, 7), Text(dlg, 1, 5), Text(dlg, 1, 2) });
		// The hideout at (103, 104) lies sqrt(3² + 4²) = 5.0 away.
		Assert.Equal(new string[] { "Bandit Camp", "5.0 away", "Hana" }, new string[] { Text(dlg, 0, 4), Text(dlg, 0, 7), Text(dlg, 0, 8) });
		// Ninety seconds left reads 00:01:30, or 00:01:29 if a second has passed.
		Assert.Contains(Text(dlg, 0, 2), new string[] { "00:01:30", "00:01:29" });
		UIListItemContainer row = (UIListItemContainer)((NewListBox)dlg.GetControl("NLB_HideoutList")).GetItem(0);
		Assert.Equal("UI/Rank_C", ((UIBaseInfoLoder)((DrawTexture)row.GetElement(1)).Image).Material);
		Assert.Equal("port_901_IMG_47x47", ((UnityEngine.Object)((DrawTexture)row.GetElement(3)).Image).name);
		Assert.Equal(0.25f, (float)((Label)row.GetElement(10)).Data);
		// An empty list shows the empty label and removes every row.
		HideoutTests.SendList();
		Assert.True(((Label)dlg.GetControl("La_ListEmpty")).Visible);
		Assert.Equal(0, ((NewListBox)dlg.GetControl("NLB_HideoutList")).Count);
	}

	[Fact]
	public void PickedSortOrdersTheRowsAndALaterListKeepsIt()
	{
		NewGuild_Hideout_Dlg dlg = HideoutTests.Open();
		HideoutTests.SendList(HideoutTests.Hideout(30, 50, 101), HideoutTests.Hideout(10, 90, 103), HideoutTests.Hideout(20, 70, 90));
		// Sent as 30, 10, 20, the rows come back in a default order other than arrival order.
		Assert.Equal(new string[] { "Bandit Camp", "Iron Fort", "Old Hut" }, new string[] { Text(dlg, 0, 4), Text(dlg, 1, 4), Text(dlg, 2, 4) });
		((DropDownList)dlg.GetControl("DDL_Sort")).Pick(2);
		// Choice 2 sorts by grade, lowest first.
		Assert.Equal(new string[] { "Old Hut", "Bandit Camp", "Iron Fort" }, new string[] { Text(dlg, 0, 4), Text(dlg, 1, 4), Text(dlg, 2, 4) });
		// A later list is sorted by the choice already picked.
		HideoutTests.SendList(HideoutTests.Hideout(20, 70, 90), HideoutTests.Hideout(30, 50, 101));
		Assert.Equal(new string[] { "Old Hut", "Iron Fort" }, new string[] { Text(dlg, 0, 4), Text(dlg, 1, 4) });
	}

	[Fact]
	public void RefreshSendsTheRequestAndLocksTheButtonForTenSeconds()
	{
		NewGuild_Hideout_Dlg dlg = HideoutTests.Open();
		Button refresh = (Button)dlg.GetControl("BT_Refresh");
		// Refresh sends one request, shows the spinner and greys the button. A second press sends
		// nothing.
		refresh.OnClick();
		UIMgr.Instance.Update();
		Assert.Equal(200157, GameServer.Received[0].Key);
		Assert.True(LoadingSpin_Dlg.m_bShow);
		Assert.False(refresh.controlIsEnabled);
		Assert.Equal("Win_B_common03", refresh.Texture);
		refresh.OnClick();
		Assert.Single(GameServer.Received);
		// RefreshableTime is private, so reflection reads it to check the ten-second lock. The
		// test then moves it to now so the next update re-enables the button.
		System.Reflection.FieldInfo refreshableTime = typeof(NewGuild_Hideout_Dlg).GetField("RefreshableTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Assert.InRange(((System.DateTime)refreshableTime.GetValue(dlg) - System.DateTime.Now).TotalSeconds, 9, 11);
		refreshableTime.SetValue(dlg, System.DateTime.Now);
		UIMgr.Instance.Update();
		Assert.True(refresh.controlIsEnabled);
		Assert.Equal("Win_B_common06", refresh.Texture);
	}

	[Fact]
	public void GoMovesToTheHideoutAndClosesBothDialogs()
	{
		// The same go action runs once from the territory scene and once from the world scene.
		foreach (Teldetec.Framework.Stage.Scene.Type scene in new Teldetec.Framework.Stage.Scene.Type[] { Teldetec.Framework.Stage.Scene.Type.TERRITORY, Teldetec.Framework.Stage.Scene.Type.WORLD })
		{
			Teldetec.Framework.Stage.Scene.CurScene = scene;
			// WORLDCHECK and the view position are reset on each pass so the checks reflect only
			// that pass. The HUD and the second hideout dialog are opened so their closing can be
			// checked.
			NrTSingleton<BookMarkManager>.Instance.WORLDCHECK = false;
			NrTSingleton<WorldCellManager>.Instance.m_iViewPosX = 0;
			UIMgr.Instance.Open<Hud_Dlg>(G_ID.HUD_DLG);
			UIMgr.Instance.Open<Form>(G_ID.NEWGUILD_HIDEOUT2_DLG);
			NewGuild_Hideout_Dlg dlg = HideoutTests.Open();
			HideoutTests.SendList(HideoutTests.Hideout(10, 90, 103));
			((Button)((UIListItemContainer)((NewListBox)dlg.GetControl("NLB_HideoutList")).GetItem(0)).GetElement(11)).OnClick();
			// The bookmark gets the hideout's (103, 104) and the view moves to x 103. The scene
			// ends as WORLD either way, but WORLDCHECK is set only when the pass started in the
			// world scene.
			Assert.Equal(new int[] { 103, 104, 103 }, new int[] { NrTSingleton<BookMarkManager>.Instance.POS_X, NrTSingleton<BookMarkManager>.Instance.POS_Y, NrTSingleton<WorldCellManager>.Instance.m_iViewPosX });
			Assert.Equal(Teldetec.Framework.Stage.Scene.Type.WORLD, Teldetec.Framework.Stage.Scene.CurScene);
			Assert.Equal(scene == Teldetec.Framework.Stage.Scene.Type.WORLD, NrTSingleton<BookMarkManager>.Instance.WORLDCHECK);
			Assert.False(UIMgr.Instance.IsVisible(G_ID.NEWGUILD_HIDEOUT_DLG) || UIMgr.Instance.IsVisible(G_ID.NEWGUILD_HIDEOUT2_DLG));
		}
	}

	[Fact]
	public void ScrollingFillsRowsPastTheReuseLimit()
	{
		NewGuild_Hideout_Dlg dlg = HideoutTests.Open();
		NewListBox list = (NewListBox)dlg.GetControl("NLB_HideoutList");
		// Seven hideouts are sent: six with unique 10 and one with unique 30, which sorts last.
		HideoutTests.SendList(HideoutTests.Hideout(10, 1, 1), HideoutTests.Hideout(10, 2, 1), HideoutTests.Hideout(10, 3, 1), HideoutTests.Hideout(10, 4, 1), HideoutTests.Hideout(10, 5, 1), HideoutTests.Hideout(10, 6, 1), HideoutTests.Hideout(30, 0, 1));
		// The list keeps only ReUseCount rows. Scrolling by 6 refills the first row with the
		// seventh hideout.
		Assert.Equal(list.ReUseCount, list.Count);
		list.Scroll(6);
		Assert.Equal("Old Hut", Text(dlg, 0, 4));
	}
}
