/// <summary>
/// Invite dialog. It lists invite candidates sorted by military point, or a single search result,
/// with one invite button per row.
/// </summary>
public class NewGuild_Invite_Dlg : Form
{
	/// <summary>
	/// Per-row button payload. The id and name are copied here, so the click handler does not
	/// depend on the row's current data.
	/// </summary>
	private class cBtnData
	{
		public long i64CharID;

		public char[] szCharName = new char[21];
	}

	/// <summary>
	/// Names match the control names looked up in each row.
	/// </summary>
	public enum E_LISTBOX_TYPE
	{
		DT_EpListBG,
		BT_EpBT,
		DT_Portrait,
		La_PlayerName,
		La_Player_Power,
		DT_Icon,
		La_UserLv,
		BT_Invite,
		DT_MG,
		La_PlayerName_MG
	}

	private UITextButton m_BT_Close;

	private UITextButton m_BT_SearchUser;

	private UIInput m_TF_SearchInviteUser;

	private BindScrollView m_NLB_InviteList;

	private System.Collections.Generic.List<Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO> m_InviteListInfo = new System.Collections.Generic.List<Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO>();

	public override void OnInitComponent()
	{
		this.m_BT_Close = base.GetControl<UITextButton>("BT_Close");
		this.m_BT_SearchUser = base.GetControl<UITextButton>("BT_SearchUser");
		this.m_TF_SearchInviteUser = base.GetControl<UIInput>("TF_WriteUserName");
		// Filename validation limits which characters can be typed into the search field.
		this.m_TF_SearchInviteUser.validation = UIInput.Validation.Filename;
		this.m_TF_SearchInviteUser.value = string.Empty;
		this.m_NLB_InviteList = base.GetControl<BindScrollView>("NLB_InviteMemberList");
		this.m_NLB_InviteList.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		// Called to fill a row each time the scroll view binds data to an item.
		this.m_NLB_InviteList.OnChange += new System.Action<LoopBaseItem, object>(this.SetInviteInfo);
		this.Bind_Event();
	}

	public override void OnInitData()
	{
		NrTSingleton<NewGuildManager>.Instance.Send_GS_NEWGUILD_INVITELIST_GET_REQ();
	}

