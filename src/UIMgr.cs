public enum G_ID
{
	NONE,
	HUD_DLG,
	NEWGUILD_MAIL_DLG,
	NEWGUILD_INVITE_DLG,
	NEWGUILD_HIDEOUT_DLG,
	NEWGUILD_HIDEOUT2_DLG,
	COLOSSEUM_MAIN_DLG,
	COLOSSEUM_RANKING_REWARD_DLG,
	COLOSSEUM_HISTORY_DLG,
	COLOSSEUM_GENERALSELECT_DLG,
	RANKING_DLG,
	BUY_CASH_DLG,
	NOTIFY_MESSAGE_MOBILE_DLG,
	DLG_NOTIFY_MESSAGE = NOTIFY_MESSAGE_MOBILE_DLG,
	TUTORIAL_WB,
	GM_ATTENDANCE_DLG,
	STORE_DLG,
	STORE_BUYINFO_DLG,
	CASHSTORE_FREE_DLG,
	TRADE_CASHSTORE_DLG,
	MAIN_RIGHT_DLG,
	CASTLE_DLG,
	CASTLE_QUEST_DLG,
	CASTLE_WALL_DLG,
	TERRITORY_GENERAL_SELECT,
	STATUS0_DLG,
	GENERAL_INFO_DLG,
	GENERAL_TRAINING_DLG
}

/// <summary>
/// Keeps the open dialogs by G_ID and starts each as the engine would.
/// </summary>
public class UIMgr : MonoBehaviour_Singleton<UIMgr>
{
	private System.Collections.Generic.Dictionary<G_ID, object> m_kForms = new System.Collections.Generic.Dictionary<G_ID, object>();

	/// <summary>
	/// Makes T and starts it: a Form loads its view and runs OnInitComponent, OnInitData and
	/// OnShow; an EzForm runs InitializeComponent and SetComponent. An open dialog is returned as
	/// it is.
	/// </summary>
	public T Open<T>(G_ID id, string name = "") where T : class, new()
	{
		T dlg = this.Get<T>(id, name);
		if (dlg != null)
		{
			return dlg;
		}
		dlg = new T();
		this.m_kForms[id] = dlg;
		Form form = dlg as Form;
		if (form != null)
		{
			form.container.formId = (int)id;
			form.m_kControls = UIBaseFileManager.LoadView("UI/" + typeof(T).Name);
			form.OnInitComponent();
			form.OnInitData();
			form.OnShow();
		}
		UnityForms.EzForm ezForm = dlg as UnityForms.EzForm;
		if (ezForm != null)
		{
			ezForm.m_eID = id;
			ezForm.InitializeComponent();
			ezForm.SetComponent();
		}
		return dlg;
	}

	public T Get<T>(G_ID id, string name = "") where T : class
	{
		object dlg;
		this.m_kForms.TryGetValue(id, out dlg);
		return dlg as T;
	}

	public void Close(G_ID id, string name = "")
	{
		object dlg;
		if (this.m_kForms.TryGetValue(id, out dlg))
		{
			this.m_kForms.Remove(id);
			if (dlg is Form)
			{
				((Form)dlg).OnClose();
			}
		}
	}

	public bool IsVisible(G_ID id)
	{
		return this.m_kForms.ContainsKey(id);
	}

	/// <summary>
	/// One frame: the engine calls the open forms' Update.
	/// </summary>
	public void Update()
	{
		foreach (object dlg in new System.Collections.Generic.List<object>(this.m_kForms.Values))
		{
			if (dlg is UnityForms.EzForm)
			{
				((UnityForms.EzForm)dlg).Update();
			}
		}
	}
}
