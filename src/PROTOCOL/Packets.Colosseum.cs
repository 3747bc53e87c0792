/*
 * Declares the request and reply shapes for the colosseum screens: player info, the opponent list,
 * an opponent's detail, and the battle, worship reward and daily reward requests. The info reply
 * is kept whole in ColosseumManager, and NrReceiveGame unpacks the opponent-list and detail
 * replies.
 */
namespace PROTOCOL
{
	public class GS_COLOSSEUM_INFO_GET_REQ
	{
	}

	public class GS_COLOSSEUM_INFO_GET_ACK
	{
		public int i32Ranking;

		public int i32TotalRanking;

		public int i32BattleCount;

		public int i32StaticBattleCount;

		public int i32WinCount;

		public int i32DailyRewardCount;

		public int i32WorshipCount;

		public long[] i64WorshipCID = new long[10];

		public byte byClosed;

		/// <summary>
		/// Preallocated with 5 entries, the same length as kGeneralInfo in the detail reply.
		/// </summary>
		public Protocol.Plugin.Define.COLOSSEUM_GENERAL_DETAIL_INFO[] kGeneralInfo = new Protocol.Plugin.Define.COLOSSEUM_GENERAL_DETAIL_INFO[5];
	}

	public class GS_COLOSSEUM_ENEMYINFO_GET_REQ
	{
	}

	/// <summary>
	/// Followed by i32RankerCount top rankers, then i32RandomCount random opponents, each a
	/// COLOSSEUM_ENEMY_INFO.
	/// </summary>
	public class GS_COLOSSEUM_ENEMYINFO_GET_ACK
	{
		public int i32RankerCount;

		public int i32RandomCount;
	}

	public class GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ
	{
		public long i64CID;

		public int i32Ranking;
	}

	public class GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK
	{
		public Protocol.Plugin.Define.COLOSSEUM_ENEMY_DETAIL_INFO kEnemyInfo;

		public Protocol.Plugin.Define.COLOSSEUM_GENERAL_DETAIL_INFO[] kGeneralInfo = new Protocol.Plugin.Define.COLOSSEUM_GENERAL_DETAIL_INFO[5];
	}

	public class GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ
	{
		public long i64CID;
	}

	public class GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ
	{
		public long i64CID;

		public int i32Ranking;

		public long i64GuildID;
	}

	public class GS_COLOSSEUM_DAILY_REWARD_SET_REQ
	{
	}
}
