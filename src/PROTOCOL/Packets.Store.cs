/*
 * Declares reply and notify shapes for tutorial mail, attendance, billing, the item and cash
 * stores and challenges, plus the record types that follow the headers. Several headers end with
 * counts, such as i16AttendanceCheckMax, i16BaseCount and challengeTotalNum, that say how many
 * records come next in the stream. The counts and the record order must therefore match what the
 * sender writes.
 */
namespace PROTOCOL.GAME
{
	public class GS_TUTORIAL_MONSTER_MAIL_ACK
	{
		/// <summary>
		/// OK takes the default value 0, so a result of 0 equals OK.
		/// </summary>
		public enum RESULT
		{
			OK
		}

		public int result;
	}

	public class GS_TUTORIAL_RESOURCE_MAIL_ACK
	{
		public enum RESULT
		{
			OK
		}

		public int result;
	}

	public class GS_ATTENDANCE_CHECK_INFO_GET_ACK
	{
		public int i32Result;

		public short i16AttendanceCheckCnt;

		public short i16AttendanceCheckCycle;

		public byte ui8AttendanceEnable;
	}

	/// <summary>
	/// Followed by i16AttendanceCheckMax ATTENDANCE_CHECK_INFO records.
	/// </summary>
	public class GS_LOAD_ATTENDANCE_CHECK_INFO_NFY
	{
		public int i32Result;

		public short i16AttendanceCheckCnt;

		public short i16AttendanceCheckCycle;

		public byte ui8AttendanceEnable;

		public short i16AttendanceCheckMax;
	}

	public class GS_ATTENDANCE_CHECK_ACK
	{
		public int i32Result;

		public short i16AttendanceCheckCnt;

		public byte ui8AttendanceEnable;
	}

	public class ATTENDANCE_CHECK_INFO
	{
		/// <summary>
		/// AttendanceCheckInfoManager.Add keys records by this day, so a repeated day replaces the
		/// earlier record.
		/// </summary>
		public short i16Day;

		public int i32ItemUnique;

		public int i32ItemNum;
	}

	public class GS_BATTLE_NOTIFY_ACK
	{
	}

	public class GS_BILLING_CHECK_VALIDATE_ACK
	{
		public long IDX;

		public char[] serverName = new char[32];
	}

	public class GS_BLLING_SUCCESS_NFY
	{
		public long productIDX;
	}

	public class GS_BILLING_PERIODITEM_ADD_ACK
	{
		public enum RESULT
		{
			OK
		}

		public int result;

		public long productIDX;
	}

	public class GS_BILLING_PERIODITEM_SET_NFY
	{
		public long IDX;

		public int leftDate;

		public int leftTime;

		public byte isTodayRecv;
	}

	public class GS_BILLING_SERVERNAME_ACK
	{
		public char[] serverName = new char[32];
	}

	public class GS_BILLING_STOREITEM_SET_NFY
	{
		public long IDX;

		public int leftBuyCount;

		public long leftResetTime;
	}

	public class GS_BILLING_BONUSITEM_ADD_ACK
	{
		public int result;
	}

	/// <summary>
	/// Followed by i16BaseCount STORE_ITEM_BASE_DATA, i16BuyCount STOREBUYCOUNT_INFO and
	/// i16ItemVoucherDataCount ITEM_VOUCHER_DATA records, in that order.
	/// </summary>
	public class GS_STORE_INFO_ACK
	{
		public bool bStart;

		public bool bEnd;

		public bool bShowDLG;

		public sbyte i8Login;

		public int i32VoucherRefillTime;

		public short i16BaseCount;

		public short i16BuyCount;

		public short i16ItemVoucherDataCount;
	}

	public class STORE_ITEM_BASE_DATA
	{
		/// <summary>
		/// StoreManager.RefreshStoreData sorts the item mall list in ascending order of this ID.
		/// </summary>
		public long i64StoreID;

		public int i32ItemUnique;

		public int i32ItemNum;

		public int i32Price;
	}

	public class STOREBUYCOUNT_INFO
	{
		public long i64StoreID;

		/// <summary>
		/// StoreManager keeps one count per store ID, so a repeated ID keeps the last count added.
		/// </summary>
		public int i32BuyCount;
	}

	public class ITEM_VOUCHER_DATA
	{
		public long i64StoreID;

		public int i32ItemUnique;

		public int i32ItemNum;
	}

	/// <summary>
	/// Followed by i16BaseCount CASHSTORE_ITEM_BASE_DATA and i16ItemVoucherDataCount
	/// ITEM_CASHVOUCHER_DATA records.
	/// </summary>
	public class GS_CASHSTORE_INFO_ACK
	{
		public bool bStart;

		public bool bEnd;

		public short i16BaseCount;

		public short i16ItemVoucherDataCount;
	}

	public class CASHSTORE_ITEM_BASE_DATA
	{
		/// <summary>
		/// MainRight_Dlg takes the first of these records, in list order, as the recommended item.
		/// </summary>
		public long i64IDX;

		public int i32Price;
	}

	/// <summary>
	/// Followed by challengeTotalNum Challenge_Info and achieveGroupNum
	/// UserChallengeInfo.CompleteInfo records.
	/// </summary>
	public class GS_CHAR_CHALLENGE_GET_ACK
	{
		/// <summary>
		/// UserChallengeInfo.SetInitializeTime takes the three times in this same daily, monthly,
		/// weekly order.
		/// </summary>
		public long dailyInitializedTime;

		public long monthlyInitializedTime;

		public long weeklyInitializedTime;

		public short challengeTotalNum;

		public short achieveGroupNum;
	}

	public class Challenge_Info
	{
		/// <summary>
		/// UserChallengeInfo keys challenges by this unique, so a repeated value replaces the
		/// earlier entry, and ChallengeManager lists them in ascending order of it.
		/// </summary>
		public short i16ChallengeUnique;

		public long i64Value;
	}
}
