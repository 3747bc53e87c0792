/*
 * Maps incoming game-server packets to handler methods in NrReceiveGame by name and runs them.
 * Each handler writes the packet's data into the client's managers and dialogs.
 * RegisterReceivePacketFunction must run first: it fills the shared dictionary that links each
 * game packet ID to a delegate. Receive_GamePacket then routes a buffer by header.type, looking up
 * game IDs in that dictionary and resolving world IDs by reflection on each call. Each handler
 * reads its fixed packet with GetPacket, then reads any trailing records from the same
 * deserializer in order, and the byte count it read is returned to the caller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.BASE;
using System.Linq;
using ICSharpCode.SharpZipLib.GZip;
using PROTOCOL.GAME;

namespace PROTOCOL
{
    partial class NrReceiveGame
    {
        // 1.패킷 번호 받을 시 대응하는 함수 위치 찾음
        public static Dictionary<int, ReceivePaketFunction> m_kDicReceivePacketFunction;


        //-- RECEIVE CHECK BOOL --//
        static bool[] bRecevPacket = new bool[2];

        static int[] ticketitemInfo = new int[200];

        static bool recruit_rare = false;

        /// <summary>
        /// Only a result equal to the OK value fires the tutorial window trigger tagged for the
        /// dummy monster step; any other result is ignored without a message.
        /// </summary>
        public static void GS_TUTORIAL_MONSTER_MAIL_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_TUTORIAL_MONSTER_MAIL_ACK kPacket = kDeserializePacket.GetPacket<GS_TUTORIAL_MONSTER_MAIL_ACK>();
            if (kPacket.result == (int)GAME.GS_TUTORIAL_MONSTER_MAIL_ACK.RESULT.OK)
            {
                NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TUTORIAL_WB,"DUMMY_MONSTER_CLEAR");   
            }
        }

        /// <summary>
        /// Same pattern as the monster mail handler: only an OK result fires the tutorial window
        /// trigger, here with the resource step tag.
        /// </summary>
        public static void GS_TUTORIAL_RESOURCE_MAIL_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_TUTORIAL_RESOURCE_MAIL_ACK kPacket = kDeserializePacket.GetPacket<GS_TUTORIAL_RESOURCE_MAIL_ACK>();
            if (kPacket.result == (int)GAME.GS_TUTORIAL_RESOURCE_MAIL_ACK.RESULT.OK)
            {
                NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TUTORIAL_WB, "DUMMY_RESOURCE_CLEAR");   
            }
        }

        /// <summary>
        /// Each call replaces the dictionary with a new one, so registering twice drops nothing but
        /// repeats the reflection work. It must run before Receive_GamePacket, which reads the
        /// dictionary without a null check.
        /// </summary>
        public static void RegisterReceivePacketFunction()
        {
            if ( TsPlatform.IsEditor == false )
                TsLog.EnableAllLogType(false, false, true, true, true);

            m_kDicReceivePacketFunction = new Dictionary<int, ReceivePaketFunction>();
            Type tPACKET_ID = typeof(GAME.ID.ePACKET_ID);
            Type tPACKET_Procedure = typeof(NrReceiveGame);
            Type tDelegate = typeof(ReceivePaketFunction);
            Type[] Params = { typeof(NkDeserializePacket) };
            
            // Only public methods whose name equals an ePACKET_ID member name and whose single
            // parameter is NkDeserializePacket are picked up. Other members are skipped without a
            // log, and only the final count is reported.
            foreach (int iPacketID in Enum.GetValues(tPACKET_ID))
            {
                string strMethodName = Enum.GetName(tPACKET_ID, iPacketID);
                MethodInfo mInfo = tPACKET_Procedure.GetMethod(strMethodName, Params);
                if (mInfo == null)
                    continue;

                Delegate d = Delegate.CreateDelegate(tDelegate, mInfo);
                if (d == null)
                    continue;

                // Dictionary.Add throws ArgumentException if the same packet ID comes up twice, so
                // each ID can map to one handler only.
                m_kDicReceivePacketFunction.Add( iPacketID, (ReceivePaketFunction)d );
            }

            Debug.LogWarning("Total Registered Function Count : " + m_kDicReceivePacketFunction.Count);
        }

        // 2.전송 받은 패킷 대응하는 함수에 전해줌
        public static int Receive_GamePacket(byte[] btBuffer, int index, PacketHeader header)
        {
            int iUsedReadSize = 0;

            // Both bounds are exclusive, so a type of 0 or 200173 skips this branch and then fails
            // the world range check too, returning 0.
            if (0 < header.type && 200173 > header.type)
            {
                if (m_kDicReceivePacketFunction.ContainsKey(header.type))
                {
                    var procedure = m_kDicReceivePacketFunction[header.type];

                    // The deserializer starts at index, and the handler's GetPacket calls advance
                    // it, so TotalReadByte reflects only what that handler read.
                    NkDeserializePacket packet = new NkDeserializePacket(btBuffer, index);

                    procedure(packet);

                    iUsedReadSize = packet.TotalReadByte;
                    return iUsedReadSize;
                }
                else
                {
                    Debug.LogWarning("DONT FIND PACKET METHOD :(T)" + header.type);
                }
            }
            else
            {
                // 월드패킷일 경우 functionname : packetid_name 
                if (268435456 < header.type && 268645462 > header.type)
                {
                    string strFunctionName = Enum.GetName(typeof(WORLD.ID.eWORLD_PACKET_ID), header.type);
                    MethodInfo mInfo = typeof(NrReceiveGame).GetMethod(strFunctionName);

                    if (mInfo != null)
                    {
                        NkDeserializePacket packet = new NkDeserializePacket(btBuffer, index);
                        object[] Params = { packet };
                        // The handler is invoked as static with a null target. An exception inside
                        // it reaches the caller wrapped in TargetInvocationException.
                        mInfo.Invoke(null, Params);
                        iUsedReadSize = packet.TotalReadByte;
                        return iUsedReadSize;
                    }
                    else
                    {
                        Debug.LogWarning("DONT FIND METHOD :(T)" + strFunctionName + "(F)" + strFunctionName);
                    }
                }
            }

            return iUsedReadSize;
        }

        #region ExtendedMethod
        /// <summary>
        /// Cuts at the first null character, then trims nulls and whitespace. Example: "ab\0xy "
        /// gives IndexOf 2, Substring(0, 3) gives "ab\0", and TrimEnd plus Trim give "ab". Without
        /// a null character it is a plain Trim. A null source throws NullReferenceException.
        /// </summary>
        public static string ExtendedTrim(string source)
        {
            string modifiedString = source;

            // string로 byte배열을 넘겨받을 때 NULL이 포함되는 경우가 있음
            int null_index = modifiedString.IndexOf('\0');
            if (null_index > -1)
                modifiedString = source.Substring(0, null_index + 1);

            return modifiedString.TrimEnd('\0').Trim();
        }
        #endregion

        /// <summary>
        /// Treats _time as seconds after the fixed base moment built below and returns the whole
        /// seconds from DateTime.Now until then. The result is negative once that moment has
        /// passed. Integer division truncates toward zero, so 905,000,000 remaining ticks give 90.
        /// </summary>
        public static long GetDueDate(long _time)
        {

            DateTime receiveTime = new DateTime();

            DateTime afterTime = new DateTime(1970, 1, 1, 9, 0, 0);     //기준시간
            receiveTime = DateTime.Now;
            afterTime = afterTime.AddSeconds(_time);
            TsLog.Log("LateTimeDateTime :" + afterTime);
            // Both values are local DateTime ticks, so the result follows the device clock.
            long remainTime = (afterTime.Ticks - receiveTime.Ticks) / TimeSpan.TicksPerSecond;
            return remainTime;
        }

        /// <summary>
        /// Uses the same base and seconds conversion as GetDueDate but returns the moment itself
        /// instead of the time left. Unlike the handlers, this is an instance method.
        /// </summary>
        public DateTime GetDate(long _time)
        {
            DateTime afterTime = new DateTime(1970, 1, 1, 9, 0, 0);
            afterTime = afterTime.AddSeconds(_time);

            return afterTime;
        }

        /// <summary>
        /// A result of 0 means success; on any other value nothing is updated.
        /// </summary>
        public static void GS_ATTENDANCE_CHECK_INFO_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_ATTENDANCE_CHECK_INFO_GET_ACK kPacket = kDeserializePacket.GetPacket<GS_ATTENDANCE_CHECK_INFO_GET_ACK>();
            if (kPacket.i32Result == 0)
            {
                AttendanceCheckInfoManager.GetInstance().ATTENDANCE_CHECK_CNT = kPacket.i16AttendanceCheckCnt;
                AttendanceCheckInfoManager.GetInstance().ATTENDANCE_CHECK_CYCLE = kPacket.i16AttendanceCheckCycle;
                // The enable flag is true only when the byte is exactly 1; any other value, not
                // just 0, disables it.
                AttendanceCheckInfoManager.GetInstance().IS_ATTENDANCE_ENABLE = kPacket.ui8AttendanceEnable == 1;

                if( NrTSingleton<UnityForms.FormsManager>.Instance.IsShow( G_ID.GM_ATTENDANCE_DLG ) == true )
                {

                }

            }
        }

        /// <summary>
        /// On success the header counters are copied first. Then i16AttendanceCheckMax
        /// ATTENDANCE_CHECK_INFO records that follow the header are read from the same
        /// deserializer.
        /// </summary>
        public static void GS_LOAD_ATTENDANCE_CHECK_INFO_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_LOAD_ATTENDANCE_CHECK_INFO_NFY kPacket = kDeserializePacket.GetPacket<GS_LOAD_ATTENDANCE_CHECK_INFO_NFY>();
            if(kPacket.i32Result == 0)
            {
                AttendanceCheckInfoManager.GetInstance().ATTENDANCE_CHECK_CNT = kPacket.i16AttendanceCheckCnt;
                AttendanceCheckInfoManager.GetInstance().ATTENDANCE_CHECK_CYCLE = kPacket.i16AttendanceCheckCycle;
                AttendanceCheckInfoManager.GetInstance().IS_ATTENDANCE_ENABLE = kPacket.ui8AttendanceEnable == 1;

                // j counts from 0 up to the max, so a max of 0 or less reads no records. Records
                // are appended through Add and existing ones are not cleared here.
                for( short i = kPacket.i16AttendanceCheckMax, j = 0; j < i; ++j )
                {
                    ATTENDANCE_CHECK_INFO tempInfo = kDeserializePacket.GetPacket<ATTENDANCE_CHECK_INFO>();
                    AttendanceCheckInfoManager.GetInstance().Add(tempInfo);
                }
            }
        }

        /// <summary>
        /// Unlike the other two attendance handlers, this one updates only the check count and the
        /// enable flag; the cycle is left unchanged.
        /// </summary>
        public static void GS_ATTENDANCE_CHECK_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_ATTENDANCE_CHECK_ACK kPacket = kDeserializePacket.GetPacket<GS_ATTENDANCE_CHECK_ACK>();
            if(kPacket.i32Result == 0)
            {
                AttendanceCheckInfoManager.GetInstance().ATTENDANCE_CHECK_CNT = kPacket.i16AttendanceCheckCnt;
                AttendanceCheckInfoManager.GetInstance().IS_ATTENDANCE_ENABLE = kPacket.ui8AttendanceEnable == 1;

                if( NrTSingleton<UnityForms.FormsManager>.Instance.IsShow( G_ID.GM_ATTENDANCE_DLG ) == true )
                {

                }
            }
        }

        #region BATTLE

        public static void GS_BATTLE_OPEN_ACK(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_FIELD_INFO_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_CHAR_LIST_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BF_TURNINFO_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BF_TURN_STATE_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BF_ORDER_ACK(NkDeserializePacket kDeserializePacket)
        {

        }

        public static void GS_BATTLE_CHAR_POS_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BF_MOVE_POS_LIST_NFY(NkDeserializePacket kDeserializePacket)
        {
            
        }

        public static void GS_BF_CHARINFO_LIST_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_CLOSE_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_RESTART_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_BATTLESKILL_ATB_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_CHANGE_POS_LIST_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_SLOW_ACK(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_EVENT_TRIGGER_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_STOP_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

		public static void GS_BATTLE_BOSS_AGGRO_NFY( NkDeserializePacket kDeserializePacket )
		{
		}

        public static void GS_GENERAL_VS_EANBLE_NFY(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_GENERAL_VS_INFO_NFY(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_GENERAL_VS_START_NFY(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_GENERAL_VS_COMMAND_NFY(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_GENERAL_VS_DEFENCE_COMMAND_NFY(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_GENERAL_VS_ATTACK_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_GENERAL_VS_FEVER_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_GENERAL_VS_FINAL_RESULT_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_GENERAL_VS_TALK(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_BABELTOWER_CHARINFO_ACK(NkDeserializePacket kDeserializePacket)
        {

        }

        public static void GS_BATTLE_RECONNECTINFO_NFY(NkDeserializePacket kDeserializePacket)
        {
        }
        #endregion

        #region BATTLE MENU
        public static void GS_BATTLE_SCENARIO_LOBBY_OPEN_ACK(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_SCENARIO_LOBBY_INFO_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_SCENARIO_LOBBY_LIST_ACK(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_GENERAL_LIST_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_MONSTER_LIST_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_CHARATB_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_SERVER_ERROR_NFY(NkDeserializePacket kDeserializePacket)
        {

        }

        public static void GS_BATTLE_AUTO_ACK(NkDeserializePacket kDeserializePacket)
        {

        }

        public static void GS_BATTLE_AUTOCOUNT_ACK(NkDeserializePacket kDeserializePacket)
        {

        }
        #endregion

		public static void GS_BF_AI_INFO_ACK( NkDeserializePacket kDeserializePacket )
		{
		}

        #region BATTLEEVENT
        public static void GS_BATTLE_EVENT_LIST_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_EVENT_STATUS_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_EVENT_ACTION_EFFECT_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_EVENT_ACTION_EFFECT_NEW_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_BEGINNER_GUIDE_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_EVENT_ACTION_SOUND_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_EVENT_ACTION_GBATTLEGUIDE_NFY(NkDeserializePacket kDeserializePacket)
        {
        }
        #endregion
        #region INTRUSION

        public static void GS_BATTLE_INTRUSION_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_FIGHT_NFY(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void MsgBoxYes(MsgBoxUI MsgBox, object a_oYesObject)
        {
        }

        public static void MsgBoxNo(MsgBoxUI MsgBox, object a_oYesObject)
        {
        }

        #endregion
        #region GUILDBATTLE
        public static void GS_BATTLE_ROOMINFO_NFY(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_BATTLE_STARTWAIT_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_BATTLE_NOTIFY_ACK(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void ShowIntrusionMsgBox(eBATTLE_INTRUSION eBattleIntrusion, GS_BATTLE_NOTIFY_ACK ACK)
        {
        }



        public static void MsgBoxIntrusion(MsgBoxUI MsgBox, object a_Object)
        {
        }
        #endregion
        public static void GS_BATTLE_SETTING_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_BATTLE_ROOMINFO_DETAIL_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_GUILDBATTLE_NOTIFY_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_BATTLE_USERINFOLIST_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_BATTLE_TUTORIAL_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_BATTLE_OAD_STATE_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_BATTLE_OAD_APPLYLIST_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_BATTLE_REBIRTHGATEINFO_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_BATTLE_GENERALREALINFO_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_BATTLE_ANGERMAGIC_NFY(NkDeserializePacket kDeserializePacket)
        {
        }
        public static void GS_BATTLE_TOUCHITEM_NFY(NkDeserializePacket kDeserializePacket)
        {
        }
		public static void GS_BATTLE_AICONTROLTYPE_ACK( NkDeserializePacket kDeserializePacket )
		{
		}
		public static void GS_BATTLE_GENERALTALK_ACK( NkDeserializePacket kDeserializePacket )
		{
		}

		public static void GS_SKIP_TURNCHECK_NFY( NkDeserializePacket kDeserializePacket )
		{
		}

        #region STARTPOS
        public static void GS_BATTLE_SELECTSTARTPOS_ACK(NkDeserializePacket kDeserializePacket)
        {
        }

        public static void GS_BATTLE_FASTMOEMORYBATTLE_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
		public static void GS_BATTLE_SELECTSTARTPOS_INFO_ACK( NkDeserializePacket kDeserializePacket )
		{
		}
        #endregion
        #region FORCETARGET
        public static void GS_BATTLE_FORCETARGET_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        #endregion
        #region CHANGECELLATB
        public static void GS_BATTLE_CHANGECELLATB_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        #endregion
        #region SUMMONMONSTER
        public static void GS_BATTLE_SUMMON_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        #endregion
        #region BATTLEGENERALLIST_EX
        public static void GS_BATTLE_GENERAL_LIST_EX_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        #endregion
        #region REPEAT
        public static void GS_BATTLE_REPEAT_NEW_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        #endregion
        public static void GS_BATTLE_FIELD_INFO_SUB_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        #region NEXTSTAGEDATA
        public static void GS_BATTLE_NEXTSTAGEINFO_ACK(NkDeserializePacket kDeserializePacket)
        {
        }
        #endregion

        #region BILLING
        /// <summary>
        /// Forwards the server's validation index and server name, together with the billing type,
        /// user ID and account serial number, to the billing backend's PurchaseItem to start the
        /// purchase.
        /// </summary>
        public static void GS_BILLING_CHECK_VALIDATE_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_BILLING_CHECK_VALIDATE_ACK kPacket = kDeserializePacket.GetPacket<GS_BILLING_CHECK_VALIDATE_ACK>();
            Debug.Log(" ======================== GS_BILLING_CHECK_VALIDATE_ACK() = " + kPacket.IDX + " SERVER NAME = " + kPacket.serverName);
            BillingManager.Instance.getBillingBase().PurchaseItem((int)BillingManager.Instance.GetBillingType(), NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_szUserID
                , NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64SN, kPacket.serverName.NEWString(), (int)kPacket.IDX);
        }

        /// <summary>
        /// Shows the interface text keyed "1559" as a quest-style system message. It then opens the
        /// buy result for the product and rechecks the mail count.
        /// </summary>
        public static void GS_BLLING_SUCCESS_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_BLLING_SUCCESS_NFY kPacket = kDeserializePacket.GetPacket<GS_BLLING_SUCCESS_NFY>();
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByInterface("1559"), SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);

            Store_BuyInfo_Dlg.SetBuyResultDlg(kPacket.productIDX);

            NrTSingleton<MailBoxManager>.Instance.Check_NewMail_Count();
        }

        /// <summary>
        /// On OK, builds the reward notice from the product's voucher list. A null list returns
        /// without showing anything, and a non-OK result shows the interface text keyed "1619" as a
        /// warning.
        /// </summary>
        public static void GS_BILLING_PERIODITEM_ADD_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_BILLING_PERIODITEM_ADD_ACK kPacket = kDeserializePacket.GetPacket<GS_BILLING_PERIODITEM_ADD_ACK>();

            if (kPacket.result == (int)GAME.GS_BILLING_PERIODITEM_ADD_ACK.RESULT.OK)
            {
                List<Protocol.Plugin.Define.ITEM_CASHVOUCHER_DATA> voucherdata = NrTSingleton<CashStoreManager>.Instance.GetVoucherData(kPacket.productIDX);
                if (voucherdata == null)
                    return;

                int itemCount = 0;
                // Ends up holding the last voucher slot whose item ID is positive. It stays 0 when
                // none is, in which case msg[0] is never filled.
                int itemIndex = 0;
                int[] reward_count = new int[36];
                int[] item_info = new int[36];
                string[] msg = new string[36];

                for (int i = 0; i < voucherdata.Count; i++)
                {
                    item_info[i] = voucherdata[i].i32ItemUnique;
                    reward_count[i] = voucherdata[i].i32ItemNum;

                    // Only entries with a positive item ID count toward itemCount and get a
                    // message. Example: item IDs {5, 0, 7} give itemCount 2 and itemIndex 2, so
                    // the multi-item branch is taken.
                    if (item_info[i] > 0)
                    {
                        itemCount++;
                        itemIndex = i;
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref msg[i]
                            , NrTSingleton<TableText>.Instance.GetTextByInterface("268")
                            , "rewardnum", reward_count[i].ToString()
                            , "itemname", Item_Total_Manager.Get_Instance().GetItemNameByItemID(item_info[i]));
                    }
                }

                // The dialog is opened before the branch; if Open returns null, no notice is shown
                // even though the vouchers were processed.
                DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.DLG_NOTIFY_MESSAGE);
                if (dlg == null)
                    return;

                // With more than one valid item the whole 36-slot arrays are passed. Otherwise
                // only the valid item's slot (slot 0 when there is none) is shown, with a count
                // argument of 0.
                if (itemCount > 1)
                {
                    dlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.SAME_ICON_COUNT, msg, item_info, reward_count, false, string.Empty, string.Empty, string.Empty);
                }
                else
                {
                    dlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.NORMAL_ICON_COUNT, msg[itemIndex], item_info[itemIndex], 0, 0, false, string.Empty, string.Empty, string.Empty);
                }
            }
            else
            {
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByInterface("1619"), SYSTEM_MESSAGE_TYPE.WARNING_MESSAGE);
            }
        }

        /// <summary>
        /// Stores the period item's remaining days, time and today-received flag, then refreshes
        /// the trade cash store dialog only when it is visible.
        /// </summary>
        public static void GS_BILLING_PERIODITEM_SET_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_BILLING_PERIODITEM_SET_NFY kPacket = kDeserializePacket.GetPacket<GS_BILLING_PERIODITEM_SET_NFY>();

            NrTSingleton<CashStoreManager>.Instance.Trade_CashStore.SetData(kPacket.IDX, kPacket.leftDate, kPacket.leftTime, kPacket.isTodayRecv);

            if (MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.TRADE_CASHSTORE_DLG))
            {
                Trade_CashStore_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Trade_CashStore_Dlg>(G_ID.TRADE_CASHSTORE_DLG);
                if (dlg != null)
                    dlg.SetData();
            }
        }

        /// <summary>
        /// An empty server name returns before anything is set. Otherwise the name is stored on the
        /// character info and then copied to the billing backend's GameServerID before billing is
        /// initialised.
        /// </summary>
        public static void GS_BILLING_SERVERNAME_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_BILLING_SERVERNAME_ACK kPacket = kDeserializePacket.GetPacket<GS_BILLING_SERVERNAME_ACK>();

            if (string.IsNullOrEmpty(kPacket.serverName.NEWString()))
                return;

            NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_szServerName = kPacket.serverName.NEWString();

            BillingManager.Instance.getBillingBase().GameServerID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_szServerName;

            // In the editor, billing is marked as initialised directly; on a device, Google in-app
            // billing is initialised with the billing manager's public key.
            if (TsPlatform.IsEditor)
            {
                Debug.Log("빌링 - 내부망에서 빌링 사용 확인");
                BillingManager.Instance.InitPass = true;
            }
            else
            {
                Prime31.GoogleIAB.init(BillingManager.Instance.PUBLICKEY);
            }

        }

        /// <summary>
        /// Stores the store item's remaining buy count and reset time under its index in the cash
        /// store data.
        /// </summary>
        public static void GS_BILLING_STOREITEM_SET_NFY(NkDeserializePacket kDeserializePacket)
        {
            GS_BILLING_STOREITEM_SET_NFY kPacket = kDeserializePacket.GetPacket<GS_BILLING_STOREITEM_SET_NFY>();

            NrTSingleton<CashStoreManager>.Instance.CashStore.SetData(kPacket.IDX, kPacket.leftBuyCount, kPacket.leftResetTime);
        }

        public static void GS_BILLING_BONUSITEM_ADD_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_BILLING_BONUSITEM_ADD_ACK kPacket = kDeserializePacket.GetPacket<GS_BILLING_BONUSITEM_ADD_ACK>();
        }
        #endregion

        #region STORE
        /// <summary>
        /// The store list can arrive over several packets. bStart clears the base, mall and voucher
        /// data and sets the refill time, later packets append, and bEnd triggers a refresh. Inside
        /// one packet, the records must be read in this order: base items, then buy counts, then
        /// vouchers.
        /// </summary>
        public static void GS_STORE_INFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_STORE_INFO_ACK kPacket = kDeserializePacket.GetPacket<GS_STORE_INFO_ACK>();

            if (kPacket.bStart)
            {
                NrTSingleton<StoreManager>.Instance.ClearItemMallData();
                NrTSingleton<StoreManager>.Instance.ClearStoreItemBaseData();

                NrTSingleton<StoreManager>.Instance.VoucherRefillTime = kPacket.i32VoucherRefillTime;

                NrTSingleton<StoreManager>.Instance.ClearItemVoucherData();
            }

            for (int i = 0; i < kPacket.i16BaseCount; ++i)
            {
                STORE_ITEM_BASE_DATA StoreItemBaseData = kDeserializePacket.GetPacket<STORE_ITEM_BASE_DATA>();
                NrTSingleton<StoreManager>.Instance.AddStoreItemBaseData(StoreItemBaseData);
            }

            // RefreshStoreData runs after this packet's base items are read but before its buy
            // counts and vouchers are read.
            if (kPacket.bEnd)
            {
                NrTSingleton<StoreManager>.Instance.RefreshStoreData();
            }

            // Buy counts are cleared only on the first packet of a login send; otherwise they keep
            // accumulating through AddStoreBuyCountInfo.
            if (kPacket.bStart && (kPacket.i8Login == 1))
            {
                NrTSingleton<StoreManager>.Instance.ClearStoreBuyCount();
            }
            for (int i = 0; i < kPacket.i16BuyCount; ++i)
            {
                STOREBUYCOUNT_INFO StoreItemBuyCount = kDeserializePacket.GetPacket<STOREBUYCOUNT_INFO>();
                NrTSingleton<StoreManager>.Instance.AddStoreBuyCountInfo(StoreItemBuyCount.i64StoreID, StoreItemBuyCount.i32BuyCount);
            }
            for (int i = 0; i < kPacket.i16ItemVoucherDataCount; ++i)
            {
                ITEM_VOUCHER_DATA StoreItemVocherData = kDeserializePacket.GetPacket<ITEM_VOUCHER_DATA>();
                NrTSingleton<StoreManager>.Instance.AddItemVoucherData(StoreItemVocherData);
            }

            // 상점 창 열기
            if (kPacket.bShowDLG)
            {
                Store_Dlg dialog = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>(G_ID.STORE_DLG);
                if (dialog != null)
                    dialog.Show();
            }

            // Whether or not it was just opened, an existing store dialog is refreshed after each
            // packet, including packets in the middle of the series.
            Store_Dlg storeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Store_Dlg>(G_ID.STORE_DLG);
            if (storeDlg != null)
            {
                storeDlg.RefreshStoreInfo();
            }
        }


        /// <summary>
        /// Same multi-packet scheme as the store list: bStart clears the cash store, each packet
        /// appends base items and then voucher items in that read order, and bEnd refreshes the UI.
        /// </summary>
        public static void GS_CASHSTORE_INFO_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_CASHSTORE_INFO_ACK kPacket = kDeserializePacket.GetPacket<GS_CASHSTORE_INFO_ACK>();

            if (kPacket.bStart)
            {
                NrTSingleton<CashStoreManager>.Instance.Clear();
            }
            for (int i = 0; i < kPacket.i16BaseCount; ++i)
            {
                CASHSTORE_ITEM_BASE_DATA ShopItemBaseData = kDeserializePacket.GetPacket<CASHSTORE_ITEM_BASE_DATA>();
                NrTSingleton<CashStoreManager>.Instance.AddShopData(ShopItemBaseData);
            }

            for (int i = 0; i < kPacket.i16ItemVoucherDataCount; ++i)
            {
                ITEM_CASHVOUCHER_DATA VoucherItemData = kDeserializePacket.GetPacket<ITEM_CASHVOUCHER_DATA>();
                NrTSingleton<CashStoreManager>.Instance.AddVoucherData(VoucherItemData);
            }

            if (kPacket.bEnd)
            {

                // On the last packet the recommended items are refreshed. A visible store dialog
                // is reset to the cash recommend tab, and a visible free cash store dialog is
                // closed.
                MainRight_Dlg.RefreshRecommandItemAfterBuy();

                if (MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.STORE_DLG))
                {
                    Store_Dlg Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Store_Dlg>(G_ID.STORE_DLG);
                    if (Dlg != null)
                        Dlg.Set_UserInfo(Store_Dlg.TB_INDEX.CASH_RECOMMEND_INDEX);
                }
                if (MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.CASHSTORE_FREE_DLG))
                {
                    MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.CASHSTORE_FREE_DLG);
                }
            }
        }
        #endregion

        #region CHALLENGE
        /// <summary>
        /// If the character info or its challenge info is missing, the handler returns before
        /// reading any trailing record.
        /// </summary>
        public static void GS_CHAR_CHALLENGE_GET_ACK(NkDeserializePacket kDeserializePacket)
        {
            GS_CHAR_CHALLENGE_GET_ACK kPacket = kDeserializePacket.GetPacket<GS_CHAR_CHALLENGE_GET_ACK>();
            NrMyCharInfo kCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
            if (kCharInfo == null)
                return;

            UserChallengeInfo pChallengeInfo = kCharInfo.GetUserChallengeInfo();
            if (pChallengeInfo == null)
                return;

            // 초기화 시간 설정
            pChallengeInfo.SetInitializeTime(kPacket.dailyInitializedTime, kPacket.monthlyInitializedTime, kPacket.weeklyInitializedTime);

            // 챌린지 정보
            int nChallengeNum = kPacket.challengeTotalNum;
            // Init runs only when at least one challenge record follows, so a packet with a count
            // of 0 leaves the existing challenge list and skips RefreshChallenge.
            if (0 < nChallengeNum)
            {
                pChallengeInfo.Init();

                for (int i = 0; i < nChallengeNum; ++i)
                {
                    Challenge_Info kInfo = kDeserializePacket.GetPacket<Challenge_Info>();
                    pChallengeInfo.SetUserChallengeInfo(kInfo);
                }

                NrTSingleton<ChallengeManager>.Instance.RefreshChallenge();
            }

            // 개인 업적 정보
            int nAchieveGroupNum = kPacket.achieveGroupNum;
            // Achievement group records come after all challenge records in the packet, so they
            // must be read after the challenge loop.
            if (0 < nAchieveGroupNum)
            {
                for (int i = 0; i < nAchieveGroupNum; ++i)
                {
                    UserChallengeInfo.CompleteInfo kInfo = kDeserializePacket.GetPacket<UserChallengeInfo.CompleteInfo>();
                    pChallengeInfo.SetUserChallengeCompleteInfo(kInfo);
                }
            }
        }
        #endregion
    }
}
