/*
 * Tests that feed territory server packets through Client.Send and check the client state each
 * handler leaves behind: the building map, work cells, scheduled local pushes, played sounds, open
 * dialogs and ad event trackers. The tests read and write static managers shared between them, so
 * some first close the general select dialog, clear the building map or schedule a push, and only
 * then check the change. Most tests send a packet that succeeds, then one with a nonzero
 * i32Result, and check the message shown and what stayed unchanged.
 */
using System.Linq;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;
using UnityEngine;
using Xunit;

public class TerritoryTests
{
	/// <summary>
	/// Builds a Building with time and general defaulting to 0, so a packet made with the defaults
	/// carries no work time and no assigned general.
	/// </summary>
	static Building NewBuilding(long id, long kind, int cell, int lv, long time = 0L, long general = 0L)
	{
		return new Building { BuildingID = id, Building_Unique = kind, Cellpos = cell, Level = lv, BuildingTime = time, WorkGeneralID = general };
	}

	/// <summary>
	/// Returns the first message line of the notify dialog, where the handlers put the gain and
	/// level-up texts.
	/// </summary>
	static string Notified()
	{
		return UIMgr.Instance.Get<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_MOBILE_DLG).m_strMessage[0];
	}

	static DLG_Territory_General_Select GeneralSelect()
	{
		return UIMgr.Instance.Get<DLG_Territory_General_Select>(G_ID.TERRITORY_GENERAL_SELECT);
	}

	[Fact]
	public void BuildingUpgradeStartsFinishesOrFails()
	{
		DLG_TerritoryMain castle = Client.Open<DLG_TerritoryMain>(G_ID.CASTLE_DLG);
		UIMgr.Instance.Close(G_ID.TERRITORY_GENERAL_SELECT);
		// The push option is set before the first send, and the check on Scheduled[7] is made with
		// it in place.
		System_Config_Dlg.m_ePushOption = System_Config_Dlg.PushOption.MakeEnd;
		Client.Send(ePACKET_ID.GS_TERRITORY_BUILDING_UPGRADE_ACK, new GS_TERRITORY_BUILDING_UPGRADE_ACK { i32Cellpos = 7, i32WorkPos = 2, Building = NewBuilding(801, 3000, 7, 2, 3600, 55) });
		Assert.Equal(7, Common_Building_Manager.m_kBuilding[801].Cellpos);
		// i32WorkPos is the work slot index: slot 2 must now hold cell 7, not the building ID.
		Assert.Equal(7, UserTerritroyManager.m_kWorkCell[2]);
		Assert.Equal("Workshop Lv2 is finished.", DeviceNotification.Scheduled[7]);
		Assert.Equal("UI_SFX/DOMESTIC/BUILD_START", AudioSource.Played.Last());
		Assert.Equal(7, GeneralSelect().m_i32CellPos);
		Assert.Equal(55, GeneralSelect().m_i64GeneralID);

		// Resets the recorded castle level to 0 so the Lv5 packet below counts as a new level and
		// is reported to the ad trackers and the achievement manager.
		NrTSingleton<AchievementManager>.Instance.m_i32CastleLevel = 0;
		Client.Send(ePACKET_ID.GS_TERRITORY_BUILDING_UPGRADE_ACK, new GS_TERRITORY_BUILDING_UPGRADE_ACK { i32Cellpos = 1, i32WorkPos = 1, Building = NewBuilding(800, 1000, 1, 5) });
		Assert.Equal("fx_building_levelup", castle.m_kEffect[1].m_strName);
		Assert.Equal("Castle reached Lv5.", Notified());
		Assert.Equal("UI_SFX/DOMESTIC/BUILD_COMPLETE", AudioSource.Played.Last());
		Assert.Equal("castle_5", IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Events.Last());
		Assert.Equal("castle_5", AdBrixPluginIOS.Events.Last());
		Assert.Equal("castle_5", NrTSingleton<TapjoyEventManager>.Instance.m_kPlacement.Last());
		Assert.Equal(5, NrTSingleton<AchievementManager>.Instance.m_i32CastleLevel);

		// A failing result for the same cell must drop the push scheduled for cell 7 by the first
		// send.
		Client.Send(ePACKET_ID.GS_TERRITORY_BUILDING_UPGRADE_ACK, new GS_TERRITORY_BUILDING_UPGRADE_ACK { i32Result = 9001, i32Cellpos = 7, Building = NewBuilding(801, 3000, 7, 2) });
		Assert.Equal("This cell cannot be built on.", Client.LastMessage());
		Assert.False(DeviceNotification.Scheduled.ContainsKey(7));
	}

	[Fact]
	public void ConscriptionStartStoresOrCancelsPush()
	{
		// Closing the dialog first means the general ID read below can only come from this packet.
		UIMgr.Instance.Close(G_ID.TERRITORY_GENERAL_SELECT);
		Client.Send(ePACKET_ID.GS_TERRITORY_CONSCRIPTION_START_ACK, new GS_TERRITORY_CONSCRIPTION_START_ACK { Building = NewBuilding(802, 1700, 4, 1, 600, 66) });
		Assert.Equal(4, Common_Building_Manager.m_kBuilding[802].Cellpos);
		Assert.Equal("UI_SFX/DOMESTIC/CONSCRIPTION_START", AudioSource.Played.Last());
		Assert.Equal(66, GeneralSelect().m_i64GeneralID);

		// Schedules a push at cell 4 so the failing packet can be seen removing it.
		NrUtil.SendLocalPush(4, 600, "done");
		Client.Send(ePACKET_ID.GS_TERRITORY_CONSCRIPTION_START_ACK, new GS_TERRITORY_CONSCRIPTION_START_ACK { i32Result = 9011, Building = NewBuilding(802, 1700, 4, 1) });
		Assert.Equal("The conditions are not met.", Client.LastMessage());
		Assert.False(DeviceNotification.Scheduled.ContainsKey(4));
	}

	[Fact]
	public void GetSoldierReportsTheGainAndCountsByWeapon()
	{
		DLG_TerritoryMain castle = Client.Open<DLG_TerritoryMain>(G_ID.CASTLE_DLG);
		NrSoldierList list = new NrSoldierList();
		NrTSingleton<NrCharacterManager>.Instance.GetChar(1).GetPersonInfo().m_kSoldierList = list;
		list.Add(new SOLDIER_INFO { Sol_Kind = 1, Sol_Cnt = 40 });
		list.Add(new SOLDIER_INFO { Sol_Kind = 4, Sol_Cnt = 10 });
		// The list held 40 of kind 1 and the packet reports 55, so the notice shows the gain 55 -
		// 40 = 15 and the stored count becomes the packet's total, not 40 + 55.
		Client.Send(ePACKET_ID.GS_TERRITORY_GET_SOLDIER_ACK, new GS_TERRITORY_GET_SOLDIER_ACK { i32SolKind = 1, i32Sol_Num = 55, Building = NewBuilding(803, 1700, 4, 1) });
		Assert.Equal("15 Swordsman are ready.", Notified());
		Assert.Equal(55, list.GetSolCount(1));
		// 65 is the 55 of kind 1 plus the 10 of kind 4 already in the list.
		Assert.Equal(65, castle.assemblyAreaManager.m_kMoveUnit[eSOLDIER_WEAPON_TYPE.SWORD]);

		// Kind 3 was not in the list, so the whole 20 is the gain, and the notice is worded
		// differently from the first send.
		Client.Send(ePACKET_ID.GS_TERRITORY_GET_SOLDIER_ACK, new GS_TERRITORY_GET_SOLDIER_ACK { i32SolKind = 3, i32Sol_Num = 20, Building = NewBuilding(804, 3000, 9, 1) });
		Assert.Equal("20 Archer joined.", Notified());
		Assert.Equal(20, list.GetSolCount(3));

		// A failing result leaves the kind 1 count at 55 despite i32Sol_Num = 99.
		Client.Send(ePACKET_ID.GS_TERRITORY_GET_SOLDIER_ACK, new GS_TERRITORY_GET_SOLDIER_ACK { i32Result = 20, i32SolKind = 1, i32Sol_Num = 99 });
		Assert.Equal("The barracks are full.", Client.LastMessage());
		Assert.Equal(55, list.GetSolCount(1));
	}

	[Fact]
	public void GeneralSetAssignsTheGeneralOrReportsTheResult()
	{
		DLG_TerritoryMain castle = Client.Open<DLG_TerritoryMain>(G_ID.CASTLE_DLG);
		General_List_Dlg generals = Client.Open<General_List_Dlg>(G_ID.GENERAL_INFO_DLG);
		// The general ID appears in the packet and in the building, and the test checks that both
		// the building map and the castle's per-cell general slot 5 get 77.
		Client.Send(ePACKET_ID.GS_TERRITORY_BUILDING_GENERAL_SET_ACK, new GS_TERRITORY_BUILDING_GENERAL_SET_ACK { i32CellPos = 5, i64GeneralID = 77, Building = NewBuilding(805, 2000, 5, 1, 0, 77) });
		Assert.Equal(77, Common_Building_Manager.m_kBuilding[805].WorkGeneralID);
		Assert.Equal(77, castle.m_kGeneral[5]);
		Assert.Equal("UI_SFX/DOMESTIC/CONSCRIPTION_START", AudioSource.Played.Last());
		Assert.Equal(5, GeneralSelect().m_i32CellPos);

		// Result 9 gets the generic " result : 9" text, with its leading space, and re-enables the
		// general list's clear button.
		Client.Send(ePACKET_ID.GS_TERRITORY_BUILDING_GENERAL_SET_ACK, new GS_TERRITORY_BUILDING_GENERAL_SET_ACK { i32Result = 9, i32CellPos = 5 });
		Assert.Equal(" result : 9", Client.LastMessage());
		Assert.True(generals.m_bClearButtonEnabled);
	}

	[Fact]
	public void UseGoldFinishesTheWorkOrReportsMissingGold()
	{
		DLG_TerritoryMain castle = Client.Open<DLG_TerritoryMain>(G_ID.CASTLE_DLG);
		// A push pending at cell 3 must be cancelled once gold finishes the work there.
		NrUtil.SendLocalPush(3, 600, "done");
		Client.Send(ePACKET_ID.GS_TERRITORY_USE_GOLD_ACK, new GS_TERRITORY_USE_GOLD_ACK { i32Work_Type = 1, Building = NewBuilding(806, 3000, 3, 4) });
		Assert.False(DeviceNotification.Scheduled.ContainsKey(3));
		// Work type 1 maps to work slot 1, which now points at cell 3.
		Assert.Equal(3, UserTerritroyManager.m_kWorkCell[1]);
		Assert.Contains(3, castle.m_kFreeComplete);
		Assert.Equal(806, castle.factoryManager.m_kFactory[3].BuildingID);
		Assert.Equal("Workshop reached Lv4.", Notified());
		Assert.Equal("UI_SFX/DOMESTIC/BUILD_COMPLETE", AudioSource.Played.Last());

		Client.Send(ePACKET_ID.GS_TERRITORY_USE_GOLD_ACK, new GS_TERRITORY_USE_GOLD_ACK { i32Result = 6 });
		Assert.Equal("Not enough Gold.", Client.LastMessage());
	}

	[Fact]
	public void StatusUpdateGoesToTheFreeBuildWaitWhileActive()
	{
		// Seeds building 807 so the status packets have a building to update.
		Common_Building_Manager.Set_BuildingInfo_Reset(NewBuilding(807, 2000, 6, 1));
		TerritoryFreeBuildWait.IsActive = false;
		Client.Send(ePACKET_ID.GS_BUILDING_STATUS_UPDATE_NFY, new GS_BUILDING_STATUS_UPDATE_NFY { i64BuildingID = 807, ui8BuildingStatus = 3 });
		Assert.Equal(3, Common_Building_Manager.m_kBuilding[807].BuildingStatus);

		// While the free build wait is active the packet status goes to the wait screen and the
		// stored building keeps its status 3.
		TerritoryFreeBuildWait.IsActive = true;
		Client.Send(ePACKET_ID.GS_BUILDING_STATUS_UPDATE_NFY, new GS_BUILDING_STATUS_UPDATE_NFY { i64BuildingID = 807, ui8BuildingStatus = 1 });
		Assert.Equal(3, Common_Building_Manager.m_kBuilding[807].BuildingStatus);
		Assert.Equal(1, TerritoryFreeBuildWait.m_ui8BuildingStatus);
	}

	[Fact]
	public void TerritoryBuildingDeleteStartsTheWorkOrReportsBusy()
	{
		DLG_TerritoryMain castle = Client.Open<DLG_TerritoryMain>(G_ID.CASTLE_DLG);
		// Work type 3 is the slot index: slot 3 now holds cell 2, and the 300 s work time is
		// stored on the building.
		Client.Send(ePACKET_ID.GS_TERRITORY_BUILDING_DELETE_ACK, new GS_TERRITORY_BUILDING_DELETE_ACK { i32Work_Type = 3, Building = NewBuilding(808, 1700, 2, 2, 300) });
		Assert.Equal(300, Common_Building_Manager.m_kBuilding[808].BuildingTime);
		Assert.Equal(2, UserTerritroyManager.m_kWorkCell[3]);
		Assert.Equal("UI_SFX/DOMESTIC/BUILD_START", AudioSource.Played.Last());
		Assert.True(castle.m_kButtonVisible[2]);

		Client.Send(ePACKET_ID.GS_TERRITORY_BUILDING_DELETE_ACK, new GS_TERRITORY_BUILDING_DELETE_ACK { i32Result = 17 });
		Assert.Equal("The building is busy.", Client.LastMessage());
	}

	[Fact]
	public void BuildingDeleteRemovesTheBuildingAndItsEffect()
	{
		DLG_TerritoryMain castle = Client.Open<DLG_TerritoryMain>(G_ID.CASTLE_DLG);
		// Clearing the map makes the maximum soldier count depend only on the two buildings added
		// here.
		Common_Building_Manager.m_kBuilding.Clear();
		Common_Building_Manager.Set_BuildingInfo_Reset(NewBuilding(809, 2000, 8, 2));
		Common_Building_Manager.Set_BuildingInfo_Reset(NewBuilding(810, 1700, 9, 3));
		// Instant effects are keyed by cell number joined to the effect name, so cell 8's work
		// effect is "8fx_building_work".
		BaseEffectManager.GetInstance().m_kInstantEffects["8fx_building_work"] = new BaseEffect();
		// A nonzero result must leave both the building and its effect in place.
		Client.Send(ePACKET_ID.GS_BUILDING_DELETE_NFY, new GS_BUILDING_DELETE_NFY { i32Result = 1, i32Cellpos = 8, i64BuildingID = 809, i32BuildingUnique = 2000 });
		Assert.True(Common_Building_Manager.m_kBuilding.ContainsKey(809));
		Assert.True(BaseEffectManager.GetInstance().m_kInstantEffects.ContainsKey("8fx_building_work"));

		Client.Send(ePACKET_ID.GS_BUILDING_DELETE_NFY, new GS_BUILDING_DELETE_NFY { i32Cellpos = 8, i64BuildingID = 809, i32BuildingUnique = 2000 });
		Assert.False(Common_Building_Manager.m_kBuilding.ContainsKey(809));
		Assert.False(BaseEffectManager.GetInstance().m_kInstantEffects.ContainsKey("8fx_building_work"));
		Assert.Null(castle.m_kButtonFunc[8]);
		Assert.Equal(0, castle.m_kLevelPanel[8]);
		Assert.Equal("fx_building_demolish", castle.m_kEffect[8].m_strName);
		// With 809 gone, the 300 comes from the one building left, 810 (kind 1700, Lv3).
		Assert.Equal(300, Common_Building_Manager.m_i32MaximumSoldierCount);

		// Closing the castle dialog checks that the delete still removes the building and
		// recomputes the count without the dialog, dropping to 0 once no building is left.
		UIMgr.Instance.Close(G_ID.CASTLE_DLG);
		Client.Send(ePACKET_ID.GS_BUILDING_DELETE_NFY, new GS_BUILDING_DELETE_NFY { i32Cellpos = 9, i64BuildingID = 810, i32BuildingUnique = 1700 });
		Assert.False(Common_Building_Manager.m_kBuilding.ContainsKey(810));
		Assert.Equal(0, Common_Building_Manager.m_i32MaximumSoldierCount);
	}
}
