/*
 * Holds the client-side store, billing, attendance and challenge state. BillingManager is reached
 * through NrTSingleton and owns one BillingBase, which starts a purchase through the Prime31
 * GoogleIAB plugin. StoreManager and CashStoreManager collect the records the server sends. The
 * dialogs copy lists out of them, and MainRight_Dlg picks the first cash product.
 * UserChallengeInfo keeps a character's challenge values, and ChallengeManager lists them.
 */
using PROTOCOL.GAME;

public enum eBILLING_TYPE
{
	NONE,
	GOOGLE
}

public class BillingManager
{
	/// <summary>
	/// The store's public key, which checks the purchases. It is not part of this source.
	/// </summary>
	public string PUBLICKEY = string.Empty;

	public bool InitPass;

	public eBILLING_TYPE m_eBillingType = eBILLING_TYPE.GOOGLE;

	/// <summary>
	/// This field is only set here, so getBillingBase returns the same object on every call.
	/// </summary>
	private BillingBase m_kBillingBase = new BillingBase();

	public static BillingManager Instance
	{
		get
		{
			return NrTSingleton<BillingManager>.Instance;
		}
	}

	public BillingBase getBillingBase()
	{
		return this.m_kBillingBase;
	}

	public eBILLING_TYPE GetBillingType()
	{
		return this.m_eBillingType;
	}
}

public class BillingBase
{
	public string GameServerID;

	/// <summary>
	/// Asks the billing SDK to buy the product; the payload names the account, the server and the
	/// billing type.
	/// </summary>
	public void PurchaseItem(int billingType, string userID, long sn, string serverName, int productIDX)
	{
		// The product index becomes the product id string, and the payload joins the four values
		// with a pipe. For example, user u1, sn 7, server s1 and type 1 give u1|7|s1|1.
		Prime31.GoogleIAB.purchaseProduct(productIDX.ToString(), string.Format("{0}|{1}|{2}|{3}", userID, sn, serverName, billingType));
	}
}

public class Store_BuyInfo_Dlg : Form
{
	public long m_i64ProductIDX;

	public static void SetBuyResultDlg(long productIDX)
	{
		// Open returns the dialog, and the product index is set on it right after it opens.
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_BuyInfo_Dlg>(G_ID.STORE_BUYINFO_DLG, string.Empty).m_i64ProductIDX = productIDX;
	}
}

/// <summary>
/// The values the server set for each product of a cash store, by IDX.
/// </summary>
public class CashStoreState
{
	public System.Collections.Generic.Dictionary<long, long[]> m_kData = new System.Collections.Generic.Dictionary<long, long[]>();

	public void SetData(long idx, params long[] values)
	{
		// The params array is stored by reference, and a repeated idx replaces the earlier values.
		this.m_kData[idx] = values;
	}
}

public class CashStoreManager
{
	public CashStoreState Trade_CashStore = new CashStoreState();

	public CashStoreState CashStore = new CashStoreState();

	public System.Collections.Generic.List<CASHSTORE_ITEM_BASE_DATA> m_kShopData = new System.Collections.Generic.List<CASHSTORE_ITEM_BASE_DATA>();

	public System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA>> m_kVoucherData = new System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA>>();

	public System.Collections.Generic.List<Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA> GetVoucherData(long productIDX)
	{
		System.Collections.Generic.List<Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA> data;
		// TryGetValue leaves data null for an index with no vouchers, so callers get null and not
		// an empty list.
		this.m_kVoucherData.TryGetValue(productIDX, out data);
		return data;
	}

	/// <summary>
	/// Only the product list and the voucher groups are cleared. Trade_CashStore and CashStore keep
	/// their values.
	/// </summary>
	public void Clear()
	{
		this.m_kShopData.Clear();
		this.m_kVoucherData.Clear();
	}

	public void AddShopData(CASHSTORE_ITEM_BASE_DATA data)
	{
		this.m_kShopData.Add(data);
	}

	public void AddVoucherData(Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA data)
	{
		// Vouchers are grouped by i64IDX. The first voucher of an index creates its list, and
		// later ones are appended in arrival order.
		if (!this.m_kVoucherData.ContainsKey(data.i64IDX))
		{
			this.m_kVoucherData[data.i64IDX] = new System.Collections.Generic.List<Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA>();
		}
		this.m_kVoucherData[data.i64IDX].Add(data);
	}
}

public class Trade_CashStore_Dlg : Form
{
	public System.Collections.Generic.Dictionary<long, long[]> m_kShown = new System.Collections.Generic.Dictionary<long, long[]>();

	public void SetData()
	{
		// The dictionary is copied, so later changes to the manager's table don't show here until
		// SetData runs again. The long[] arrays are still shared.
		this.m_kShown = new System.Collections.Generic.Dictionary<long, long[]>(NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.m_kData);
	}
}

public class Store_Dlg : Form
{
	public enum TB_INDEX
	{
		ITEM_INDEX,
		CASH_RECOMMEND_INDEX
	}

	public bool m_bShow;

	public Store_Dlg.TB_INDEX m_eTab;

	public System.Collections.Generic.List<STORE_ITEM_BASE_DATA> m_kShown = new System.Collections.Generic.List<STORE_ITEM_BASE_DATA>();

	public void Show()
	{
		this.m_bShow = true;
	}

	public void RefreshStoreInfo()
	{
		// The list is copied, so the dialog keeps its rows when StoreManager replaces or clears
		// m_kItemMallData. The records themselves are shared.
		this.m_kShown = new System.Collections.Generic.List<STORE_ITEM_BASE_DATA>(NrTSingleton<StoreManager>.Instance.m_kItemMallData);
	}

