/*
 * Keeps the territory's buildings and the per-cell state of the screens that show them.
 * Common_Building_Manager holds one static dictionary of Building objects keyed by id, and the
 * other classes read it: cell lookups scan its values, the soldier maximum sums over them, and
 * DLG_CastleWall copies them into a list. The dialog and manager classes store what they are given
 * in dictionaries or sets keyed by cell position or id, so a second call for the same key
 * overwrites or repeats harmlessly. TerritoryFreeBuildWait records the last building status
 * received.
 */
using Protocol.Plugin.Define;

/// <summary>
/// The player's buildings by building id, as the server sent them.
/// </summary>
public static class Common_Building_Manager
{
	/// <summary>
	/// Values are the Building objects themselves, so Set_Building_Status changes the same object
	/// that a caller of Get_BuildingInfo may still hold.
	/// </summary>
	public static System.Collections.Generic.Dictionary<long, Building> m_kBuilding = new System.Collections.Generic.Dictionary<long, Building>();

	/// <summary>
	/// Written only by UpdateUserBuildingMaximumSoldierCount, so it keeps its old value after
	/// buildings change until that method runs again.
	/// </summary>
	public static int m_i32MaximumSoldierCount;

	public static void Set_BuildingInfo_Reset(Building building)
	{
		// Indexer assignment: a new id adds an entry and a known id replaces the stored object
		// without throwing.
		Common_Building_Manager.m_kBuilding[building.BuildingID] = building;
	}

	public static void Set_Building_Status(long buildingID, byte status)
	{
		Building building;
		// An unknown id is ignored, so a status that arrives before its building creates no entry.
		if (Common_Building_Manager.m_kBuilding.TryGetValue(buildingID, out building))
		{
			building.BuildingStatus = status;
		}
	}

	public static void Set_BuildingInfo_Delete(long buildingID)
	{
		// Remove returns false for an unknown id instead of throwing, so a second delete does
		// nothing.
		Common_Building_Manager.m_kBuilding.Remove(buildingID);
	}

	public static Building Get_BuildingInfo(int cellPos)
	{
		// Linear scan over all buildings; if two share a cell, the one returned depends on
		// dictionary enumeration order.
		foreach (Building building in Common_Building_Manager.m_kBuilding.Values)
		{
			if (building.Cellpos == cellPos)
			{
				return building;
			}
		}
		// Null means no building on the cell; Set_ButtonFunc stores this null and Set_CellSeal
		// turns it into level 0.
		return null;
	}

	/// <summary>
	/// Each building holds its level times the soldiers a level of the building table.
	/// </summary>
	public static void UpdateUserBuildingMaximumSoldierCount()
	{
		// Starts from zero on each call, so the result reflects only the buildings stored now.
		int count = 0;
		foreach (Building building in Common_Building_Manager.m_kBuilding.Values)
		{
			string soldiers = TableReader.Get(Territory_Total_Manager.Get_Instance().m_kBuilding, building.Building_Unique, 3);
			// Worked example: a level 3 building whose table value is "20" adds 60; an empty value
			// adds 0 instead of reaching int.Parse.
			count += building.Level * ((soldiers.Length == 0) ? 0 : int.Parse(soldiers));
		}
		// Assigned once after the loop, so the field never holds a partial sum.
		Common_Building_Manager.m_i32MaximumSoldierCount = count;
	}

	public static void Not_Enough_VIPTime(int buildingUnique, int level, long errorTime)
	{
		string message = string.Empty;
		// Fills the notify text's buildname, lv and time parameters; time is errorTime as
		// HH:MM:SS, e.g. 3725 gives 01:02:05.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref message, NrTSingleton<TableText>.Instance.GetTextByNotify("NOT_ENOUGH_VIPTIME"), "buildname", Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(buildingUnique), "lv", level, "time", Plugin_Common.CustomConvertTime_Ing(errorTime));
		Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.BOTTOM_SYSTEM);
	}
}

public class TerritoryFactoryManager
{
	/// <summary>
	/// Function type of a factory in the building table.
	/// </summary>
	private const int FACTORY_FUNCTION_TYPE = 5;

	public System.Collections.Generic.Dictionary<int, Building> m_kFactory = new System.Collections.Generic.Dictionary<int, Building>();

