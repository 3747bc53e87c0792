/*
 * Reads server replies for the guild invite, guild hideout and colosseum screens. Receive reads
 * the packet header from the start of the buffer, then passes the buffer, the bytes read so far
 * and the header on to Receive_GamePacket. Each ACK handler reads its fixed packet from the shared
 * NkDeserializePacket cursor, then reads any records that follow it in the same order. It stores
 * the result in a singleton manager or hands it straight to the dialog, hides the loading spinner,
 * and refreshes the matching dialog only when UIMgr.Get returns one.
 */
namespace PROTOCOL
{
	using Protocol.Plugin.Define;

	/// <summary>
	/// The client's receive path, and the replies that the guild and colosseum dialogs wait for.
	/// </summary>
	internal partial class NrReceiveGame
	{
		/// <summary>
		/// Reads a server packet's header and hands the rest to Receive_GamePacket.
		/// </summary>
		public static int Receive(byte[] btBuffer)
		{
			NkDeserializePacket packet = new NkDeserializePacket(btBuffer, 0);
			BASE.PacketHeader header = packet.GetPacket<BASE.PacketHeader>();
			// TotalReadByte is the offset just past the header, so Receive_GamePacket reads the
			// body from there and not from zero.
			return NrReceiveGame.Receive_GamePacket(btBuffer, packet.TotalReadByte, header);
		}

		public static void GS_NEWGUILD_INVITELIST_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_NEWGUILD_INVITELIST_GET_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_INVITELIST_GET_ACK>();
			System.Collections.Generic.Dictionary<long, NEWGUILD_INVITE_LIST_INFO> inviteList = NrTSingleton<NewGuildManager>.Instance.GetInviteList();
			// The reply replaces the whole invite list, and records are keyed by i64CID, so a
			// repeated CID keeps the last record read.
			inviteList.Clear();
			// The fixed part holds only the count, so the i32Count invite records must be read
			// right after it from the same cursor.
			for (int i = 0; i < packet.i32Count; i++)
			{
				NEWGUILD_INVITE_LIST_INFO info = kDeserializePacket.GetPacket<NEWGUILD_INVITE_LIST_INFO>();
				inviteList[info.i64CID] = info;
			}
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			NewGuild_Invite_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Invite_Dlg>(G_ID.NEWGUILD_INVITE_DLG, string.Empty);
			if (dlg != null)
			{
				dlg.Set_Data();
			}
		}

		public static void GS_NEWGUILD_INVITE_SEARCH_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_NEWGUILD_INVITE_SEARCH_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_INVITE_SEARCH_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			NewGuild_Invite_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Invite_Dlg>(G_ID.NEWGUILD_INVITE_DLG, string.Empty);
			// The found character reaches the dialog only when the result is 0. Any other result
			// just hides the spinner.
			if (packet.i32Result == 0 && dlg != null)
			{
				dlg.Set_Search_Data(packet.kInfo);
			}
		}

		public static void GS_NEWGUILD_INVITE_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_NEWGUILD_INVITE_ACK packet = kDeserializePacket.GetPacket<GS_NEWGUILD_INVITE_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			if (packet.i32Result == 0)
			{
				// The target CID is added to m_kInvitedUser before Set_Data, so the redrawn dialog
				// already includes it. A failed invite changes neither.
				NrTSingleton<NewGuildManager>.Instance.m_kInvitedUser.Add(packet.i64TargetCID);
				NewGuild_Invite_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Invite_Dlg>(G_ID.NEWGUILD_INVITE_DLG, string.Empty);
				if (dlg != null)
				{
					dlg.Set_Data();
				}
			}
		}

		public static void GS_GUILD_HIDEOUT_LIST_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GAME.GS_GUILD_HIDEOUT_LIST_GET_ACK packet = kDeserializePacket.GetPacket<GAME.GS_GUILD_HIDEOUT_LIST_GET_ACK>();
			GUILD_HIDEOUT[] hideouts = new GUILD_HIDEOUT[packet.i32Count];
			for (int i = 0; i < packet.i32Count; i++)
			{
				hideouts[i] = kDeserializePacket.GetPacket<GUILD_HIDEOUT>();
			}
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			NewGuild_Hideout_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Hideout_Dlg>(G_ID.NEWGUILD_HIDEOUT_DLG, string.Empty);
			if (dlg != null)
			{
				dlg.SetData(packet.i32Count, hideouts);
			}
		}

		public static void GS_COLOSSEUM_INFO_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			NrTSingleton<ColosseumManager>.Instance.m_kInfo = kDeserializePacket.GetPacket<GS_COLOSSEUM_INFO_GET_ACK>();
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			Colosseum_Main_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG, string.Empty);
			if (dlg != null)
			{
				dlg.Update_UI();
			}
		}

		public static void GS_COLOSSEUM_ENEMYINFO_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_COLOSSEUM_ENEMYINFO_GET_ACK packet = kDeserializePacket.GetPacket<GS_COLOSSEUM_ENEMYINFO_GET_ACK>();
			ColosseumManager manager = NrTSingleton<ColosseumManager>.Instance;
			manager.m_kRankerEnemyList.Clear();
			manager.m_kRandomEnemyList.Clear();
			// One loop reads both kinds in wire order. With 3 rankers and 5 random opponents,
			// indices 0 to 2 go to m_kRankerEnemyList and indices 3 to 7 go to m_kRandomEnemyList.
			for (int i = 0; i < packet.i32RankerCount + packet.i32RandomCount; i++)
			{
				COLOSSEUM_ENEMY_INFO info = kDeserializePacket.GetPacket<COLOSSEUM_ENEMY_INFO>();
				((i < packet.i32RankerCount) ? manager.m_kRankerEnemyList : manager.m_kRandomEnemyList).Add(info);
			}
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			Colosseum_Main_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG, string.Empty);
			if (dlg != null)
			{
				dlg.Update_EnemyInfo_UI();
			}
		}

		public static void GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK packet = kDeserializePacket.GetPacket<GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK>();
			// Both parts are stored before Update_General_Enemy_UI runs, because the dialog reads
			// them from the manager.
			NrTSingleton<ColosseumManager>.Instance.m_kEnemyDetailInfo = packet.kEnemyInfo;
			NrTSingleton<ColosseumManager>.Instance.m_kEnemyGeneralInfo = packet.kGeneralInfo;
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			Colosseum_Main_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG, string.Empty);
			if (dlg != null)
			{
				dlg.Update_General_Enemy_UI();
			}
		}
	}
}
