/// <summary>
/// Lets the user write a guild mail of at most 127 characters and send it through MailBoxManager
/// when the finish button is clicked. Opening and closing the dialog each request a UI sound.
/// </summary>
public class NewGuild_Mail_Dlg : Form
{
	/// <summary>
	/// The characterLimit set on m_TA_Text.
	/// </summary>
	private const int MAX_CONTENT_VALUE = 127;

	private UITextButton m_BT_Close;

	private UITextButton m_BT_Finish;

	private UIInput m_TA_Text;

	public override void OnInitComponent()
	{
		this.m_BT_Close = base.GetControl<UITextButton>("BT_Write_Close");
		this.m_BT_Finish = base.GetControl<UITextButton>("BT_Finish");
		this.m_TA_Text = base.GetControl<UIInput>("TA_Text");
		// The input field enforces the length limit while typing, so no separate check is made
		// before sending.
		this.m_TA_Text.characterLimit = MAX_CONTENT_VALUE;
		this.Bind_Event();
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "UI_OPEN", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
		TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "ETC", "UI_CLOSE", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	public override void OnRefresh()
	{
	}

	private void Bind_Event()
	{
		this.m_BT_Close.Click = new System.Action<UITextButton>(this.OnClick_Close);
		this.m_BT_Finish.Click = new System.Action<UITextButton>(this.OnClick_SendGuildMail);
	}

	private void OnClick_Close(UITextButton obj)
	{
		TsLog.LogError("OnClick_Close");
		this.Close();
	}

	private void OnClick_SendGuildMail(UITextButton obj)
	{
		TsLog.LogError("OnClick_SendGuildMail");
		// Sends the current text as it is, even when empty, and leaves the dialog open.
		NrTSingleton<MailBoxManager>.Instance.Send_GS_NEWGUILD_MAILBOX_SEND_REQ(this.m_TA_Text.value);
	}
}
