/// <summary>
/// The player's account and character, as the client was given them at login.
/// </summary>
public class NrCharacterManager
{
	public CharAccountInfo CharAccountInfo = new CharAccountInfo();

	public NrMyCharInfo MyCharInfo = new NrMyCharInfo();

	public NrCharUser m_kUserChar = new NrCharUser();

	public bool IsEqualCID(long cid)
	{
		// Compares only against the player's own character id.
		return this.MyCharInfo.m_i64CID == cid;
	}

	/// <summary>
	/// The character of that id; 1 is the player's own.
	/// </summary>
	public NrCharUser GetChar(int charID)
	{
		// Only id 1 returns a character; every other id gives null.
		return (charID == 1) ? this.m_kUserChar : null;
	}
}

public class CharAccountInfo
{
	public string m_szUserID = string.Empty;

	public long m_i64SN;
}

public class NrMyCharInfo
{
	public long m_i64CID;

	public string m_szServerName = string.Empty;

	public System.Collections.Generic.Dictionary<int, long> m_kItemCount = new System.Collections.Generic.Dictionary<int, long>();

	private UserChallengeInfo m_kChallengeInfo = new UserChallengeInfo();

	public UserChallengeInfo GetUserChallengeInfo()
	{
		return this.m_kChallengeInfo;
	}
}

public class NrCharUser
{
	private NrPersonInfoUser m_kPersonInfo = new NrPersonInfoUser();

	public NrPersonInfoUser GetPersonInfo()
	{
		return this.m_kPersonInfo;
	}
}

public class NrPersonInfoUser
{
	public NrSoldierList m_kSoldierList = new NrSoldierList();
}

public class NrSoldierInfo
{
	public Protocol.Plugin.Define.SOLDIER_INFO m_kInfo;
}

/// <summary>
/// The player's soldiers by kind.
/// </summary>
public class NrSoldierList
{
	private System.Collections.Generic.Dictionary<int, NrSoldierInfo> m_kSoldier = new System.Collections.Generic.Dictionary<int, NrSoldierInfo>();

	public NrSoldierInfo GetSoldierInfo(int kind)
	{
		NrSoldierInfo info;
		this.m_kSoldier.TryGetValue(kind, out info);
		return info;
	}

	public int GetSolCount(int kind)
	{
		NrSoldierInfo info = this.GetSoldierInfo(kind);
		// A kind with no entry counts as 0 soldiers.
		return (info == null) ? 0 : info.m_kInfo.Sol_Cnt;
	}

	public void SetCnt(int kind, int count)
	{
		// A kind that was never added has no entry, so GetSoldierInfo returns null and this throws
		// NullReferenceException. Add the kind before setting its count.
		this.GetSoldierInfo(kind).m_kInfo.Sol_Cnt = count;
	}

	public void Add(Protocol.Plugin.Define.SOLDIER_INFO info)
	{
		NrSoldierInfo soldier = new NrSoldierInfo();
		soldier.m_kInfo = info;
		// Keyed by Sol_Kind, so adding the same kind again replaces the earlier entry.
		this.m_kSoldier[info.Sol_Kind] = soldier;
	}

	public int GetSolCountByWeapon(Protocol.Plugin.Define.eSOLDIER_WEAPON_TYPE weaponType)
	{
		int count = 0;
		foreach (NrSoldierInfo info in this.m_kSoldier.Values)
		{
			// Counts are summed across every kind whose weapon type matches; for example, two
			// SPEAR kinds holding 10 and 5 soldiers give 15.
			if (Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(info.m_kInfo.Sol_Kind) == (int)weaponType)
			{
				count += info.m_kInfo.Sol_Cnt;
			}
		}
		return count;
	}
}

public static class Common_Item
{
	/// <summary>
	/// Whether the player holds at least count of the item.
	/// </summary>
	public static bool IsItem(int itemUnique, int count)
	{
		long held;
		// When the item is missing, TryGetValue leaves held at 0. A count of 0 is then still true,
		// and any positive count is false.
		NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kItemCount.TryGetValue(itemUnique, out held);
		return count <= held;
	}
}
