/// <summary>
/// Holds the guild, mail, territory and world-view state the dialogs read, together with the guild
/// requests. MailBoxManager and NewGuildManager build request records and hand them to SendPacket's
/// singleton. NewGuildManager also keeps the invite list by character id and the set of ids already
/// invited. UserTerritroyManager is static state: the player's territory and which cell fills each
/// work slot. WorldCellManager measures straight-line distance between cells. BookMarkManager's
/// move switches the scene to the world, then goes through Hud_Dlg.LeftMenu to point
/// WorldCellManager's view at the bookmark.
/// </summary>
public class MailBoxManager
{
	public void Send_GS_NEWGUILD_MAILBOX_SEND_REQ(string message)
	{
		PROTOCOL.GS_NEWGUILD_MAILBOX_SEND_REQ packet = new PROTOCOL.GS_NEWGUILD_MAILBOX_SEND_REQ();
		// The message is written into the request's own szMessage array, whose fixed length sets
		// how much of it goes on the wire.
		TKString.StringChar(message, ref packet.szMessage);
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_MAILBOX_SEND_REQ, packet);
	}

	public void Check_NewMail_Count()
	{
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_MAILBOX_NEWMAIL_COUNT_REQ, new PROTOCOL.GS_MAILBOX_NEWMAIL_COUNT_REQ());
	}
}

public class NewGuildManager
{
	/// <summary>
	/// Keyed by character id, so each id has at most one entry.
	/// </summary>
	public System.Collections.Generic.Dictionary<long, Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO> m_kInviteList = new System.Collections.Generic.Dictionary<long, Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO>();

	public System.Collections.Generic.HashSet<long> m_kInvitedUser = new System.Collections.Generic.HashSet<long>();

	public void Send_GS_NEWGUILD_INVITELIST_GET_REQ()
	{
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_INVITELIST_GET_REQ, new PROTOCOL.GS_NEWGUILD_INVITELIST_GET_REQ());
	}

	public System.Collections.Generic.Dictionary<long, Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO> GetInviteList()
	{
		return this.m_kInviteList;
	}

	public bool IsInvitedUser(long cid)
	{
		return this.m_kInvitedUser.Contains(cid);
	}
}

public class CELL_POS
{
	public int m_iPosX;

	public int m_iPosY;
}

/// <summary>
/// The player's territory as given at login, and which cell works in which work slot.
/// </summary>
public static class UserTerritroyManager
{
	public static Protocol.Plugin.Define.TERRITORY_INFO m_kTerritoryInfo;

	public static System.Collections.Generic.Dictionary<int, int> m_kWorkCell = new System.Collections.Generic.Dictionary<int, int>();

	public static Protocol.Plugin.Define.TERRITORY_INFO Get_UserTerritoryInfo()
	{
		return UserTerritroyManager.m_kTerritoryInfo;
	}

	public static void Set_TerritoryWork(int workPos, int cellPos)
	{
		// Assigning through the indexer replaces any cell already set for that work slot.
		UserTerritroyManager.m_kWorkCell[workPos] = cellPos;
	}
}

/// <summary>
/// The world map: distances between cells, and where the world view looks.
/// </summary>
public class WorldCellManager
{
	public int m_iViewPosX;

	public int m_iViewPosY;

	public float CalcDistance(int x1, int y1, int x2, int y2)
	{
		// Euclidean distance; for example, from (100, 100) to (103, 104) this gives sqrt(3*3 +
		// 4*4) = 5.
		return (float)System.Math.Sqrt((double)((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)));
	}
}

public class BookMarkManager
{
	public int POS_X;

	public int POS_Y;

	public bool WORLDCHECK;

	/// <summary>
	/// Goes to the world scene, looking at the bookmarked position.
	/// </summary>
	public void WorldMapMove()
	{
		// The scene is switched to the world before the view is moved.
		Teldetec.Framework.Stage.Scene.CurScene = Teldetec.Framework.Stage.Scene.Type.WORLD;
		new Hud_Dlg.LeftMenu().MoveWorld();
	}
}

public class Hud_Dlg : Form
{
	public class LeftMenu
	{
		/// <summary>
		/// Moves the world view to the bookmarked position.
		/// </summary>
		public void MoveWorld()
		{
			// Both coordinates are copied from the BookMarkManager singleton into the
			// WorldCellManager singleton, so the view follows whatever POS_X and POS_Y hold at
			// call time.
			NrTSingleton<WorldCellManager>.Instance.m_iViewPosX = NrTSingleton<BookMarkManager>.Instance.POS_X;
			NrTSingleton<WorldCellManager>.Instance.m_iViewPosY = NrTSingleton<BookMarkManager>.Instance.POS_Y;
		}
	}

	public Hud_Dlg.LeftMenu leftMenu = new Hud_Dlg.LeftMenu();
}
