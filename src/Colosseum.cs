/*
 * Holds the colosseum state that server replies fill in, and builds the requests that ask for it.
 * The getters read straight from m_kInfo (the info ack record) and from the two enemy lists. The
 * Send_ methods each build a request record and pass it to SendPacket's singleton, which packs it
 * and hands the bytes to its Connection. The picked enemy's details and its five generals sit in
 * separate fields, and ClearEnemyDetailInfo resets them together.
 */
using Protocol.Plugin.Define;

/// <summary>
/// The player's colosseum standing, the opponents listed and the one picked, as the server sent them.
/// </summary>
public class ColosseumManager
{
	/// <summary>
	/// Starts as an empty ack, so every getter returns zero or false before the first reply instead
	/// of failing on null.
	/// </summary>
	public PROTOCOL.GS_COLOSSEUM_INFO_GET_ACK m_kInfo = new PROTOCOL.GS_COLOSSEUM_INFO_GET_ACK();

	public System.Collections.Generic.List<COLOSSEUM_ENEMY_INFO> m_kRankerEnemyList = new System.Collections.Generic.List<COLOSSEUM_ENEMY_INFO>();

	public System.Collections.Generic.List<COLOSSEUM_ENEMY_INFO> m_kRandomEnemyList = new System.Collections.Generic.List<COLOSSEUM_ENEMY_INFO>();

	public COLOSSEUM_ENEMY_DETAIL_INFO m_kEnemyDetailInfo;

	/// <summary>
	/// Five slots. GetEnemyGeneralDetailInfo indexes this directly, so only 0 to 4 are valid and
	/// any other index throws IndexOutOfRangeException.
	/// </summary>
	public COLOSSEUM_GENERAL_DETAIL_INFO[] m_kEnemyGeneralInfo = new COLOSSEUM_GENERAL_DETAIL_INFO[5];

	public global::StoryModeEffectManager m_kEffectManager;

	public UIPanel m_kEffectPanel;

	/// <summary>
	/// Only stores the manager and panel for later use; nothing is loaded here.
	/// </summary>
	public void StoryModeEffectManager(global::StoryModeEffectManager effectManager, UIPanel effectPanel)
	{
		this.m_kEffectManager = effectManager;
		this.m_kEffectPanel = effectPanel;
	}

	public void ClearEnemyDetailInfo()
	{
		// Both are reset together so a newly picked enemy never shows the previous enemy's
		// generals.
		this.m_kEnemyDetailInfo = null;
		this.m_kEnemyGeneralInfo = new COLOSSEUM_GENERAL_DETAIL_INFO[5];
	}

	public void Send_GS_COLOSSEUM_INFO_GET_REQ()
	{
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_INFO_GET_REQ, new PROTOCOL.GS_COLOSSEUM_INFO_GET_REQ());
	}

	public void Send_GS_COLOSSEUM_ENEMYINFO_GET_REQ()
	{
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_ENEMYINFO_GET_REQ, new PROTOCOL.GS_COLOSSEUM_ENEMYINFO_GET_REQ());
	}

	public void Send_GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ(long cid, int ranking)
	{
		PROTOCOL.GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ packet = new PROTOCOL.GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ();
		packet.i64CID = cid;
		packet.i32Ranking = ranking;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ, packet);
	}

	public void Send_GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ(long cid)
	{
		PROTOCOL.GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ packet = new PROTOCOL.GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ();
		packet.i64CID = cid;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ, packet);
	}

	public void Send_GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ(long cid, int ranking, long guildID)
	{
		PROTOCOL.GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ packet = new PROTOCOL.GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ();
		packet.i64CID = cid;
		packet.i32Ranking = ranking;
		packet.i64GuildID = guildID;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ, packet);
	}

	public void Send_GS_COLOSSEUM_DAILY_REWARD_SET_REQ()
	{
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLOSSEUM_DAILY_REWARD_SET_REQ, new PROTOCOL.GS_COLOSSEUM_DAILY_REWARD_SET_REQ());
	}

	public int GetRanking()
	{
		return this.m_kInfo.i32Ranking;
	}

	public int GetTotalRanking()
	{
		return this.m_kInfo.i32TotalRanking;
	}

	public int GetBattleCnt()
	{
		return this.m_kInfo.i32BattleCount;
	}

	public int GetStaticBattleCnt()
	{
		return this.m_kInfo.i32StaticBattleCount;
	}

	public int GetWinCnt()
	{
		return this.m_kInfo.i32WinCount;
	}

	/// <summary>
	/// How many daily rewards were taken today.
	/// </summary>
	public int IsDailyReward()
	{
		// Returns a count, not a flag; 0 means no daily reward was taken.
		return this.m_kInfo.i32DailyRewardCount;
	}

	public int GetWorshipCount()
	{
		return this.m_kInfo.i32WorshipCount;
	}

	public string GetWorshipCountText()
	{
		return this.m_kInfo.i32WorshipCount.ToString();
	}

	public bool IsExistWorshipUser(long cid)
	{
		// Array.IndexOf scans the whole array linearly. It answers false when the id is absent and
		// throws ArgumentNullException if i64WorshipCID is null.
		return System.Array.IndexOf(this.m_kInfo.i64WorshipCID, cid) >= 0;
	}

	public bool IsClosedColosseum()
	{
		// Any non-zero byte counts as closed, not just 1.
		return this.m_kInfo.byClosed != 0;
	}

	public COLOSSEUM_GENERAL_DETAIL_INFO GetGeneralInfo(int index)
	{
		// Indexes the record's array with no bounds check, so the caller must keep index within
		// kGeneralInfo's length.
		return this.m_kInfo.kGeneralInfo[index];
	}

	public COLOSSEUM_GENERAL_DETAIL_INFO GetEnemyGeneralDetailInfo(int index)
	{
		return this.m_kEnemyGeneralInfo[index];
	}

	public COLOSSEUM_ENEMY_DETAIL_INFO GetEnemyDetailInfo()
	{
		return this.m_kEnemyDetailInfo;
	}

	public long GetEnemyCID()
	{
		// Gives 0 while no detail is loaded, for example right after ClearEnemyDetailInfo.
		return (this.m_kEnemyDetailInfo == null) ? 0L : this.m_kEnemyDetailInfo.i64CID;
	}

	public System.Collections.Generic.List<COLOSSEUM_ENEMY_INFO> GetRankerEnemyList()
	{
		// Returns the manager's own list rather than a copy, so a caller that changes it changes
		// the manager's state.
		return this.m_kRankerEnemyList;
	}

	public System.Collections.Generic.List<COLOSSEUM_ENEMY_INFO> GetRandomEnemyList()
	{
		return this.m_kRandomEnemyList;
	}
}

public enum eRankingType
{
	RANKINGTYPE_PVP
}

public class DLG_Ranking : Form
{
	public eRankingType m_eToggleType;

	public void SetToggleType(eRankingType type)
	{
		this.m_eToggleType = type;
	}
}

public class Colosseum_RankingReward_DLG : Form
{
}

public class Colosseum_History_DLG : Form
{
}

public class Colosseum_GeneralSelect_DLG : Form
{
}