	public void CheckAndSetFactory(Building building)
	{
		// Only function type 5 is kept; a building of another type leaves any existing factory
		// entry at that cell in place.
		if (Territory_Total_Manager.Get_Instance().Get_FunctionType((int)building.Building_Unique) == TerritoryFactoryManager.FACTORY_FUNCTION_TYPE)
		{
			// Keyed by cell position rather than building id, so a later factory on the same cell
			// replaces the earlier one.
			this.m_kFactory[building.Cellpos] = building;
		}
	}
}

public class AssemblyAreaManager
{
	public System.Collections.Generic.Dictionary<eSOLDIER_WEAPON_TYPE, int> m_kMoveUnit = new System.Collections.Generic.Dictionary<eSOLDIER_WEAPON_TYPE, int>();

	public void GenerateMoveUnit(eSOLDIER_WEAPON_TYPE weaponType, int count)
	{
		// Sets rather than adds: a second call for the same weapon type replaces the earlier
		// count.
		this.m_kMoveUnit[weaponType] = count;
	}
}

/// <summary>
/// The castle screen: what each cell shows.
/// </summary>
public class DLG_TerritoryMain : Form
{
	public TerritoryFactoryManager factoryManager = new TerritoryFactoryManager();

	public AssemblyAreaManager assemblyAreaManager = new AssemblyAreaManager();

	/// <summary>
	/// This and the dictionaries below are keyed by cell position and written by indexer, so each
	/// setter overwrites the previous value for that cell.
	/// </summary>
	public System.Collections.Generic.Dictionary<int, bool> m_kButtonVisible = new System.Collections.Generic.Dictionary<int, bool>();

	public System.Collections.Generic.Dictionary<int, Building> m_kButtonFunc = new System.Collections.Generic.Dictionary<int, Building>();

	public System.Collections.Generic.Dictionary<int, bool> m_kCustomButton = new System.Collections.Generic.Dictionary<int, bool>();

	public System.Collections.Generic.Dictionary<int, int> m_kLevelPanel = new System.Collections.Generic.Dictionary<int, int>();

	public System.Collections.Generic.Dictionary<int, long> m_kGeneral = new System.Collections.Generic.Dictionary<int, long>();

	public System.Collections.Generic.Dictionary<int, BaseEffect> m_kEffect = new System.Collections.Generic.Dictionary<int, BaseEffect>();

	/// <summary>
	/// Sets: marking the same cell or building twice has no further effect.
	/// </summary>
	public System.Collections.Generic.HashSet<int> m_kFreeComplete = new System.Collections.Generic.HashSet<int>();

	public System.Collections.Generic.HashSet<long> m_kSupportReqComplete = new System.Collections.Generic.HashSet<long>();

	public int m_i32CellSealLevel;

	public void Building_Button_Visible(int cellPos, bool visible)
	{
		this.m_kButtonVisible[cellPos] = visible;
	}

	/// <summary>
	/// The cell's button offers the functions of the building held there, if any.
	/// </summary>
	public void Set_ButtonFunc(int cellPos)
	{
		// Stores the lookup result as it is, including null for an empty cell, so the key exists
		// even when no building does.
		this.m_kButtonFunc[cellPos] = Common_Building_Manager.Get_BuildingInfo(cellPos);
	}

	public void Set_CustomButton(int cellPos, bool show)
	{
		this.m_kCustomButton[cellPos] = show;
	}

	public void SetBuildingLevelPanel(int cellPos, int level)
	{
		this.m_kLevelPanel[cellPos] = level;
	}

	public void Set_GeneralSelect(int cellPos, long generalID)
	{
		this.m_kGeneral[cellPos] = generalID;
	}

	public void Set_FreeComplete(int cellPos)
	{
		this.m_kFreeComplete.Add(cellPos);
	}

	public void Set_SupportReqComplete(long buildingID)
	{
		this.m_kSupportReqComplete.Add(buildingID);
	}

	/// <summary>
	/// The cells open up to the castle's level; the castle stands on cell 1.
	/// </summary>
	public void Set_CellSeal()
	{
		Building castle = Common_Building_Manager.Get_BuildingInfo(1);
		// An empty cell 1 gives seal level 0 rather than a null dereference.
		this.m_i32CellSealLevel = (castle == null) ? 0 : castle.Level;
	}

