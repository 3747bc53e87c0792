/*
 * Declares the records the client exchanges with the server. NkDeserializePacket.Layout packs and
 * reads their public fields in declaration order. Each char[21] initializer fixes a name at 21
 * UTF-16 characters. Reordering, adding or resizing a field therefore changes the wire layout that
 * both ends must share.
 */
namespace Protocol.Plugin.Define
{
	public enum eCOUNTRY : byte
	{
		NONE
	}

	public enum eSOLDIER_WEAPON_TYPE
	{
		NONE,
		SWORD,
		SPEAR,
		BOW,
		HORSE
	}

	public class NEWGUILD_INVITE_LIST_INFO
	{
		public long i64CID;

		/// <summary>
		/// 21 UTF-16 characters take 42 bytes on the wire, whatever the name's length.
		/// </summary>
		public char[] szCharName = new char[21];

		public long i64MilitaryPoint;

		public int i32GovernmentLevel;

		public short i16JobID;

		public int i32PortraitKind;

		public byte byCountry;
	}

	public class GUILD_HIDEOUT
	{
		public int HideoutUnique;

		public long ExpireTime;

		public long RemainedHp;

		public int PosX;

		public int PosY;

		public char[] DiscoverName = new char[21];
	}

	public class TERRITORY_INFO
	{
		public int i32PosX;

		public int i32PosY;
	}

	public class Building
	{
		public long BuildingID;

		public long Building_Unique;

		public int Cellpos;

		public int Level;

		public byte BuildingStatus;

		public long BuildingTime;

		public long WorkGeneralID;
	}

	public class SOLDIER_INFO
	{
		public int Sol_Kind;

		public int Sol_Cnt;

		public byte PosType;
	}

	public class ITEM_CASHVOUCHER_DATA
	{
		public long i64IDX;

		public int i32ItemUnique;

		public int i32ItemNum;
	}

	public class COLOSSEUM_ENEMY_INFO
	{
		public long i64CID;

		public int i32Ranking;

		public long i64GuildID;

		public int i32PortraitKind;

		public char[] szCharName = new char[21];

		public int i32GeneralBP;

		public int i32Contribute;
	}

	public class COLOSSEUM_ENEMY_DETAIL_INFO
	{
		public long i64CID;

		public int i32Ranking;
	}

	public class COLOSSEUM_GENERAL_DETAIL_INFO
	{
		public int i32GeneralKind;

		public int i32GeneralGrade;

		public int i32GeneralLevel;

		public int i32GeneralBP;
	}
}
