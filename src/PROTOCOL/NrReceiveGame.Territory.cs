/*
 * Handles the game server's territory replies and notices: building upgrade, conscription start,
 * soldier collection, assigning a general to a building, finishing work with gold, building status
 * changes, demolition requests and deletion notices. Each handler deserializes its packet and,
 * where the packet has i32Result, branches on it, with zero meaning success. Most success paths
 * first write the returned building into Common_Building_Manager and then refresh whichever
 * dialogs are open. Existing dialogs are fetched with Get and may be null, so each such call is
 * guarded, while notify and general-select dialogs are created with Open. Nonzero codes that match
 * no branch show no message.
 */
namespace PROTOCOL
{
	using UnityEngine;
	using UnityForms;

	internal partial class NrReceiveGame
	{
		/// <summary>
		/// Reply to an upgrade or build request. The cell's building button is restored before the
		/// result is read, so success and failure both give it back. On success the building is
		/// stored and the work recorded. A nonzero BuildingTime takes the timed path, and zero
		/// takes the finished-at-once path. On failure a message chosen by code is shown, and the
		/// cell's local push is then cancelled.
		/// </summary>
		public static void GS_TERRITORY_BUILDING_UPGRADE_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_TERRITORY_BUILDING_UPGRADE_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_TERRITORY_BUILDING_UPGRADE_ACK>();
			DLG_TerritoryMain dlg_territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.CASTLE_DLG, string.Empty);
			if (dlg_territoryMain != null)
			{
				dlg_territoryMain.Building_Button_Visible(packet.i32Cellpos, true);
			}
			if (packet.i32Result == 0)
			{
				// A successful reply with no building stops here; only the button restore above
				// has run.
				if (packet.Building == null)
				{
					return;
				}
				// A nonzero BuildingTime means the work ends later. A push is scheduled only when
				// the player's MakeEnd push option is set, and it uses the cell position, the same
				// value CancelLocalPush takes.
				if (packet.Building.BuildingTime != 0L && System_Config_Dlg.IsSetPushFlag(System_Config_Dlg.PushOption.MakeEnd))
				{
					string pushText = string.Empty;
					string textByInterface = NrTSingleton<TableText>.Instance.GetTextByInterface("3007");
					// ReplaceParam fills the template: the first element is the template text,
					// then pairs of placeholder name and value, here the building kind name and
					// its level.
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref pushText, new object[]
					{
						textByInterface,
						"buildname",
						Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name((int)packet.Building.Building_Unique),
						"Lv",
						packet.Building.Level
					});
					NrUtil.SendLocalPush(packet.Building.Cellpos, packet.Building.BuildingTime, pushText);
				}
				// The building record is replaced before the dialog calls below, which are given
				// only the cell position.
				Common_Building_Manager.Set_BuildingInfo_Reset(packet.Building);
				UserTerritroyManager.Set_TerritoryWork(packet.i32WorkPos, packet.Building.Cellpos);
				// The castle dialog is looked up again under the same id rather than reusing the
				// variable from the top of the method.
				DLG_TerritoryMain dlg_territoryMain2 = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.CASTLE_DLG, string.Empty);
				if (dlg_territoryMain2 != null)
				{
					dlg_territoryMain2.Set_ButtonFunc(packet.Building.Cellpos);
				}
				// Zero BuildingTime takes the completion path: level-up effect, factory check,
				// completion text, sound and popup. Any other value plays the start sound and may
				// open general selection.
				if (packet.Building.BuildingTime == 0L)
				{
					if (dlg_territoryMain2 != null)
					{
						dlg_territoryMain2.Show_Effect_LevelUp(packet.Building.Cellpos);
						dlg_territoryMain2.factoryManager.CheckAndSetFactory(packet.Building);
					}
					string message = string.Empty;
					string textByInterface2 = NrTSingleton<TableText>.Instance.GetTextByInterface("206");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
					{
						textByInterface2,
						"buildname",
						Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name((int)packet.Building.Building_Unique),
						"lv",
						packet.Building.Level
					});
					GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[]
					{
						"UI_SFX",
						"DOMESTIC",
						"BUILD_COMPLETE"
					});
					// While the castle quest dialog is visible, the completion popup is skipped;
					// the sound above has already played.
					if (!MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.CASTLE_QUEST_DLG))
					{
						DLG_Notify_Message_mobile dlg_Notify_Message_mobile = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_MOBILE_DLG, string.Empty);
						if (dlg_Notify_Message_mobile != null)
						{
							dlg_Notify_Message_mobile.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eCOMMON_NOTIFY_MESSAGE_TYPE_BUILD_SHORTCUT, message, packet.Building.Cellpos, 0, packet.i64WorkGeneralID, false, string.Empty, string.Empty, string.Empty, true, false);
						}
					}
					// Only cell position 1 reports a castle level. The event name is built from
					// the level, so level 5 gives "castle_5", and it goes to three event calls;
					// the achievement manager gets the bare level.
					if (packet.Building.Cellpos == 1)
					{
						string eventName = string.Format("castle_{0}", packet.Building.Level);
						IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(eventName);
						AdBrixPluginIOS.FirstTimeExperience(eventName);
						NrTSingleton<TapjoyEventManager>.Instance.Placement(eventName);
						NrTSingleton<AchievementManager>.Instance.AchieveCastleLevel(packet.Building.Level);
					}
					// These two kinds make the soldier maximum be recomputed, as the gold and
					// deletion handlers also do.
					if (packet.Building.Building_Unique == 2000 || packet.Building.Building_Unique == 1700)
					{
						Common_Building_Manager.UpdateUserBuildingMaximumSoldierCount();
					}
				}
				else
				{
					GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[]
					{
						"UI_SFX",
						"DOMESTIC",
						"BUILD_START"
					});
					// A positive WorkGeneralID opens the general-select dialog for the cell and
					// that general; zero or a negative id opens nothing.
					if (packet.Building.WorkGeneralID > 0L)
					{
						DLG_Territory_General_Select dlg_GeneralSelect = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Territory_General_Select>(G_ID.TERRITORY_GENERAL_SELECT, string.Empty);
						if (dlg_GeneralSelect != null)
						{
							dlg_GeneralSelect.Set_Data(packet.Building.Cellpos, packet.Building.WorkGeneralID);
						}
					}
				}
			}
			else
			{
				// Failure codes are tried in order and at most one message is shown. Several
				// branches show a fixed literal string, and others show table text.
				if (packet.i32Result == (int)eRESULT.R_FAIL_CELLPOS)
				{
					Main_UI_SystemMessage.ADDMessage(" R_FAIL_CELLPOS (임시)", SYSTEM_MESSAGE_TYPE.EVENT_SYSTEM_MSG);
				}
				else if (packet.i32Result == 9001)
				{
					Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("741"), SYSTEM_MESSAGE_TYPE.EVENT_SYSTEM_MSG);
				}
				else if (packet.i32Result == (int)eRESULT.R_FAIL_NOT_ENOUGH_CONDITION)
				{
					Main_UI_SystemMessage.ADDMessage(" R_FAIL_NOT_ENOUGH_CONDITION(임시)", SYSTEM_MESSAGE_TYPE.EVENT_SYSTEM_MSG);
				}
				else if (packet.i32Result == (int)eRESULT.R_FAIL_ITEM)
				{
					// The item failure names the item whose id the packet carries in
					// i64ItemUnique.
					string message = string.Empty;
					string textByNotify = NrTSingleton<TableText>.Instance.GetText("Notify", "168");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
					{
						textByNotify,
						"targetname",
						Item_Total_Manager.Get_Instance().GetItemNameByItemID(packet.i64ItemUnique)
					});
					Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.BOTTOM_SYSTEM);
				}
				else if (packet.i32Result == 9015)
				{
					Common_Building_Manager.Not_Enough_VIPTime((int)packet.Building.Building_Unique, packet.Building.Level, packet.errorTime);
				}
				else if (packet.i32Result == 9426)
				{
					DLG_Notify_Message_mobile dlg_Notify_Message_mobile = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_MOBILE_DLG, string.Empty);
					// The popup is always opened, but its error text is set only while the STATUS0
					// dialog is not showing.
					if (dlg_Notify_Message_mobile != null && !NrTSingleton<FormsManager>.Instance.IsShow(G_ID.STATUS0_DLG))
					{
						dlg_Notify_Message_mobile.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eCOMMON_NOTIFY_MESSAGE_TYPE_ERROR, NrTSingleton<TableText>.Instance.GetTextByInterface("3100"));
					}
				}
				else if (packet.i32Result == 4001)
				{
					DLG_Notify_Message_mobile dlg_Notify_Message_mobile = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_MOBILE_DLG, string.Empty);
					if (dlg_Notify_Message_mobile != null && !NrTSingleton<FormsManager>.Instance.IsShow(G_ID.STATUS0_DLG))
					{
						dlg_Notify_Message_mobile.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eCOMMON_NOTIFY_MESSAGE_TYPE_ERROR, NrTSingleton<TableText>.Instance.GetTextByInterface("1650"));
					}
				}
				// Every failure ends here, matched or not, by cancelling the local push for the
				// building's cell.
				NrUtil.CancelLocalPush(packet.Building.Cellpos);
			}
		}

		/// <summary>
		/// Reply to a conscription start. On success the building is stored, the start sound plays,
		/// and a positive WorkGeneralID opens general selection. Unlike the upgrade reply it
		/// schedules no push and restores no button. Failures show a code-specific message and then
		/// cancel the cell's push.
		/// </summary>
		public static void GS_TERRITORY_CONSCRIPTION_START_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_TERRITORY_CONSCRIPTION_START_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_TERRITORY_CONSCRIPTION_START_ACK>();
			if (packet.i32Result == 0)
			{
				Common_Building_Manager.Set_BuildingInfo_Reset(packet.Building);
				GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[]
				{
					"UI_SFX",
					"DOMESTIC",
					"CONSCRIPTION_START"
				});
				if (packet.Building.WorkGeneralID > 0L)
				{
					DLG_Territory_General_Select dlg_GeneralSelect = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Territory_General_Select>(G_ID.TERRITORY_GENERAL_SELECT, string.Empty);
					if (dlg_GeneralSelect != null)
					{
						dlg_GeneralSelect.Set_Data(packet.Building.Cellpos, packet.Building.WorkGeneralID);
					}
				}
			}
			else
			{
				if (packet.i32Result == (int)eRESULT.R_FAIL_CELLPOS)
				{
					Main_UI_SystemMessage.ADDMessage(" R_FAIL_CELLPOS", SYSTEM_MESSAGE_TYPE.EVENT_SYSTEM_MSG);
				}
				else if (packet.i32Result != 9001)
				{
					if (packet.i32Result == (int)eRESULT.R_FAIL_NOT_ENOUGH_CONDITION)
					{
						Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByInterface("1434"), SYSTEM_MESSAGE_TYPE.EVENT_SYSTEM_MSG);
					}
					else if (packet.i32Result == (int)eRESULT.R_FAIL_ITEM)
					{
						string message = string.Empty;
						string textByNotify = NrTSingleton<TableText>.Instance.GetText("Notify", "168");
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
						{
							textByNotify,
							"targetname",
							Item_Total_Manager.Get_Instance().GetItemNameByItemID(packet.i64ItemUnique)
						});
						Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.BOTTOM_SYSTEM);
					}
					else if (packet.i32Result == (int)eRESULT.R_FAIL_BUILDING_STATE)
					{
						Main_UI_SystemMessage.ADDMessage(" R_FAIL_BUILDING_STATE(임시)", SYSTEM_MESSAGE_TYPE.EVENT_SYSTEM_MSG);
					}
					else if (packet.i32Result == 9426)
					{
						DLG_Notify_Message_mobile dlg_Notify_Message_mobile = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_MOBILE_DLG, string.Empty);
						if (dlg_Notify_Message_mobile != null && !NrTSingleton<FormsManager>.Instance.IsShow(G_ID.STATUS0_DLG))
						{
							dlg_Notify_Message_mobile.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eCOMMON_NOTIFY_MESSAGE_TYPE_ERROR, NrTSingleton<TableText>.Instance.GetTextByInterface("3100"));
						}
					}
				}
				NrUtil.CancelLocalPush(packet.Building.Cellpos);
			}
		}

		/// <summary>
		/// Reply to collecting soldiers. i32Sol_Num is the new total for i32SolKind, and the local
		/// soldier list is set to it. The amount shown to the player is the difference from the old
		/// local count. Several open dialogs are then refreshed.
		/// </summary>
		public static void GS_TERRITORY_GET_SOLDIER_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_TERRITORY_GET_SOLDIER_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_TERRITORY_GET_SOLDIER_ACK>();
			Debug.Log(" ============== GS_TERRITORY_GET_SOLDIER_ACK() -> result = " + (eRESULT)packet.i32Result);
			if (packet.i32Result == 0)
			{
				Common_Building_Manager.Set_BuildingInfo_Reset(packet.Building);
				int gainNum = 0;
				string solName = Base_Soldier_Manager.Get_Instance().Get_SolName(packet.i32SolKind);
				// Character 1 is cast to NrCharUser. If the cast gives null, the soldier list is
				// left as it is and gainNum stays 0.
				NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
				if (nrCharUser != null)
				{
					NrSoldierInfo soldierInfo = nrCharUser.GetPersonInfo().m_kSoldierList.GetSoldierInfo(packet.i32SolKind);
					if (soldierInfo != null)
					{
						// The gain must be read before SetCnt overwrites the count. With a local
						// count of 40 and a packet total of 55, gainNum is 15; reading after
						// SetCnt would give 0.
						gainNum = packet.i32Sol_Num - nrCharUser.GetPersonInfo().m_kSoldierList.GetSolCount(packet.i32SolKind);
						nrCharUser.GetPersonInfo().m_kSoldierList.SetCnt(packet.i32SolKind, packet.i32Sol_Num);
					}
					else
					{
						// If the kind is not yet in the list, a new entry with PosType 0 is added,
						// and the whole total counts as gained: a total of 55 shows 55.
						Protocol.Plugin.Define.SOLDIER_INFO info = new Protocol.Plugin.Define.SOLDIER_INFO();
						info.Sol_Kind = packet.i32SolKind;
						info.Sol_Cnt = packet.i32Sol_Num;
						info.PosType = 0;
						nrCharUser.GetPersonInfo().m_kSoldierList.Add(info);
						gainNum = packet.i32Sol_Num;
					}
				}
				string message = string.Empty;
				// Function type 3 or 4 uses text 705, and any other type uses text 207. Both get
				// the same solname and solnum values.
				if (Territory_Total_Manager.Get_Instance().Get_FunctionType((int)packet.Building.Building_Unique) == 3 || Territory_Total_Manager.Get_Instance().Get_FunctionType((int)packet.Building.Building_Unique) == 4)
				{
					string textByInterface = NrTSingleton<TableText>.Instance.GetTextByInterface("705");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
					{
						textByInterface,
						"solname",
						solName,
						"solnum",
						gainNum
					});
				}
				else
				{
					string textByInterface2 = NrTSingleton<TableText>.Instance.GetTextByInterface("207");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
					{
						textByInterface2,
						"solname",
						solName,
						"solnum",
						gainNum
					});
				}
				DLG_Notify_Message_mobile dlg_Notify_Message_mobile = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_MOBILE_DLG, string.Empty);
				if (dlg_Notify_Message_mobile != null && !NrTSingleton<FormsManager>.Instance.IsShow(G_ID.STATUS0_DLG))
				{
					// Unlike the build popups, this working message passes 0 as the cell position.
					dlg_Notify_Message_mobile.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eCOMMON_NOTIFY_MESSAGE_TYPE_WORKING, message, 0, 0, packet.i64WorkGeneralID, false, string.Empty, string.Empty, string.Empty, true, false);
				}
				// The soldier list is read again after the update above, so GenerateMoveUnit gets
				// the updated count for this soldier's weapon type.
				DLG_TerritoryMain dlg_territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.CASTLE_DLG, string.Empty);
				if (dlg_territoryMain != null)
				{
					NrPersonInfoUser nrPersonInfoUser = null;
					NrSoldierList nrSoldierList = null;
					NrCharUser nrCharUser2 = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
					if (nrCharUser2 != null)
					{
						nrPersonInfoUser = nrCharUser2.GetPersonInfo();
					}
					if (nrPersonInfoUser != null)
					{
						nrSoldierList = nrPersonInfoUser.m_kSoldierList;
					}
					if (nrSoldierList != null)
					{
						Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE weaponType = (Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE)Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(packet.i32SolKind);
						int solCountByWeapon = nrSoldierList.GetSolCountByWeapon(weaponType);
						dlg_territoryMain.assemblyAreaManager.GenerateMoveUnit(weaponType, solCountByWeapon);
					}
				}
				// Both general mission displays are refreshed if their dialogs exist, in the same
				// way as after a general is assigned.
				General_List_Dlg general_List_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<General_List_Dlg>(G_ID.GENERAL_INFO_DLG, string.Empty);
				if (general_List_Dlg != null)
				{
					general_List_Dlg.SetGeneralMissionInfo();
				}
				General_Book_Dlg general_Book_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<General_Book_Dlg>(G_ID.GENERAL_TRAINING_DLG, string.Empty);
				if (general_Book_Dlg != null)
				{
					general_Book_Dlg.SetGeneralMissionImage();
				}
			}
			else if (packet.i32Result == 20)
			{
				// Result 20 shows a notify text at the bottom, not a raw code.
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2474"), SYSTEM_MESSAGE_TYPE.BOTTOM_SYSTEM);
			}
			else if (packet.i32Result == (int)eRESULT.R_FAIL_CELLPOS)
			{
				Main_UI_SystemMessage.ADDMessage(" R_FAIL_CELLPOS", SYSTEM_MESSAGE_TYPE.EVENT_SYSTEM_MSG);
			}
			else if (packet.i32Result != 9001)
			{
				if (packet.i32Result != 9012)
				{
					// Codes 9001 and 9012 reach no message, and other unmatched codes also show
					// nothing. No push is cancelled in this handler.
					if (packet.i32Result == (int)eRESULT.R_FAIL_ITEM)
					{
						Main_UI_SystemMessage.ADDMessage(" R_FAIL_ITEM", SYSTEM_MESSAGE_TYPE.EVENT_SYSTEM_MSG);
					}
					else if (packet.i32Result == (int)eRESULT.R_FAIL_BUILDING_STATE)
					{
						Main_UI_SystemMessage.ADDMessage(" R_FAIL_BUILDING_STATE", SYSTEM_MESSAGE_TYPE.EVENT_SYSTEM_MSG);
					}
				}
			}
		}

		/// <summary>
		/// Reply to assigning a general to a building. On success the building is stored and the
		/// castle dialog updates the cell's general. A positive id also plays a sound and opens
		/// general selection. The wall and general dialogs refresh for any id. On failure the raw
		/// result code is shown and the general list's clear button is enabled again.
		/// </summary>
		public static void GS_TERRITORY_BUILDING_GENERAL_SET_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_TERRITORY_BUILDING_GENERAL_SET_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_TERRITORY_BUILDING_GENERAL_SET_ACK>();
			if (packet.i32Result == 0)
			{
				Common_Building_Manager.Set_BuildingInfo_Reset(packet.Building);
				DLG_TerritoryMain dlg_territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.CASTLE_DLG, string.Empty);
				if (dlg_territoryMain != null)
				{
					dlg_territoryMain.Set_GeneralSelect(packet.i32CellPos, packet.i64GeneralID);
				}
				if (packet.i64GeneralID > 0L)
				{
					// This sound is requested straight from the audio manager, with a callback
					// that plays the clip once downloaded, rather than through the message handler
					// used elsewhere.
					TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "DOMESTIC", "CONSCRIPTION_START", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
					DLG_Territory_General_Select dlg_GeneralSelect = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Territory_General_Select>(G_ID.TERRITORY_GENERAL_SELECT, string.Empty);
					if (dlg_GeneralSelect != null)
					{
						dlg_GeneralSelect.Set_Data(packet.i32CellPos, packet.i64GeneralID);
					}
				}
				DLG_CastleWall dlg_CastleWall = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_CastleWall>(G_ID.CASTLE_WALL_DLG, string.Empty);
				if (dlg_CastleWall != null)
				{
					dlg_CastleWall.RefreshBuilding();
					dlg_CastleWall.InitGeneralUI();
				}
				General_List_Dlg general_List_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<General_List_Dlg>(G_ID.GENERAL_INFO_DLG, string.Empty);
				if (general_List_Dlg != null)
				{
					general_List_Dlg.SetGeneralMissionInfo();
					general_List_Dlg.GeneralMissionClearNotify();
				}
				General_Book_Dlg general_Book_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<General_Book_Dlg>(G_ID.GENERAL_TRAINING_DLG, string.Empty);
				if (general_Book_Dlg != null)
				{
					general_Book_Dlg.SetGeneralMissionImage();
				}
			}
			else
			{
				// No table text is used here; the message is the numeric result code formatted
				// into a string.
				Main_UI_SystemMessage.ADDMessage(string.Format(" result : {0}", packet.i32Result), SYSTEM_MESSAGE_TYPE.EVENT_SYSTEM_MSG);
				General_List_Dlg general_List_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<General_List_Dlg>(G_ID.GENERAL_INFO_DLG, string.Empty);
				if (general_List_Dlg != null)
				{
					general_List_Dlg.SetEnabledClearButton(true);
				}
			}
		}

		/// <summary>
		/// Reply to finishing work with gold. On success the cell's pending push is cancelled
		/// first, and then the building and work are stored. Further UI updates and completion
		/// messages depend on the work type and building status.
		/// </summary>
		public static void GS_TERRITORY_USE_GOLD_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_TERRITORY_USE_GOLD_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_TERRITORY_USE_GOLD_ACK>();
			if (packet.i32Result == 0)
			{
				NrUtil.CancelLocalPush(packet.Building.Cellpos);
				Common_Building_Manager.Set_BuildingInfo_Reset(packet.Building);
				UserTerritroyManager.Set_TerritoryWork(packet.i32Work_Type, packet.Building.Cellpos);
				// A negative i32Work_Type skips all UI updates, although Set_TerritoryWork has
				// already received it. Zero and above proceed.
				if (-1 < packet.i32Work_Type)
				{
					DLG_TerritoryMain dlg_territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.CASTLE_DLG, string.Empty);
					if (dlg_territoryMain != null)
					{
						dlg_territoryMain.Set_ButtonFunc(packet.Building.Cellpos);
						dlg_territoryMain.Set_FreeComplete(packet.Building.Cellpos);
						dlg_territoryMain.Set_SupportReqComplete(packet.Building.BuildingID);
						dlg_territoryMain.factoryManager.CheckAndSetFactory(packet.Building);
						if (packet.Building.Cellpos == 1)
						{
							// Cell position 1 also gets Set_CellSeal, after the factory check.
							dlg_territoryMain.Set_CellSeal();
						}
					}
					// BuildingStatus 2 skips the completion text, popup, sound, soldier-maximum
					// update and castle-level events. Any other status gets all of them.
					if (packet.Building.BuildingStatus != 2)
					{
						string message = string.Empty;
						string textByInterface = NrTSingleton<TableText>.Instance.GetTextByInterface("206");
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
						{
							textByInterface,
							"buildname",
							Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name((int)packet.Building.Building_Unique),
							"lv",
							packet.Building.Level
						});
						if (!MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.CASTLE_QUEST_DLG))
						{
							DLG_Notify_Message_mobile dlg_Notify_Message_mobile = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_MOBILE_DLG, string.Empty);
							if (dlg_Notify_Message_mobile != null)
							{
								dlg_Notify_Message_mobile.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eCOMMON_NOTIFY_MESSAGE_TYPE_BUILD_SHORTCUT, message, packet.Building.Cellpos, 0, packet.i64Work_GeneralID, false, string.Empty, string.Empty, string.Empty, true, false);
							}
						}
						GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[]
						{
							"UI_SFX",
							"DOMESTIC",
							"BUILD_COMPLETE"
						});
						if (packet.Building.Building_Unique == 1700 || packet.Building.Building_Unique == 2000)
						{
							Common_Building_Manager.UpdateUserBuildingMaximumSoldierCount();
						}
						if (packet.Building.Cellpos == 1)
						{
							string eventName = string.Format("castle_{0}", packet.Building.Level);
							IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(eventName);
							AdBrixPluginIOS.FirstTimeExperience(eventName);
							NrTSingleton<TapjoyEventManager>.Instance.Placement(eventName);
							NrTSingleton<AchievementManager>.Instance.AchieveCastleLevel(packet.Building.Level);
						}
					}
				}
			}
			else if (packet.i32Result == (int)eRESULT.R_FAIL_CELLPOS)
			{
				Main_UI_SystemMessage.ADDMessage("R_FAIL_CELLPOS", SYSTEM_MESSAGE_TYPE.EVENT_SYSTEM_MSG);
			}
			else if (packet.i32Result == (int)eRESULT.R_FAIL_ITEM)
			{
				string message = string.Empty;
				string textByNotify = NrTSingleton<TableText>.Instance.GetText("Notify", "168");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, new object[]
				{
					textByNotify,
					"targetname",
					Item_Total_Manager.Get_Instance().GetItemNameByItemID(700001L)
				});
				Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.BOTTOM_SYSTEM);
			}
		}

		/// <summary>
		/// Exactly one receiver gets the status change: TerritoryFreeBuildWait while it is active,
		/// otherwise the building manager. The two calls take status and id in opposite orders.
		/// </summary>
		public static void GS_BUILDING_STATUS_UPDATE_NFY(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_BUILDING_STATUS_UPDATE_NFY packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_BUILDING_STATUS_UPDATE_NFY>();
			if (TerritoryFreeBuildWait.IsActive)
			{
				TerritoryFreeBuildWait.OnReceiveBuildingData(packet.ui8BuildingStatus, packet.i64BuildingID);
			}
			else
			{
				Common_Building_Manager.Set_Building_Status(packet.i64BuildingID, packet.ui8BuildingStatus);
			}
		}

		/// <summary>
		/// Reply to a demolition request. The button is restored for every result, using
		/// packet.Building.Cellpos. On success the returned building and work are stored and the
		/// start sound plays. The record is not removed here; only GS_BUILDING_DELETE_NFY calls
		/// Set_BuildingInfo_Delete.
		/// </summary>
		public static void GS_TERRITORY_BUILDING_DELETE_ACK(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_TERRITORY_BUILDING_DELETE_ACK packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_TERRITORY_BUILDING_DELETE_ACK>();
			DLG_TerritoryMain dlg_territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.CASTLE_DLG, string.Empty);
			if (dlg_territoryMain != null)
			{
				dlg_territoryMain.Building_Button_Visible(packet.Building.Cellpos, true);
			}
			if (packet.i32Result == 0)
			{
				Common_Building_Manager.Set_BuildingInfo_Reset(packet.Building);
				UserTerritroyManager.Set_TerritoryWork(packet.i32Work_Type, packet.Building.Cellpos);
				GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[]
				{
					"UI_SFX",
					"DOMESTIC",
					"BUILD_START"
				});
			}
			else if (packet.i32Result == 17)
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetText("Notify", "2447"), SYSTEM_MESSAGE_TYPE.BOTTOM_SYSTEM);
			}
			else if (packet.i32Result == (int)eRESULT.R_FAIL_ITEM)
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetText("Notify", "794"), SYSTEM_MESSAGE_TYPE.BOTTOM_SYSTEM);
			}
			else if (packet.i32Result == 4001)
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetText("Notify", "2020"), SYSTEM_MESSAGE_TYPE.BOTTOM_SYSTEM);
			}
			else if (packet.i32Result == (int)eRESULT.R_FAIL_NOT_DELETE_BUILDING)
			{
				Main_UI_SystemMessage.ADDMessage("R_FAIL_NOT_DELETE_BUILDING", SYSTEM_MESSAGE_TYPE.BOTTOM_SYSTEM);
			}
			else if (packet.i32Result == (int)eRESULT.R_FAIL_CELLPOS)
			{
				// A cell-position failure also resets the cell's button function, beyond the
				// visibility restore above.
				Main_UI_SystemMessage.ADDMessage("R_FAIL_CELLPOS", SYSTEM_MESSAGE_TYPE.BOTTOM_SYSTEM);
				DLG_TerritoryMain dlg_territoryMain2 = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.CASTLE_DLG, string.Empty);
				if (dlg_territoryMain2 != null)
				{
					dlg_territoryMain2.Set_ButtonFunc(packet.Building.Cellpos);
				}
			}
			else if (packet.i32Result == 9015)
			{
				// The VIP-time failure passes the building kind, level and the packet's errorTime
				// to the building manager, which handles the response.
				Common_Building_Manager.Not_Enough_VIPTime((int)packet.Building.Building_Unique, packet.Building.Level, packet.errorTime);
			}
			else if (packet.i32Result == 9001)
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetText("Interface", "1295"), SYSTEM_MESSAGE_TYPE.BOTTOM_SYSTEM);
			}
		}

		/// <summary>
		/// Notice that a building was deleted, acted on only when i32Result is zero. If the castle
		/// dialog exists, its custom button is cleared before the record is deleted; then the
		/// button function, a level panel of 0 and the demolish effect follow. Without the dialog
		/// only the record is deleted. In both cases the cell's instant effect is removed.
		/// </summary>
		public static void GS_BUILDING_DELETE_NFY(NkDeserializePacket kDeserializePacket)
		{
			PROTOCOL.GAME.GS_BUILDING_DELETE_NFY packet = kDeserializePacket.GetPacket<PROTOCOL.GAME.GS_BUILDING_DELETE_NFY>();
			if (packet.i32Result == 0)
			{
				DLG_TerritoryMain dlg_territoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.CASTLE_DLG, string.Empty);
				if (dlg_territoryMain != null)
				{
					dlg_territoryMain.Set_CustomButton(packet.i32Cellpos, false);
					Common_Building_Manager.Set_BuildingInfo_Delete(packet.i64BuildingID);
					dlg_territoryMain.Set_ButtonFunc(packet.i32Cellpos);
					dlg_territoryMain.SetBuildingLevelPanel(packet.i32Cellpos, 0);
					dlg_territoryMain.Show_Effect_Demolish(packet.i32Cellpos);
				}
				else
				{
					Common_Building_Manager.Set_BuildingInfo_Delete(packet.i64BuildingID);
				}
				// The effect key is the cell position followed by the key returned for effect 47.
				// For cell 12 it starts with "12".
				string key = string.Format("{0}{1}", packet.i32Cellpos, NrTSingleton<NrEffectPFUnitManager>.Instance.GetEffectKey(47));
				BaseEffectManager.GetInstance().RemoveInstantEffect(key);
				// The kind comes from the packet, since the building data may already be deleted
				// above. These kinds change the soldier maximum, as in the upgrade paths.
				if (packet.i32BuildingUnique == 2000 || packet.i32BuildingUnique == 1700)
				{
					Common_Building_Manager.UpdateUserBuildingMaximumSoldierCount();
				}
			}
		}
	}
}
