public enum SYSTEM_MESSAGE_TYPE
{
	STRING_MESSAGE_TYPE,
	QUEST_MESSAGE,
	WARNING_MESSAGE,
	EVENT_SYSTEM_MSG,
	BOTTOM_SYSTEM
}

/// <summary>
/// The system messages shown to the player, oldest first.
/// </summary>
public static class Main_UI_SystemMessage
{
	public static System.Collections.Generic.List<string> m_kMessage = new System.Collections.Generic.List<string>();

	public static void ADDMessage(string message, SYSTEM_MESSAGE_TYPE type)
	{
		Main_UI_SystemMessage.m_kMessage.Add(message);
	}
}

public static class LoadingSpin_Dlg
{
	public static bool m_bShow;

	public static void Show_LoadingSpin(bool show)
	{
		LoadingSpin_Dlg.m_bShow = show;
	}
}

public enum eCOMMON_NOTIFY_MESSAGE_TYPE
{
	NORMAL,
	SAME_ICON_COUNT,
	NORMAL_ICON_COUNT,
	eCOMMON_NOTIFY_MESSAGE_TYPE_BUILD_SHORTCUT,
	eCOMMON_NOTIFY_MESSAGE_TYPE_ERROR,
	eCOMMON_NOTIFY_MESSAGE_TYPE_WORKING
}

/// <summary>
/// The notify box: a message, with the item icons and counts or the cell and general it names.
/// </summary>
public class DLG_Notify_Message_mobile : Form
{
	public eCOMMON_NOTIFY_MESSAGE_TYPE m_eType;

	public string[] m_strMessage;

	public int[] m_i32Value;

	public int[] m_i32Count;

	public long m_i64GeneralID;

	public static void SetNotifyMsg(string message)
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_MOBILE_DLG, string.Empty).Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.NORMAL, message);
	}

	public void Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE type, string[] message, int[] value, int[] count, bool b, string s1, string s2, string s3)
	{
		this.m_eType = type;
		this.m_strMessage = message;
		this.m_i32Value = value;
		this.m_i32Count = count;
	}

	public void Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE type, string message, int value = 0, int count = 0, long generalID = 0L, bool b = false, string s1 = "", string s2 = "", string s3 = "", bool b2 = false, bool b3 = false)
	{
		this.Set_MessageType(type, new string[] { message }, new int[] { value }, new int[] { count }, b, s1, s2, s3);
		this.m_i64GeneralID = generalID;
	}
}

/// <summary>
/// The buy confirmation box. Its OK button closes it and runs the OK event with its data.
/// </summary>
public class MsgBox_Buy_Dlg : Form
{
	public UITextButton m_BT_OK = new UITextButton();

	public string m_strMessage;

	public string m_strTitle;

	public int m_i32Cost;

	public bool m_bShow;

	public void Set_TextMessage(string message, string title, int cost)
	{
		this.m_strMessage = message;
		this.m_strTitle = title;
		this.m_i32Cost = cost;
	}

	public void Set_BtnOkEvent(System.Action<object> okEvent, object data)
	{
		this.m_BT_OK.data = data;
		this.m_BT_OK.Click = delegate(UITextButton button)
		{
			this.Close();
			okEvent(button.data);
		};
	}

	public void Show()
	{
		this.m_bShow = true;
	}
}

public class EventConditionHandler
{
	/// <summary>
	/// Keeps each form button click fired, for the conditions that wait on it.
	/// </summary>
	public class FormButtonClickCondition
	{
		public System.Collections.Generic.List<string> m_kFired = new System.Collections.Generic.List<string>();

		public void OnTrigger(G_ID id, string buttonName, object param = null)
		{
			this.m_kFired.Add(id + "/" + buttonName);
		}
	}

	public EventConditionHandler.FormButtonClickCondition FormButtonClick = new EventConditionHandler.FormButtonClickCondition();
}

/// <summary>
/// Button locks by id: a locked button is refused until its time has passed.
/// </summary>
public class ButtonClickManager
{
	private const int BUTTON_LOCK_SECONDS = 2;

	private System.Collections.Generic.Dictionary<int, System.DateTime> m_kUnlockTime = new System.Collections.Generic.Dictionary<int, System.DateTime>();

	public bool Is_ButtonTimeCheck(int id)
	{
		System.DateTime unlockTime;
		return !this.m_kUnlockTime.TryGetValue(id, out unlockTime) || unlockTime <= System.DateTime.Now;
	}

	public void Set_ButtonTimeCheck(int id, int seconds)
	{
		this.m_kUnlockTime[id] = System.DateTime.Now.AddSeconds(seconds);
	}

	/// <summary>
	/// True while the lock holds; otherwise arms it and answers false.
	/// </summary>
	public bool Check_Button_Lock(int id)
	{
		if (!this.Is_ButtonTimeCheck(id))
		{
			return true;
		}
		this.Set_ButtonTimeCheck(id, ButtonClickManager.BUTTON_LOCK_SECONDS);
		return false;
	}
}

public class MsgBoxUI
{
}

public enum eBATTLE_INTRUSION
{
}
