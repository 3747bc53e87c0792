/// <summary>
/// Lists players who can be invited to the guild in a bound scroll view and sends invite and search
/// requests. OnInitData asks NewGuildManager for the invite list. Set_Data copies the players the
/// manager has not marked as invited, sorts them by military point and adds them to the view. The
/// view calls SetInviteInfo for each row it draws. A name search sends a request, and
/// Set_Search_Data replaces the list with the single result it receives.
/// </summary>
public class NewGuild_Invite_Dlg : Form
{
	/// <summary>
	/// Per-row payload attached to the invite button, holding a copy of the candidate's ID and name
	/// for OnClick_Invite.
	/// </summary>
	private class cBtnData
	{
		public long i64CharID;

		/// <summary>
		/// Fixed 21-char buffer filled by TKString.CharChar from the candidate's name.
		/// </summary>
		public char[] szCharName = new char[21];
	}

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

	/// <summary>
	/// Holds the filtered, sorted candidates from Set_Data; Set_Search_Data clears it and does not
	/// add its result.
	/// </summary>
	private System.Collections.Generic.List<Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO> m_InviteListInfo = new System.Collections.Generic.List<Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO>();

	public override void OnInitComponent()
	{
		this.m_BT_Close = base.GetControl<UITextButton>("BT_Close");
		this.m_BT_SearchUser = base.GetControl<UITextButton>("BT_SearchUser");
		this.m_TF_SearchInviteUser = base.GetControl<UIInput>("TF_WriteUserName");
		// File-name validation limits which characters can be typed into the search box.
		this.m_TF_SearchInviteUser.validation = UIInput.Validation.Filename;
		this.m_TF_SearchInviteUser.value = string.Empty;
		this.m_NLB_InviteList = base.GetControl<BindScrollView>("NLB_InviteMemberList");
		// Initialised with the container depth and GUI layer; OnShow copies the depth again each
		// time the dialog is shown.
		this.m_NLB_InviteList.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		this.m_NLB_InviteList.OnChange += new System.Action<LoopBaseItem, object>(this.SetInviteInfo);
		this.Bind_Event();
	}

	public override void OnInitData()
	{
		NrTSingleton<NewGuildManager>.Instance.Send_GS_NEWGUILD_INVITELIST_GET_REQ();
	}

	public override void OnShow()
	{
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

	public void Set_Search_Data(Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO data)
	{
		// Clearing both the view and the list means only the search result is shown, without the
		// invited-user filter or the sort.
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
			// Players already invited are left out of the list.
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

	/// <summary>
	/// Binds one candidate to a recycled row: name with optional job styling, power, level,
	/// portrait and an invite button carrying a new cBtnData.
	/// </summary>
	private void SetInviteInfo(LoopBaseItem _item, object _data)
	{
		Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO inviteInfo = (Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO)_data;
		string charName = TKString.NEWString(inviteInfo.szCharName);
		string militaryPointText = string.Format("{0:N0}", inviteInfo.i64MilitaryPoint);
		string levelText = string.Format("{0:N0}", inviteInfo.i32GovernmentLevel);
		string textByInterface = NrTSingleton<TableText>.Instance.GetTextByInterface("2200");
		UILabel nameLabel = _item.Get<UILabel>("La_PlayerName");
		UILabel mgNameLabel = _item.Get<UILabel>("La_PlayerName_MG");
		UISprite mgSprite = _item.Get<UISprite>("DT_MG");
		// Both branches set both name labels and the sprite's visibility, so a recycled row never
		// keeps the other branch's name or job sprite.
		if (NrTSingleton<MGMGManager>.Instance.HasJob(inviteInfo.i16JobID, inviteInfo.i64CID))
		{
			charName = NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(inviteInfo.i64CID, charName, inviteInfo.i16JobID, false);
			nameLabel.text = string.Empty;
			mgNameLabel.text = charName;
			mgSprite.gameObject.SetActive(true);
			mgSprite.spriteName = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(inviteInfo.i16JobID, inviteInfo.i64CID);
		}
		else
		{
			nameLabel.text = charName;
			mgNameLabel.text = string.Empty;
			mgSprite.gameObject.SetActive(false);
		}
		_item.Get<UILabel>("La_Player_Power").text = militaryPointText;
		_item.Get<UILabel>("La_UserLv").text = levelText;
		UnityEngine.Texture2D texture2D = null;
		// A positive portrait kind selects that character portrait; otherwise the nation portrait
		// for the candidate's country is used.
		if (inviteInfo.i32PortraitKind > 0)
		{
			texture2D = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(inviteInfo.i32PortraitKind, eCHAR_IMG_TYPE.IMG_47x47);
		}
		else
		{
			texture2D = Common_General.GetNationGeneralPortrait((Protocol.Plugin.Define.eCOUNTRY)inviteInfo.byCountry);
		}
		_item.Get<UITexture>("DT_Portrait").mainTexture = texture2D;
		NewGuild_Invite_Dlg.cBtnData cBtnData = new NewGuild_Invite_Dlg.cBtnData();
		cBtnData.i64CharID = inviteInfo.i64CID;
		TKString.CharChar(inviteInfo.szCharName, ref cBtnData.szCharName);
		UITextButton inviteButton = _item.Get<UITextButton>("BT_Invite", cBtnData, new System.Action<UITextButton>(this.OnClick_Invite));
		inviteButton.Init_Label(textByInterface, 0);
	}

	/// <summary>
	/// Orders by military point, highest first: 500 against 200 returns -1, so 500 comes first, and
	/// equal points return 0.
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
		// An empty search box sends no request.
		if (string.IsNullOrEmpty(value))
		{
			return;
		}
		PROTOCOL.GS_NEWGUILD_INVITE_SEARCH_REQ searchReq = new PROTOCOL.GS_NEWGUILD_INVITE_SEARCH_REQ();
		TKString.StringChar(value, ref searchReq.szCharName);
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_INVITE_SEARCH_REQ, searchReq);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	private void OnClick_Invite(UITextButton obj)
	{
		NewGuild_Invite_Dlg.cBtnData cBtnData = (NewGuild_Invite_Dlg.cBtnData)obj.data;
		// A button without row data sends nothing.
		if (cBtnData == null)
		{
			return;
		}
		PROTOCOL.GS_NEWGUILD_INVITE_REQ inviteReq = new PROTOCOL.GS_NEWGUILD_INVITE_REQ();
		inviteReq.i64TargetCID = cBtnData.i64CharID;
		TKString.CharChar(cBtnData.szCharName, ref inviteReq.szCharName);
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_INVITE_REQ, inviteReq);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}
}
