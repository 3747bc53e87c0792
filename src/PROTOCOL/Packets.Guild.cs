/*
 * Declares the guild mailbox, invite and hideout request and reply shapes. The invite-list and
 * hideout-list replies carry only a count, and the handler reads that many records after them.
 */
namespace PROTOCOL
{
	public class GS_NEWGUILD_MAILBOX_SEND_REQ
	{
		public char[] szMessage = new char[128];
	}

	public class GS_MAILBOX_NEWMAIL_COUNT_REQ
	{
	}

	public class GS_NEWGUILD_INVITELIST_GET_REQ
	{
	}

	/// <summary>
	/// Followed by i32Count NEWGUILD_INVITE_LIST_INFO records.
	/// </summary>
	public class GS_NEWGUILD_INVITELIST_GET_ACK
	{
		public int i32Count;
	}

	public class GS_NEWGUILD_INVITE_SEARCH_REQ
	{
		/// <summary>
		/// A fixed 21-char buffer, the same size as szCharName in GS_NEWGUILD_INVITE_REQ.
		/// </summary>
		public char[] szCharName = new char[21];
	}

	public class GS_NEWGUILD_INVITE_SEARCH_ACK
	{
		public int i32Result;

		public Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO kInfo;
	}

	public class GS_NEWGUILD_INVITE_REQ
	{
		public long i64TargetCID;

		public char[] szCharName = new char[21];
	}

	public class GS_NEWGUILD_INVITE_ACK
	{
		public int i32Result;

		public long i64TargetCID;
	}
}

namespace PROTOCOL.GAME
{
	public class C2GS_GUILD_HIDEOUT_LIST_GET_REQ
	{
	}

	/// <summary>
	/// Followed by i32Count GUILD_HIDEOUT records.
	/// </summary>
	public class GS_GUILD_HIDEOUT_LIST_GET_ACK
	{
		public int i32Count;
	}
}