	public override void OnShow()
	{
		// Keeps the scroll view's depth aligned with the container on each show.
		this.m_NLB_InviteList.depth = base.container.depth;
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	private void Bind_Event()
	{
		this.m_BT_Close.Click = new System.Action<UITextButton>(this.OnClick_Close);
		this.m_BT_SearchUser.Click = new System.Action<UITextButton>(this.OnClick_SearchInviteUser);
	}

	public void Clear_Data()
	{
		this.m_NLB_InviteList.Clear();
		this.m_InviteListInfo.Clear();
		this.m_NLB_InviteList.Repostiion();
	}

	/// <summary>
	/// Replaces the list with one search result. m_InviteListInfo is cleared but not refilled.
	/// </summary>
	public void Set_Search_Data(Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO data)
	{
		this.m_NLB_InviteList.Clear();
		this.m_InviteListInfo.Clear();
		this.m_NLB_InviteList.AddItem(data);
		this.m_NLB_InviteList.Repostiion();
	}

	public void Set_Data()
	{
		this.m_NLB_InviteList.Clear();
		this.m_InviteListInfo.Clear();
		System.Collections.Generic.Dictionary<long, Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO> inviteList = NrTSingleton<NewGuildManager>.Instance.GetInviteList();
		foreach (Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO current in inviteList.Values)
		{
			// Users who are already invited are left out.
			if (!NrTSingleton<NewGuildManager>.Instance.IsInvitedUser(current.i64CID))
			{
				this.m_InviteListInfo.Add(current);
			}
		}
		this.m_InviteListInfo.Sort(new System.Comparison<Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO>(this.Sort_MilitaryPoint));
		for (int i = 0; i < this.m_InviteListInfo.Count; i++)
		{
			this.m_NLB_InviteList.AddItem(this.m_InviteListInfo[i]);
		}
		this.m_NLB_InviteList.Repostiion();
	}

	private void SetInviteInfo(LoopBaseItem _item, object _data)
	{
		Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO nEWGUILD_INVITE_LIST_INFO = (Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO)_data;
		string text = string.Format("{0}", TKString.NEWString(nEWGUILD_INVITE_LIST_INFO.szCharName));
		// N0 adds group separators and no decimals. For example, 1234567 becomes "1,234,567" in an
		// en-US culture.
		string text2 = string.Format("{0:N0}", nEWGUILD_INVITE_LIST_INFO.i64MilitaryPoint);
		string text3 = string.Format("{0:N0}", nEWGUILD_INVITE_LIST_INFO.i32GovernmentLevel);
		string textByInterface = NrTSingleton<TableText>.Instance.GetTextByInterface("2200");
		UILabel uILabel = _item.Get<UILabel>("La_PlayerName");
		UILabel uILabel2 = _item.Get<UILabel>("La_PlayerName_MG");
		UISprite uISprite = _item.Get<UISprite>("DT_MG");
		// Job holders show a coloured name in the MG label with a grade icon. Everyone else uses
		// the plain label. The unused label is blanked so a reused row shows only one name.
		if (NrTSingleton<MGMGManager>.Instance.HasJob(nEWGUILD_INVITE_LIST_INFO.i16JobID, nEWGUILD_INVITE_LIST_INFO.i64CID))
		{
			text = NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(nEWGUILD_INVITE_LIST_INFO.i64CID, text, nEWGUILD_INVITE_LIST_INFO.i16JobID, false);
			uILabel.text = string.Empty;
			uILabel2.text = text;
			uISprite.gameObject.SetActive(true);
			uISprite.spriteName = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(nEWGUILD_INVITE_LIST_INFO.i16JobID, nEWGUILD_INVITE_LIST_INFO.i64CID);
		}
		else
		{
			uILabel.text = text;
			uILabel2.text = string.Empty;
			uISprite.gameObject.SetActive(false);
		}
		_item.Get<UILabel>("La_Player_Power").text = text2;
		_item.Get<UILabel>("La_UserLv").text = text3;
		UnityEngine.Texture2D texture2D = null;
		// A portrait kind of 0 or less falls back to the nation's general portrait.
		if (nEWGUILD_INVITE_LIST_INFO.i32PortraitKind > 0)
		{
			texture2D = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(nEWGUILD_INVITE_LIST_INFO.i32PortraitKind, eCHAR_IMG_TYPE.IMG_47x47);
		}
		else
		{
			texture2D = global::Common_General.GetNationGeneralPortrait((Protocol.Plugin.Define.eCOUNTRY)nEWGUILD_INVITE_LIST_INFO.byCountry);
		}
		if (texture2D != null)
		{
			_item.Get<UITexture>("DT_Portrait").mainTexture = texture2D;
		}
		else
		{
			_item.Get<UITexture>("DT_Portrait").mainTexture = null;
		}
		NewGuild_Invite_Dlg.cBtnData cBtnData = new NewGuild_Invite_Dlg.cBtnData();
		cBtnData.i64CharID = nEWGUILD_INVITE_LIST_INFO.i64CID;
		TKString.CharChar(nEWGUILD_INVITE_LIST_INFO.szCharName, ref cBtnData.szCharName);
		UITextButton uITextButton = _item.Get<UITextButton>("BT_Invite", cBtnData, new System.Action<UITextButton>(this.OnClick_Invite));
		uITextButton.Init_Label(textByInterface, 0);
	}

	/// <summary>
	/// Sorts descending, so a military point of 500 comes before 300. Equal points compare as 0.
	/// </summary>
	public int Sort_MilitaryPoint(Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO a, Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO b)
	{
		if (a.i64MilitaryPoint > b.i64MilitaryPoint)
		{
			return -1;
		}
		if (a.i64MilitaryPoint == b.i64MilitaryPoint)
		{
			return 0;
		}
		return 1;
	}

	private void OnClick_Close(UITextButton obj)
	{
		this.Close();
	}

	private void OnClick_SearchInviteUser(UITextButton obj)
	{
		string value = this.m_TF_SearchInviteUser.value;
		// An empty search field sends nothing and shows no spinner.
		if (string.IsNullOrEmpty(value))
		{
			return;
		}
		PROTOCOL.GS_NEWGUILD_INVITE_SEARCH_REQ gS_NEWGUILD_INVITE_SEARCH_REQ = new PROTOCOL.GS_NEWGUILD_INVITE_SEARCH_REQ();
		TKString.StringChar(value, ref gS_NEWGUILD_INVITE_SEARCH_REQ.szCharName);
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_INVITE_SEARCH_REQ, gS_NEWGUILD_INVITE_SEARCH_REQ);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	private void OnClick_Invite(UITextButton obj)
	{
		NewGuild_Invite_Dlg.cBtnData cBtnData = (NewGuild_Invite_Dlg.cBtnData)obj.data;
		// A button with no payload sends nothing.
		if (cBtnData == null)
		{
			return;
		}
		PROTOCOL.GS_NEWGUILD_INVITE_REQ gS_NEWGUILD_INVITE_REQ = new PROTOCOL.GS_NEWGUILD_INVITE_REQ();
		gS_NEWGUILD_INVITE_REQ.i64TargetCID = cBtnData.i64CharID;
		TKString.CharChar(cBtnData.szCharName, ref gS_NEWGUILD_INVITE_REQ.szCharName);
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_INVITE_REQ, gS_NEWGUILD_INVITE_REQ);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}
}
