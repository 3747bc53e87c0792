/// <summary>
/// Shows a guild's discovered hideouts in a sortable list box that recycles its rows. SetData turns
/// the server array into GuildHideoutInfo rows and skips hideouts the world table does not know.
/// Sort then orders the rows by the last chosen drop-down entry, and RefreshHideoutList rebuilds
/// the list box from them. Choosing a new drop-down entry re-sorts and rebuilds the same rows. Each
/// frame, Update rewrites every row's remaining-time label from the expiry stored on that label,
/// and re-enables the refresh button once its cooldown has passed.
/// </summary>
public class NewGuild_Hideout_Dlg : UnityForms.EzForm
{
    /// <summary>
    /// Per-hideout values copied by SetData from the server record and the world table;
    /// SetHideoutComponents writes them into one list row.
    /// </summary>
    private struct GuildHideoutInfo
    {
        public string HideoutName;

        public string LocationText;

        public string DistanceText;

        public string DiscoverName;

        /// <summary>
        /// Absolute expiry, compared each frame against Plugin_Common.GetCurTime() after being
        /// stored as the time label's Data.
        /// </summary>
        public long ExpireTime;

        public int EnemyBossCharKind;

        /// <summary>
        /// RemainedHp divided by MaxHp in float, so 300 of 1200 gives 0.25 for the progress bar.
        /// </summary>
        public float HpGauge;

        /// <summary>
        /// Stays 0, and DistanceText stays null, when the user has no territory info, so such rows
        /// sort as nearest.
        /// </summary>
        public float Distance;

        public int NeedAp;

        public int Grade;

        public bool IsTimeOver;

        public CELL_POS Position;
    }

    /// <summary>
    /// Drop-down index i is cast straight to this enum, so SetComponent adds one entry per value
    /// before Count, in this order.
    /// </summary>
    private enum OrderBy
    {
        ExpireTimeDesc,
        ExpireTimeAsc,
        GradeAsc,
        GradeDesc,
        DistanceDesc,
        DistanceAsc,
        NeedApDesc,
        NeedApAsc,
        Count
    }

    /// <summary>
    /// Element indices inside a list row. 9 has no entry.
    /// </summary>
    private enum HideoutComponent
    {
        GradeImage = 1,
        /// <summary>
        /// Each name after GradeImage takes the next number, so this is 2 and DiscoverNameLabel is
        /// 8.
        /// </summary>
        ExposureTimeLabel,
        EnemyFaceImage,
        HideoutNameLabel,
        NeedApTextLabel,
        LocationTextLabel,
        DistanceTextLabel,
        DiscoverNameLabel,
        HpProgressBar = 10,
        GotoHideoutButton
    }

    /// <summary>
    /// Seconds added to the current time in OnClickRefresh; the button stays disabled until
    /// UpdateRefreshComponent sees that time passed.
    /// </summary>
    private const int REFRESH_INTERVAL_TIME = 10;

    private UnityForms.Label GuildHideoutListEmptyLabel;

    private UnityForms.NewListBox GuildHideoutListBox;

    private UnityForms.DropDownList HideoutDropDownList;

    private UnityForms.Button RefreshButton;

    /// <summary>
    /// Starts at ExpireTimeDesc, the first drop-down entry; SetData sorts by it so a refreshed list
    /// keeps the user's chosen order.
    /// </summary>
    private NewGuild_Hideout_Dlg.OrderBy LastOrderBy;

    /// <summary>
    /// Count sent by the server; SetData reads this many array entries, and RefreshHideoutList uses
    /// it rather than GuildHideouts.Count to choose between the list and the empty label, so if
    /// every entry was skipped the list is empty while the label stays hidden.
    /// </summary>
    private int HideoutCount;

    private System.Collections.Generic.List<NewGuild_Hideout_Dlg.GuildHideoutInfo> GuildHideouts = new System.Collections.Generic.List<NewGuild_Hideout_Dlg.GuildHideoutInfo>();

