/*
 * Declares the result codes and the territory building, conscription, soldier, general, gold and
 * delete reply shapes. Most of these replies carry an i32Result and the Building they changed.
 */
namespace PROTOCOL
{
	public enum eRESULT
	{
		/// <summary>
		/// The values are explicit and not contiguous, so a new member needs its own number. R_OK
		/// equals 0, the value the handlers test i32Result against for success.
		/// </summary>
		R_OK = 0,
		R_FAIL_ITEM = 6,
		R_FAIL_CELLPOS = 12,
		R_FAIL_BUILDING_STATE = 9008,
		R_FAIL_NOT_ENOUGH_CONDITION = 9011,
		R_FAIL_NOT_DELETE_BUILDING = 9013
	}
}

namespace PROTOCOL.GAME
{
	public class GS_TERRITORY_BUILDING_UPGRADE_ACK
	{
		public int i32Result;

		public int i32Cellpos;

		public int i32WorkPos;

		public long i64WorkGeneralID;

		public long i64ItemUnique;

		public long errorTime;

		public Protocol.Plugin.Define.Building Building;
	}

	public class GS_TERRITORY_CONSCRIPTION_START_ACK
	{
		public int i32Result;

		public long i64ItemUnique;

		public Protocol.Plugin.Define.Building Building;
	}

	public class GS_TERRITORY_GET_SOLDIER_ACK
	{
		public int i32Result;

		public int i32SolKind;

		public int i32Sol_Num;

		public long i64WorkGeneralID;

		public Protocol.Plugin.Define.Building Building;
	}

	public class GS_TERRITORY_BUILDING_GENERAL_SET_ACK
	{
		public int i32Result;

		public int i32CellPos;

		public long i64GeneralID;

		public Protocol.Plugin.Define.Building Building;
	}

	public class GS_TERRITORY_USE_GOLD_ACK
	{
		public int i32Result;

		public int i32Work_Type;

		public long i64Work_GeneralID;

		public Protocol.Plugin.Define.Building Building;
	}

	public class GS_BUILDING_STATUS_UPDATE_NFY
	{
		public long i64BuildingID;

		/// <summary>
		/// The status is a single byte, tied to its building by i64BuildingID rather than by cell
		/// position.
		/// </summary>
		public byte ui8BuildingStatus;
	}

	public class GS_TERRITORY_BUILDING_DELETE_ACK
	{
		public int i32Result;

		public int i32Work_Type;

		public long errorTime;

		public Protocol.Plugin.Define.Building Building;
	}

	public class GS_BUILDING_DELETE_NFY
	{
		public int i32Result;

		public int i32Cellpos;

		public long i64BuildingID;

		public int i32BuildingUnique;
	}
}
