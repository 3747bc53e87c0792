/*
 * Opens four dialogs through Client.Open and checks three things: UIMgr hands back the same
 * instances, a few controls come up already filled in, and Close removes a dialog from UIMgr.
 */
using Xunit;

public class BuildTests
{
	[Fact]
	public void EachDialogOpensThroughUIMgrWithItsControls()
	{
		NewGuild_Mail_Dlg mail = Client.Open<NewGuild_Mail_Dlg>(G_ID.NEWGUILD_MAIL_DLG);
		NewGuild_Invite_Dlg invite = Client.Open<NewGuild_Invite_Dlg>(G_ID.NEWGUILD_INVITE_DLG);
		NewGuild_Hideout_Dlg hideout = Client.Open<NewGuild_Hideout_Dlg>(G_ID.NEWGUILD_HIDEOUT_DLG);
		Colosseum_Main_DLG colosseum = Client.Open<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG);
		Assert.Same(mail, UIMgr.Instance.Get<NewGuild_Mail_Dlg>(G_ID.NEWGUILD_MAIL_DLG));
		// Reaching the manager through MonoBehaviour_Singleton<UIMgr>.Instance must find the
		// dialog that was opened through UIMgr.Instance.
		Assert.Same(invite, MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Invite_Dlg>(G_ID.NEWGUILD_INVITE_DLG));
		Assert.Same(hideout, UIMgr.Instance.Get<NewGuild_Hideout_Dlg>(G_ID.NEWGUILD_HIDEOUT_DLG));
		Assert.Equal("Hideouts", ((UnityForms.Toolbar)hideout.GetControl("TB_ToolBar")).Control_Tab[0].Text);
		Assert.Equal(127, mail.GetControl<UIInput>("TA_Text").characterLimit);
		Assert.NotEmpty(colosseum.GetControl<UILabel>("Label_MyRanking").text);
		// After Close, Get returns null rather than a hidden dialog.
		UIMgr.Instance.Close(G_ID.COLOSSEUM_MAIN_DLG);
		Assert.Null(UIMgr.Instance.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG));
	}
}