	public void Show_Effect_LevelUp(int cellPos)
	{
		// The new effect replaces the one stored for the cell; the earlier effect object is only
		// dropped from the dictionary here.
		this.m_kEffect[cellPos] = BaseEffectManager.GetInstance().CreateUnit(base.gameObject, base.gameObject, "fx_building_levelup", 2f, UnityEngine.Vector3.zero);
	}

	public void Show_Effect_Demolish(int cellPos)
	{
		this.m_kEffect[cellPos] = BaseEffectManager.GetInstance().CreateUnit(base.gameObject, base.gameObject, "fx_building_demolish", 2f, UnityEngine.Vector3.zero);
	}
}

public class DLG_Territory_General_Select : Form
{
	public int m_i32CellPos;

	public long m_i64GeneralID;

	public void Set_Data(int cellPos, long generalID)
	{
		this.m_i32CellPos = cellPos;
		this.m_i64GeneralID = generalID;
	}
}

public class DLG_CastleWall : Form
{
	public System.Collections.Generic.List<Building> m_kBuilding = new System.Collections.Generic.List<Building>();

	public System.Collections.Generic.List<long> m_kGeneral = new System.Collections.Generic.List<long>();

	public void RefreshBuilding()
	{
		// Copies the values into a new list, so later dictionary changes show only after the next
		// refresh.
		this.m_kBuilding = new System.Collections.Generic.List<Building>(Common_Building_Manager.m_kBuilding.Values);
	}

	public void InitGeneralUI()
	{
		// Depends on RefreshBuilding having run: one general id per building, in the same order as
		// m_kBuilding.
		this.m_kGeneral = this.m_kBuilding.ConvertAll(building => building.WorkGeneralID);
	}
}

public class General_List_Dlg : Form
{
	public int m_i32MissionInfoCount;

	public int m_i32MissionClearNotifyCount;

	public bool m_bClearButtonEnabled;

	public void SetGeneralMissionInfo()
	{
		this.m_i32MissionInfoCount++;
	}

	public void GeneralMissionClearNotify()
	{
		this.m_i32MissionClearNotifyCount++;
	}

	public void SetEnabledClearButton(bool enabled)
	{
		this.m_bClearButtonEnabled = enabled;
	}
}

public class General_Book_Dlg : Form
{
	public int m_i32MissionImageCount;

	public void SetGeneralMissionImage()
	{
		this.m_i32MissionImageCount++;
	}
}

public class System_Config_Dlg : Form
{
	[System.Flags]
	public enum PushOption
	{
		MakeEnd = 1
	}

	/// <summary>
	/// The player's push options.
	/// </summary>
	public static System_Config_Dlg.PushOption m_ePushOption;

	public static bool IsSetPushFlag(System_Config_Dlg.PushOption option)
	{
		// True only when every bit of option is set; passing 0 always returns true.
		return (System_Config_Dlg.m_ePushOption & option) == option;
	}
}

public static class NrUtil
{
	public static void SendLocalPush(int id, long seconds, string message)
	{
		DeviceNotification.Schedule(id, seconds, message);
	}

	public static void CancelLocalPush(int id)
	{
		DeviceNotification.Cancel(id);
	}
}

public class TapjoyEventManager
{
	public System.Collections.Generic.List<string> m_kPlacement = new System.Collections.Generic.List<string>();

	public void Placement(string name)
	{
		// Each call appends, so repeated names are kept.
		this.m_kPlacement.Add(name);
	}
}

public class AchievementManager
{
	public int m_i32CastleLevel;

	public void AchieveCastleLevel(int level)
	{
		// Keeps the highest level reported, e.g. 5 then 3 leaves 5.
		this.m_i32CastleLevel = System.Math.Max(this.m_i32CastleLevel, level);
	}
}

/// <summary>
/// Waits for the building data of a free build; the first status update ends the wait.
/// </summary>
public static class TerritoryFreeBuildWait
{
	public static bool IsActive;

	public static long m_i64BuildingID;

	public static byte m_ui8BuildingStatus;

	public static void OnReceiveBuildingData(byte status, long buildingID)
	{
		// Stored whether or not a wait is active; each call overwrites the previous values.
		TerritoryFreeBuildWait.m_ui8BuildingStatus = status;
		TerritoryFreeBuildWait.m_i64BuildingID = buildingID;
		// Cleared on every call, including when it was already false.
		TerritoryFreeBuildWait.IsActive = false;
	}
}