	public void Set_UserInfo(Store_Dlg.TB_INDEX tab)
	{
		this.m_eTab = tab;
	}
}

public static class MainRight_Dlg
{
	public static CASHSTORE_ITEM_BASE_DATA m_kRecommandItem;

	/// <summary>
	/// The recommended item is the cash store's first product.
	/// </summary>
	public static void RefreshRecommandItemAfterBuy()
	{
		System.Collections.Generic.List<CASHSTORE_ITEM_BASE_DATA> shop = NrTSingleton<CashStoreManager>.Instance.m_kShopData;
		// With an empty product list, the recommendation becomes null.
		MainRight_Dlg.m_kRecommandItem = (shop.Count > 0) ? shop[0] : null;
	}
}

/// <summary>
/// The item store as the server sent it; RefreshStoreData makes the store's item list from it.
/// </summary>
public class StoreManager
{
	public int VoucherRefillTime;

	public System.Collections.Generic.List<STORE_ITEM_BASE_DATA> m_kItemMallData = new System.Collections.Generic.List<STORE_ITEM_BASE_DATA>();

	public System.Collections.Generic.List<STORE_ITEM_BASE_DATA> m_kStoreItemBaseData = new System.Collections.Generic.List<STORE_ITEM_BASE_DATA>();

	public System.Collections.Generic.Dictionary<long, int> m_kBuyCount = new System.Collections.Generic.Dictionary<long, int>();

	public System.Collections.Generic.List<ITEM_VOUCHER_DATA> m_kItemVoucherData = new System.Collections.Generic.List<ITEM_VOUCHER_DATA>();

	public void ClearItemMallData()
	{
		this.m_kItemMallData.Clear();
	}

	public void ClearStoreItemBaseData()
	{
		this.m_kStoreItemBaseData.Clear();
	}

	public void ClearItemVoucherData()
	{
		this.m_kItemVoucherData.Clear();
	}

	public void ClearStoreBuyCount()
	{
		this.m_kBuyCount.Clear();
	}

	public void AddStoreItemBaseData(STORE_ITEM_BASE_DATA data)
	{
		this.m_kStoreItemBaseData.Add(data);
	}

	public void AddStoreBuyCountInfo(long storeID, int buyCount)
	{
		// This is an indexer assignment, so a repeated store ID overwrites its count rather than
		// throwing.
		this.m_kBuyCount[storeID] = buyCount;
	}

	public void AddItemVoucherData(ITEM_VOUCHER_DATA data)
	{
		this.m_kItemVoucherData.Add(data);
	}

	public void RefreshStoreData()
	{
		// A new list replaces m_kItemMallData, so a holder of the old list keeps it. The sort is
		// ascending by i64StoreID, so IDs 30, 10, 20 become 10, 20, 30. Equal IDs may end up in
		// any order.
		this.m_kItemMallData = new System.Collections.Generic.List<STORE_ITEM_BASE_DATA>(this.m_kStoreItemBaseData);
		this.m_kItemMallData.Sort((a, b) => a.i64StoreID.CompareTo(b.i64StoreID));
	}
}

public class AttendanceCheckInfoManager
{
	public short ATTENDANCE_CHECK_CNT;

	public short ATTENDANCE_CHECK_CYCLE;

	public bool IS_ATTENDANCE_ENABLE;

	public System.Collections.Generic.SortedDictionary<short, ATTENDANCE_CHECK_INFO> m_kInfo = new System.Collections.Generic.SortedDictionary<short, ATTENDANCE_CHECK_INFO>();

	public static AttendanceCheckInfoManager GetInstance()
	{
		return NrTSingleton<AttendanceCheckInfoManager>.Instance;
	}

	/// <summary>
	/// Keeps the record of its day.
	/// </summary>
	public void Add(ATTENDANCE_CHECK_INFO info)
	{
		// The sorted dictionary yields the records in ascending day order.
		this.m_kInfo[info.i16Day] = info;
	}
}

public class UserChallengeInfo
{
	public class CompleteInfo
	{
		public int i32GroupUnique;

		public long i64CompleteFlag;
	}

	public long[] m_i64InitializeTime = new long[3];

	public System.Collections.Generic.SortedDictionary<short, Challenge_Info> m_kChallenge = new System.Collections.Generic.SortedDictionary<short, Challenge_Info>();

	public System.Collections.Generic.List<UserChallengeInfo.CompleteInfo> m_kCompleteInfo = new System.Collections.Generic.List<UserChallengeInfo.CompleteInfo>();

	public void SetInitializeTime(long daily, long monthly, long weekly)
	{
		// Index 0 holds the daily time, index 1 the monthly and index 2 the weekly.
		this.m_i64InitializeTime = new long[] { daily, monthly, weekly };
	}

	public void Init()
	{
		// Only the challenge values are cleared. The entries in m_kCompleteInfo stay.
		this.m_kChallenge.Clear();
	}

	public void SetUserChallengeInfo(Challenge_Info info)
	{
		this.m_kChallenge[info.i16ChallengeUnique] = info;
	}

	public void SetUserChallengeCompleteInfo(UserChallengeInfo.CompleteInfo info)
	{
		this.m_kCompleteInfo.Add(info);
	}
}

/// <summary>
/// The challenges the player's challenge list shows, made anew on refresh.
/// </summary>
public class ChallengeManager
{
	public System.Collections.Generic.List<Challenge_Info> m_kChallenge = new System.Collections.Generic.List<Challenge_Info>();

	public void RefreshChallenge()
	{
		// The sorted dictionary's values come in ascending challenge-unique order, so each refresh
		// builds a new list in that order.
		this.m_kChallenge = new System.Collections.Generic.List<Challenge_Info>(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserChallengeInfo().m_kChallenge.Values);
	}
}