    /// <summary>
    /// Defaults to DateTime.MinValue, so the refresh button is re-enabled on the first Update
    /// before any refresh click.
    /// </summary>
    private System.DateTime RefreshableTime;

    /// <summary>
    /// Filled in SetData and shown once a row's expiry has passed.
    /// </summary>
    private string TimeOverText = string.Empty;

    /// <summary>
    /// Loads the tablet layout into this form, then centres it and shows the dark backdrop.
    /// </summary>
    public override void InitializeComponent()
    {
        UnityForms.EzForm EzForm = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.TABLET, ref EzForm, "Guild/dlg_Newguild_Hideout_mobile", G_ID.NEWGUILD_HIDEOUT_DLG, false);
        base.SetScreenCenter();
        base.ShowBlackBG();
    }

    /// <summary>
    /// Looks up the controls, binds their handlers and fills the sort drop-down; it runs before any
    /// data arrives, so the list box starts empty.
    /// </summary>
    public override void SetComponent()
    {
        // A missing background texture only logs a warning; the rest of the dialog is still set
        // up.
        UnityForms.DrawTexture drawTexture = base.GetControl("DT_PubBG") as UnityForms.DrawTexture;
        UnityEngine.Texture2D texture2D = Teldetec.Memory.ResourceCache.LoadFromResources("Texture/Territory/territory_general_bg") as UnityEngine.Texture2D;
        if (texture2D != null)
        {
            drawTexture.SetTexture(texture2D);
        }
        else
        {
            TsLog.LogWarning("territory_general_bg.png load fail~~!!!");
        }
        UnityForms.Button button = base.GetControl("BT_Close") as UnityForms.Button;
        button.Click = new EZValueChangedDelegate(this.OnClickClose);
        // Hidden here and shown only by RefreshHideoutList when the hideout count is zero.
        this.GuildHideoutListEmptyLabel = (base.GetControl("La_ListEmpty") as UnityForms.Label);
        this.GuildHideoutListEmptyLabel.Visible = false;
        this.RefreshButton = (base.GetControl("BT_Refresh") as UnityForms.Button);
        this.RefreshButton.Click = new EZValueChangedDelegate(this.OnClickRefresh);
        UnityForms.Toolbar toolbar = base.GetControl("TB_ToolBar") as UnityForms.Toolbar;
        toolbar.Control_Tab[0].Text = NrTSingleton<TableText>.Instance.GetTextByInterface("1156");
        toolbar.FirstSetting();
        this.GuildHideoutListBox = (base.GetControl("NLB_HideoutList") as UnityForms.NewListBox);
        // Reuse mode lets the list box recycle row objects, which ReuseGuildHideout refills from
        // GuildHideouts.
        this.GuildHideoutListBox.ReUse = true;
        this.HideoutDropDownList = (base.GetControl("DDL_Sort") as UnityForms.DropDownList);
        this.HideoutDropDownList.AddValueChangedDelegate(new EZValueChangedDelegate(this.OnChangedValueDropDownList));
        this.HideoutDropDownList.SetViewArea(8);
        this.HideoutDropDownList.Clear();
        // Entry i gets the text for OrderBy value i, each prefixed with a space, so the selected
        // index maps back to the same order.
        for (int i = 0; i < (int)NewGuild_Hideout_Dlg.OrderBy.Count; i++)
        {
            string text = string.Empty;
            switch (i)
            {
                case 0:
                    text = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("2978");
                    break;
                case 1:
                    text = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("2979");
                    break;
                case 2:
                    text = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("172");
                    break;
                case 3:
                    text = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("173");
                    break;
                case 4:
                    text = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("2980");
                    break;
                case 5:
                    text = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("2981");
                    break;
                case 6:
                    text = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("2982");
                    break;
                case 7:
                    text = " " + NrTSingleton<TableText>.Instance.GetTextByInterface("2983");
                    break;
                default:
                    text = "No name";
                    break;
            }
            UnityForms.ListItem item = new UnityForms.ListItem();
            item.SetColumnStr(0, text, NrTSingleton<CTextParser>.Instance.GetTextColor("1605"));
            this.HideoutDropDownList.Add(item);
        }
        this.HideoutDropDownList.SetFirstItem();
    }

    /// <summary>
    /// Each frame first updates the countdown labels and then the refresh cooldown.
    /// </summary>
    public override void Update()
    {
        base.Update();
        this.UpdateHideoutExposureTimeComponents();
        this.UpdateRefreshComponent();
    }

    private void OnClickClose(IUIObject obj)
    {
        this.Close();
    }

    /// <summary>
    /// Sends a hideout list request, shows the loading spinner and starts a ten-second cooldown on
    /// the button.
    /// </summary>
    private void OnClickRefresh(IUIObject obj)
    {
        PROTOCOL.GAME.C2GS_GUILD_HIDEOUT_LIST_GET_REQ cS_GUILD_HIDEOUT_LIST_GET_REQ = new PROTOCOL.GAME.C2GS_GUILD_HIDEOUT_LIST_GET_REQ();
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.C2GS_GUILD_HIDEOUT_LIST_GET_REQ, cS_GUILD_HIDEOUT_LIST_GET_REQ);
        LoadingSpin_Dlg.Show_LoadingSpin(true);
        // For example, a click at time t keeps the button disabled until the first frame after t
        // plus 10 seconds.
        this.RefreshableTime = System.DateTime.Now.AddSeconds(REFRESH_INTERVAL_TIME);
        this.RefreshButton.SetEnabled(false);
        this.RefreshButton.SetTexture("Win_B_common03");
    }

    private void OnChangedValueDropDownList(IUIObject obj)
    {
        UnityForms.DropDownList dropDownList = obj as UnityForms.DropDownList;
        // The assignment stores the choice in LastOrderBy before sorting, so later SetData calls
        // reuse it.
        this.Sort(this.LastOrderBy = (NewGuild_Hideout_Dlg.OrderBy)dropDownList.SelectIndex);
    }

    /// <summary>
    /// Called by the list box when it recycles a row for data index index; a fresh item is built
    /// from that hideout and replaces the row's contents.
    /// </summary>
    private void ReuseGuildHideout(IUIObject obj, int index)
    {
        // Indices at or beyond the rows kept are left untouched.
        if (index < this.GuildHideouts.Count)
        {
            UnityForms.NewListItem newListItem = new UnityForms.NewListItem(this.GuildHideoutListBox.ColumnNum, true);
            this.SetHideoutComponents(ref newListItem, this.GuildHideouts[index]);
            this.GuildHideoutListBox.UpdateContents(index, newListItem);
        }
    }

    /// <summary>
    /// The button's Data holds the CELL_POS attached by SetHideoutComponents; its coordinates go to
    /// the bookmark manager before either move path reads them.
    /// </summary>
    private void OnClickGoToHideout(IUIObject obj)
    {
        CELL_POS position = (obj as IEZDragDrop).Data as CELL_POS;
        NrTSingleton<BookMarkManager>.Instance.POS_X = position.m_iPosX;
        NrTSingleton<BookMarkManager>.Instance.POS_Y = position.m_iPosY;
        // In the world scene the move goes through the HUD's left menu and sets WORLDCHECK; if the
        // HUD or its left menu is absent nothing moves, but both dialogs still close.
        if (Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.WORLD))
        {
            Hud_Dlg hud_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD_DLG, string.Empty);
            if (hud_Dlg != null && hud_Dlg.leftMenu != null)
            {
                hud_Dlg.leftMenu.MoveWorld();
                NrTSingleton<BookMarkManager>.Instance.WORLDCHECK = true;
            }
        }
        else
        {
            NrTSingleton<BookMarkManager>.Instance.WorldMapMove();
        }
        this.Close();
        // Closes a second hideout dialog as well, so neither stays open after the move.
        MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.NEWGUILD_HIDEOUT2_DLG, string.Empty);
    }

    /// <summary>
    /// Replaces all rows with the server data, then sorts and redraws through Sort.
    /// </summary>
    public void SetData(int hideoutCount, Protocol.Plugin.Define.GUILD_HIDEOUT[] guildHideouts)
    {
        this.HideoutCount = hideoutCount;
        this.GuildHideouts.Clear();
        this.TimeOverText = NrTSingleton<TableText>.Instance.GetTextByInterface("2962");
        string textByInterface = NrTSingleton<TableText>.Instance.GetTextByInterface("1149");
        string textByInterface2 = NrTSingleton<TableText>.Instance.GetTextByInterface("1268");
        // Indexes guildHideouts up to hideoutCount - 1, so the array must hold at least
        // hideoutCount entries.
        for (int i = 0; i < this.HideoutCount; i++)
        {
            DataWorldHideout worldHideout = NrTSingleton<TableWorldHideout>.Instance.GetWorldHideout(guildHideouts[i].HideoutUnique);
            // Entries whose HideoutUnique is not in the world table are dropped without a row.
            if (worldHideout != null)
            {
                NewGuild_Hideout_Dlg.GuildHideoutInfo guildHideoutInfo = default(NewGuild_Hideout_Dlg.GuildHideoutInfo);
                guildHideoutInfo.Grade = worldHideout.Grade;
                guildHideoutInfo.ExpireTime = guildHideouts[i].ExpireTime;
                guildHideoutInfo.EnemyBossCharKind = (int)worldHideout.EnemyBossCharKind;
                guildHideoutInfo.HideoutName = worldHideout.GetName();
                guildHideoutInfo.HpGauge = (float)guildHideouts[i].RemainedHp / worldHideout.MaxHp;
                guildHideoutInfo.Position = new CELL_POS();
                guildHideoutInfo.Position.m_iPosX = guildHideouts[i].PosX;
                guildHideoutInfo.Position.m_iPosY = guildHideouts[i].PosY;
                // Fills the location template by replacing its x and y parameters with the cell
                // coordinates.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref guildHideoutInfo.LocationText, new object[]
				{
					textByInterface,
					"x",
					guildHideouts[i].PosX,
					"y",
					guildHideouts[i].PosY
				});
                Protocol.Plugin.Define.TERRITORY_INFO territoryInfo = UserTerritroyManager.Get_UserTerritoryInfo();
                if (territoryInfo != null)
                {
                    guildHideoutInfo.Distance = NrTSingleton<WorldCellManager>.Instance.CalcDistance(territoryInfo.i32PosX, territoryInfo.i32PosY, guildHideouts[i].PosX, guildHideouts[i].PosY);
                    // The distance is formatted with one decimal, so 12.34 shows as 12.3.
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref guildHideoutInfo.DistanceText, new object[]
					{
						textByInterface2,
						"count",
						string.Format("{0:f1}", guildHideoutInfo.Distance)
					});
                }
                guildHideoutInfo.NeedAp = worldHideout.NeedAp;
                guildHideoutInfo.DiscoverName = TKString.NEWString(guildHideouts[i].DiscoverName);
                guildHideoutInfo.IsTimeOver = false;
                this.GuildHideouts.Add(guildHideoutInfo);
            }
        }
        // Sorting by the stored order also rebuilds the list box, so SetData needs no separate
        // refresh call.
        this.Sort(this.LastOrderBy);
    }

    /// <summary>
    /// Rebuilds the list box from GuildHideouts in its current order, or shows the empty label when
    /// the count is zero.
    /// </summary>
    public void RefreshHideoutList()
    {
        if (0 < this.HideoutCount)
        {
            this.GuildHideoutListEmptyLabel.Visible = false;
            this.GuildHideoutListBox.AddReUseScrollDelegate(new EZReUseScrollDelegate(this.ReuseGuildHideout));
            this.GuildHideoutListBox.Clear();
            for (int i = 0; i < this.GuildHideouts.Count; i++)
            {
                // Rows are added only while the list box reports its reusable item limit not
                // exceeded; rows beyond that are filled through ReuseGuildHideout when scrolled
                // into view.
                if (!this.GuildHideoutListBox.IsReUseListItemsExcced())
                {
                    UnityForms.NewListItem newListItem = new UnityForms.NewListItem(this.GuildHideoutListBox.ColumnNum, true);
                    this.SetHideoutComponents(ref newListItem, this.GuildHideouts[i]);
                    this.GuildHideoutListBox.Add(newListItem);
                }
            }
            this.GuildHideoutListBox.RepositionItems();
        }
        else
        {
            this.GuildHideoutListBox.Clear();
            this.GuildHideoutListEmptyLabel.Visible = true;
        }
    }

    /// <summary>
    /// Writes one hideout into the row elements numbered by HideoutComponent, and resets the row's
    /// time-over flag.
    /// </summary>
    private void SetHideoutComponents(ref UnityForms.NewListItem item, NewGuild_Hideout_Dlg.GuildHideoutInfo hideout)
    {
        // GetRankImage returns null for grades outside 1 to 6.
        item.SetListItemData((int)HideoutComponent.GradeImage, this.GetRankImage(hideout.Grade), null, null);
        UnityEngine.Texture2D texture2D = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(hideout.EnemyBossCharKind, eCHAR_IMG_TYPE.IMG_47x47);
        // When the boss portrait is missing, the face element is left unset.
        if (texture2D != null)
        {
            item.SetListItemData((int)HideoutComponent.EnemyFaceImage, texture2D, null, null);
        }
        // The label text starts empty; the expiry rides along as element data and is turned into
        // text by the next Update.
        item.SetListItemData((int)HideoutComponent.ExposureTimeLabel, string.Empty, hideout.ExpireTime, null);
        item.SetListItemData((int)HideoutComponent.HideoutNameLabel, hideout.HideoutName, null, null);
        item.SetListItemData((int)HideoutComponent.LocationTextLabel, hideout.LocationText, null, null);
        item.SetListItemData((int)HideoutComponent.DistanceTextLabel, hideout.DistanceText, null, null);
        item.SetListItemData((int)HideoutComponent.NeedApTextLabel, hideout.NeedAp.ToString(), null, null);
        item.SetListItemData((int)HideoutComponent.DiscoverNameLabel, hideout.DiscoverName, null, null);
        item.SetListItemData((int)HideoutComponent.HpProgressBar, hideout.HpGauge, null);
        item.SetListItemData((int)HideoutComponent.GotoHideoutButton, hideout.Position, new EZValueChangedDelegate(this.OnClickGoToHideout));
        // Row-level time-over flag: false until UpdateHideoutExposureTimeComponents writes the
        // time-over text once and sets it to true.
        item.Data = false;
    }

    /// <summary>
    /// For each row, shows the remaining time while it is positive; otherwise writes the time-over
    /// text once and sets the row's flag.
    /// </summary>
    private void UpdateHideoutExposureTimeComponents()
    {
        for (int i = 0; i < this.GuildHideoutListBox.Count; i++)
        {
            UIListItemContainer itemContainer = this.GuildHideoutListBox.GetItem(i) as UIListItemContainer;
            if (itemContainer != null)
            {
                bool isTimeOver = (bool)itemContainer.Data;
                UnityForms.Label label = itemContainer.GetElement((int)HideoutComponent.ExposureTimeLabel) as UnityForms.Label;
                long expireTime = (long)label.Data;
                // For example, expiry 1000 and current time 940 leave 60, which is formatted as a
                // countdown; at 0 or less the else branch runs.
                long remainTime = expireTime - Plugin_Common.GetCurTime();
                if (0L < remainTime)
                {
                    label.Text = Plugin_Common.CustomConvertTime_Ing(remainTime);
                }
                else if (!isTimeOver)
                {
                    label.Text = this.TimeOverText;
                    itemContainer.Data = true;
                }
            }
        }
    }

    private void UpdateRefreshComponent()
    {
        // CompareTo is positive only when the current time is strictly after RefreshableTime; once
        // it is, the button is re-enabled on every frame.
        if (0 < System.DateTime.Now.CompareTo(this.RefreshableTime))
        {
            this.RefreshButton.SetEnabled(true);
            this.RefreshButton.SetTexture("Win_B_common06");
        }
    }

    /// <summary>
    /// Reorders GuildHideouts in place with List.Sort, which is not stable, so rows with equal keys
    /// may change places; the list box is rebuilt either way.
    /// </summary>
    private void Sort(NewGuild_Hideout_Dlg.OrderBy order)
    {
        switch (order)
        {
            case NewGuild_Hideout_Dlg.OrderBy.ExpireTimeDesc:
                this.GuildHideouts.Sort((hideout1, hideout2) => hideout2.ExpireTime.CompareTo(hideout1.ExpireTime));
                break;
            case NewGuild_Hideout_Dlg.OrderBy.ExpireTimeAsc:
                this.GuildHideouts.Sort((hideout1, hideout2) => hideout1.ExpireTime.CompareTo(hideout2.ExpireTime));
                break;
            case NewGuild_Hideout_Dlg.OrderBy.GradeAsc:
                this.GuildHideouts.Sort((hideout1, hideout2) => hideout1.Grade.CompareTo(hideout2.Grade));
                break;
            case NewGuild_Hideout_Dlg.OrderBy.GradeDesc:
                this.GuildHideouts.Sort((hideout1, hideout2) => hideout2.Grade.CompareTo(hideout1.Grade));
                break;
            case NewGuild_Hideout_Dlg.OrderBy.DistanceDesc:
                this.GuildHideouts.Sort((hideout1, hideout2) => hideout2.Distance.CompareTo(hideout1.Distance));
                break;
            case NewGuild_Hideout_Dlg.OrderBy.DistanceAsc:
                this.GuildHideouts.Sort((hideout1, hideout2) => hideout1.Distance.CompareTo(hideout2.Distance));
                break;
            case NewGuild_Hideout_Dlg.OrderBy.NeedApDesc:
                this.GuildHideouts.Sort((hideout1, hideout2) => hideout2.NeedAp.CompareTo(hideout1.NeedAp));
                break;
            case NewGuild_Hideout_Dlg.OrderBy.NeedApAsc:
                this.GuildHideouts.Sort((hideout1, hideout2) => hideout1.NeedAp.CompareTo(hideout2.NeedAp));
                break;
        }
        this.RefreshHideoutList();
    }

    /// <summary>
    /// Maps grades 1 to 6 to rank images D, C, B, A, S and SS; any other grade gets null.
    /// </summary>
    private UIBaseInfoLoder GetRankImage(int grade)
    {
        switch (grade)
        {
            case 1:
                return NrTSingleton<UnityForms.UIImageInfoManager>.Instance.FindUIImageDictionary("WIn_I_RankD");
            case 2:
                return NrTSingleton<UnityForms.UIImageInfoManager>.Instance.FindUIImageDictionary("WIn_I_RankC");
            case 3:
                return NrTSingleton<UnityForms.UIImageInfoManager>.Instance.FindUIImageDictionary("WIn_I_RankB");
            case 4:
                return NrTSingleton<UnityForms.UIImageInfoManager>.Instance.FindUIImageDictionary("WIn_I_RankA");
            case 5:
                return NrTSingleton<UnityForms.UIImageInfoManager>.Instance.FindUIImageDictionary("WIn_I_RankS");
            case 6:
                return NrTSingleton<UnityForms.UIImageInfoManager>.Instance.FindUIImageDictionary("WIn_I_RankSS");
            default:
                return null;
        }
    }
}
