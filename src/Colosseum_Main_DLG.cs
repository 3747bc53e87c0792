/*
 * Runs the colosseum main screen: it shows the player's rank, battle counts and daily reward
 * state, the player's and the selected enemy's five generals, and a horizontal list of enemies
 * that can be challenged. Data comes from the ColosseumManager singleton, and the dialog sends it
 * requests for info, enemy lists, details, battles and rewards. The nested cUIInfo_Layer1 owns the
 * controls and formatting, and its cGeneralInfo holds one general slot. OnInitComponent has to
 * build that layer before Bind_Event wires its buttons. Clicked list items and worship buttons
 * carry a stRankData value, and the click handlers cast it back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


using Teldetec.Memory;

using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;

public class Colosseum_Main_DLG : Form
{

	//GUI
	UITextButton	m_BT_Close					=null;
	/// <summary>
	/// Set to the ranker list count plus one each time the enemy list is rebuilt, e.g. 3 rankers
	/// give 4.
	/// </summary>
	int				m_nRankerStartIndex			=0;
	/// <summary>
	/// The selection sprite of the last clicked list item, kept so the next click can hide it
	/// before showing the new one.
	/// </summary>
	UISprite		m_DT_BeforeSelectedUser		=null;
	/// <summary>
	/// CID of the enemy picked in the list, or 0 for none. SetEnemyInfo compares each bound item
	/// against it, so only the matching item shows the selection sprite.
	/// </summary>
	long			m_lSelectedCID				=0;
	/// <summary>
	/// Handle returned by RegisterBGM in SetBGM, and handed back to ReleaseBGM when the dialog
	/// closes.
	/// </summary>
	long			bgmID;
	/// <summary>
	/// Records whether StopAmbientSound stopped the ambient sound on open, so OnClose restarts it
	/// only in that case.
	/// </summary>
	bool			offAmbientOnStart;
	public StoryModeEffectManager		effectManager			=null;			// 스토리 모드 이펙트 관리클래스.
	public UIPanel	m_PL_EffectPanel		= null;



	private cUIInfo_Layer1	UIInfoLayer1			=null;

	/// <summary>
	/// Names match the child control names that SetEnemyInfo and the nested layer look up on each
	/// list item. Values run from 0 in declaration order.
	/// </summary>
	public enum E_LISTBOX_TYPE
	{
		DrawTexture_BG01						=0,
		DT_UserPortrait							,
		DT_UserPortraitBG						,
		DrawTexture_InfoBG						,
		DT_RankBG								,
		Label_Ranking							,
		Label_UserName							,
		Label_BP								,
		DT_RankMark								,
		DT_BPImg								,
		Button_WorshipBG						,
		Button_Worship							,
		DrawTexture_GiftIMG						,
		DrawTexture_SelectUser					,
		DT_WorshipCntBG_0						,
		DT_WorshipCntBG_1						,
		La_WorshipCnt_0							,
		La_WorshipCnt_1							,
		DT_WorshipCntIcn_0						,
		DT_WorshipCntIcn_1						,
	}

	/// <summary>
	/// Per-item snapshot built in SetEnemyInfo. It is stored as the list item's clickData and as
	/// the worship button's data, and OnClick_EnemyInfo and OnClick_Worship cast it back.
	/// </summary>
	public struct stRankData
	{
		public int	i32Index		;
		public long i64CID			;
		public int  i32Rank			;
		public int  i32RankGrade	;
		public long i64GuildID		;
	}

	/// <summary>
	/// Ranker entries first, then the random entries sorted by rank. It is rebuilt from scratch on
	/// each Update_EnemyInfo_UI call.
	/// </summary>
	List<COLOSSEUM_ENEMY_INFO> m_List_EnemyInfo	= new List<COLOSSEUM_ENEMY_INFO>() ;


	public override void OnInitComponent()
	{
		// Enabled for the dialog's lifetime and switched off again in OnClose.
		Teldetec.Memory.ResourceCache.UseRemoveStack = true;

		m_BT_Close				= GetControl<UITextButton>("BT_Close");


		// Has to run before Bind_Event, which assigns click handlers to buttons this layer
		// fetches. SetEnemyInfo is registered as the scroll view's OnChange handler for binding
		// item data to list items.
		UIInfoLayer1			= new cUIInfo_Layer1( this ) ;
		UIInfoLayer1.m_NLB_EnemyInfo.OnChange += SetEnemyInfo ;

		effectManager			= new StoryModeEffectManager() ;
		effectManager.container	= container ;

		// The effect panel is created under layer 0 and put on the EFFECT_MIDDLE layer, so that
		// effects loaded in OnInitData draw on that layer.
		m_PL_EffectPanel		= NGUITools.AddChild<UIPanel>( GetLayer(0) );

		m_PL_EffectPanel.gameObject.layer = (int) UnityDefine.TsLayer.EFFECT_MIDDLE ;
		

		Bind_Event();
	}

	public override void OnInitData()
	{
		// Loads the hit, buff and magic cutscene effect sets into the panel, then hands the
		// manager and panel to ColosseumManager.
		effectManager.LoadEffects( m_PL_EffectPanel, StoryModeEffectManager.eEffectType.HIT,				null ) ;
		effectManager.LoadEffects( m_PL_EffectPanel, StoryModeEffectManager.eEffectType.BUFF_EFFECT,		null ) ;
		effectManager.LoadEffects( m_PL_EffectPanel, StoryModeEffectManager.eEffectType.MAGIC_CUTSCENE,		null ) ;
		NrTSingleton<ColosseumManager>.Instance.StoryModeEffectManager( effectManager, m_PL_EffectPanel ) ;

		offAmbientOnStart       = NrTSingleton<SeasonManager>.Instance.StopAmbientSound();

		SetBGM();
	}


	public override void OnShow()
	{
		// Each show resets the selection and clears cached enemy detail before asking the server
		// for fresh colosseum info. Update_UI then redraws from whatever the manager currently
		// holds.
		base.SetShowLayer(0, true);

		// The list depth and effect layer are reapplied on each show, so they follow the
		// container's current depth.
		UIInfoLayer1.m_NLB_EnemyInfo.depth	= container.depth;
		m_PL_EffectPanel.gameObject.layer	= (int) UnityDefine.TsLayer.EFFECT_MIDDLE ;

		m_lSelectedCID = 0;
		NrTSingleton<ColosseumManager>.Instance.ClearEnemyDetailInfo();
		NrTSingleton<ColosseumManager>.Instance.Send_GS_COLOSSEUM_INFO_GET_REQ();

		Update_UI();
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
		// Undoes what OnInitData and OnInitComponent set up: the BGM handle is released, ambient
		// sound restarts only if it was stopped on open, and the resource cache flag is turned
		// off.
		ReleaseAudio();

        if (offAmbientOnStart)
            NrTSingleton<SeasonManager>.Instance.RestartAmbientSound();

		ResourceCache.UseRemoveStack = false;
	}

	public override void OnRefresh()
	{
	}

#region Bind Event

	/// <summary>
	/// Click assignments replace any earlier handler rather than adding to it.
	/// </summary>
	void Bind_Event()
	{
		m_BT_Close.Click								= OnClick_Close;
		UIInfoLayer1.BT_Ranking.Click					= OnClick_Ranking;
		UIInfoLayer1.BT_Ranking_Reward.Click			= OnClick_Ranking_Reward;
		UIInfoLayer1.BT_General_Select.Click			= OnClick_General_Select;
		UIInfoLayer1.BT_Enemy_Change.Click				= OnClick_Enemy_Change;
		
		UIInfoLayer1.BT_Start_Battle.Click				= OnClick_Start_Battle;

		UIInfoLayer1.BT_ChallengeReward.Click			= OnClick_Get_Reward;
        UIInfoLayer1.BT_BattleLog.Click                 = OnClick_History;
	}
	
	void OnClick_Close( UITextButton obj )
	{
		TsLog.LogError( "OnClick_Close" ) ;

		Close();

		TsAudioManager.Instance.AudioContainer.RequestAudioClip( "UI_SFX", "ETC", "UI_CLOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) ;

		// Reports the close click to the event condition handler under this dialog's id and the
		// control name.
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger( G_ID.COLOSSEUM_MAIN_DLG,  "BT_Close",  null ) ;
		return ;
	}
	
	void OnClick_Ranking( UITextButton obj )
	{
		TsLog.LogError( "OnClick_Ranking" ) ;

		DLG_Ranking rankingDlg = UIMgr.Instance.Open<DLG_Ranking>( G_ID.RANKING_DLG, "" ) ;
		// Switches the ranking dialog to its PVP tab only when the open call returned a dialog.
		if( !IS.Null(rankingDlg) )
			rankingDlg.SetToggleType( eRankingType.RANKINGTYPE_PVP ) ;
	}
	
	void OnClick_Ranking_Reward( UITextButton obj )
	{
		TsLog.LogError( "OnClick_Ranking_Reward" ) ;

		UIMgr.Instance.Open<Colosseum_RankingReward_DLG>(G_ID.COLOSSEUM_RANKING_REWARD_DLG, "" ) ;
	}

    void OnClick_History(UITextButton obj)
    {
        TsLog.LogError("OnClick_History");

        UIMgr.Instance.Open<Colosseum_History_DLG>(G_ID.COLOSSEUM_HISTORY_DLG, "");
    }
	
	void OnClick_General_Select( UITextButton obj )
	{
		TsLog.LogError( "OnClick_General_Select" ) ;

		UIMgr.Instance.Open<Colosseum_GeneralSelect_DLG>(G_ID.COLOSSEUM_GENERALSELECT_DLG, "" ) ;

		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger( G_ID.COLOSSEUM_MAIN_DLG,  "Button_GenSet",  null ) ;
	}
	
	/// <summary>
	/// Asks the server for a new enemy list. It refuses unranked players (rank 0 or less) and
	/// repeated presses that are still inside button check slot 10.
	/// </summary>
	void OnClick_Enemy_Change( UITextButton obj )
	{
		TsLog.LogError( "OnClick_Enemy_Change" ) ;

		if( NrTSingleton<ColosseumManager>.Instance.GetRanking() <= 0 )
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("58"); // "용사 시합 참가 자격이 없습니다."
			Main_UI_SystemMessage.ADDMessage( strMessage, SYSTEM_MESSAGE_TYPE.STRING_MESSAGE_TYPE );
			return ;
		}

		if( !NrTSingleton<ButtonClickManager>.Instance.Is_ButtonTimeCheck( 10 ) )
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("344"); // e번 버튼누르면 Event.LockMessage
			Main_UI_SystemMessage.ADDMessage( strMessage, SYSTEM_MESSAGE_TYPE.STRING_MESSAGE_TYPE );
			return ;
		}

		// Arms check slot 10 with value 5. Until Is_ButtonTimeCheck(10) passes again, later
		// presses only show the lock message.
		NrTSingleton<ButtonClickManager>.Instance.Set_ButtonTimeCheck( 10, 5 );
		
		
		NrTSingleton<ColosseumManager>.Instance.Send_GS_COLOSSEUM_ENEMYINFO_GET_REQ();
	}

	/// <summary>
	/// Runs the checks in order and stops at the first one that fails: enemy detail loaded with a
	/// positive CID, rank gap of at most 50, not the player's own CID, and colosseum not closed.
	/// Once the free tries are used up, it also requires enough of the cost item and asks for
	/// confirmation before starting.
	/// </summary>
	void OnClick_Start_Battle( UITextButton obj )
	{
		TsLog.LogError( "OnClick_Start_Battle" ) ;

		COLOSSEUM_ENEMY_DETAIL_INFO EnemyDetailInfo = NrTSingleton<ColosseumManager>.Instance.GetEnemyDetailInfo();

		if( EnemyDetailInfo == null )
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("278");
			Main_UI_SystemMessage.ADDMessage( strMessage, SYSTEM_MESSAGE_TYPE.STRING_MESSAGE_TYPE );
			return ;
		}

		if ( EnemyDetailInfo.i64CID <= 0 )
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("278");
			Main_UI_SystemMessage.ADDMessage( strMessage, SYSTEM_MESSAGE_TYPE.STRING_MESSAGE_TYPE );
			return ;
		}

		// Example: my rank 120 and enemy rank 60 give a gap of 60, which is over 50, so the
		// challenge is rejected. A gap of exactly 50 is allowed.
		int i32RankDiff = Mathf.Abs(EnemyDetailInfo.i32Ranking - NrTSingleton<ColosseumManager>.Instance.GetRanking());
		if(  i32RankDiff > 50 )
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("161"); // 도전 가능한 순위 범위를 벗어났습니다.
			Main_UI_SystemMessage.ADDMessage( strMessage, SYSTEM_MESSAGE_TYPE.STRING_MESSAGE_TYPE );
			return ;
		}

		// This self check uses the manager's GetEnemyCID, while the earlier checks use the CID on
		// the detail info.
		if ( NrTSingleton<NrCharacterManager>.Instance.IsEqualCID( NrTSingleton<ColosseumManager>.Instance.GetEnemyCID() ) )
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("128"); // 자기 자신은 도전 할 수 없습니다.	
			Main_UI_SystemMessage.ADDMessage( strMessage, SYSTEM_MESSAGE_TYPE.STRING_MESSAGE_TYPE );
			return;
		}
		
		if( NrTSingleton<ColosseumManager>.Instance.IsClosedColosseum() )
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("124"); // 현재 마을에서는 도전 할 수 없습니다	
			Main_UI_SystemMessage.ADDMessage( strMessage, SYSTEM_MESSAGE_TYPE.STRING_MESSAGE_TYPE );
			return;
		}

		int nFreeTryCnt			= COMMON_CONSTANT_Manager.GetInstance().GetValue( GAME.eCOMMON_CONSTANT.ePVP_MAX_PLAY_NUM );
		int nBattleCnt			= NrTSingleton<ColosseumManager>.Instance.GetBattleCnt();
		// Free tries are used up once the battle count reaches ePVP_MAX_PLAY_NUM. Example: a limit
		// of 5 and 6 battles done give nRealTryCnt = 2, the second paid try, and its cost comes
		// from the pvp cost table.
		bool bIsChargeTryCnt	= nBattleCnt >= nFreeTryCnt ? true : false;

		if( bIsChargeTryCnt )
		{
			int nRealTryCnt = nBattleCnt - nFreeTryCnt + 1;
			int nCost		= NrTSingleton<NrTablePvpUseCost>.Instance.GetGoldCost( nRealTryCnt );
			// Checks whether the player holds item 700001 in at least nCost. If not, it shows a
			// notify and does not start.
			if( !Common_Item.IsItem(700001, nCost ) )
			{
				string kString		= NrTSingleton<TableText>.Instance.GetTextByNotify("2448");
				DLG_Notify_Message_mobile.SetNotifyMsg( kString );
				return;
			}
			else
			{
				MsgBox_Buy_Dlg pkDlg = UIMgr.Instance.Open<MsgBox_Buy_Dlg>( G_ID.BUY_CASH_DLG, "" );
				if( !pkDlg.IS_NULL() )
				{
					string pBuyString	= NrTSingleton<TableText>.Instance.GetTextByMessageBox("87");
					string pTitle		= NrTSingleton<TableText>.Instance.GetTextByMessageBox("88");
					pkDlg.Set_TextMessage( pBuyString, pTitle, nCost );
					// The OK button calls OnStartBattle with the enemy CID boxed as object, so
					// OnStartBattle has to unbox it to long.
					pkDlg.Set_BtnOkEvent( OnStartBattle, EnemyDetailInfo.i64CID );
					pkDlg.Show();
					return;
				}
			}
		}

		// Reached when the try is free, or when the buy dialog could not be opened.
		OnStartBattle( EnemyDetailInfo.i64CID );

	}

	/// <summary>
	/// Shared end of the free path and the paid confirmation path. It hides the reward effect,
	/// stops with a lock message while button lock 11 is active, and otherwise requests the battle
	/// enemy info for the CID.
	/// </summary>
	void OnStartBattle( object data )
	{
		long lCID = (long)data;

		UIInfoLayer1.Off_RewardEffect();
		if( NrTSingleton<ButtonClickManager>.Instance.Check_Button_Lock( 11 ) )
		{
			string strMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("344"); // e번 버튼누르면 Event.LockMessage
			Main_UI_SystemMessage.ADDMessage( strMessage, SYSTEM_MESSAGE_TYPE.STRING_MESSAGE_TYPE );
			return ;
		}

		NrTSingleton<ColosseumManager>.Instance.Send_GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ( lCID );
	}
	
	void OnClick_Get_Reward( UITextButton obj )
	{
		TsLog.LogError( "OnClick_Get_Reward" ) ;

		NrTSingleton<ColosseumManager>.Instance.Send_GS_COLOSSEUM_DAILY_REWARD_SET_REQ();
	}
	
	/// <summary>
	/// Moves the highlight from the previously clicked item to this one, remembers its CID so
	/// rebinding keeps the highlight, and asks for that enemy's detail with its rank.
	/// </summary>
	void OnClick_EnemyInfo( LoopBaseItem _item )
	{
		if( !IS.Null(m_DT_BeforeSelectedUser) )
			m_DT_BeforeSelectedUser.gameObject.SetActive( false ) ;

		m_DT_BeforeSelectedUser = _item.Get<UISprite>( "DrawTexture_SelectUser" ) ;
		m_DT_BeforeSelectedUser.gameObject.SetActive( true ) ;

		stRankData	data	= (stRankData)_item.clickData;
		m_lSelectedCID		= data.i64CID;

		NrTSingleton<ColosseumManager>.Instance.Send_GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ( data.i64CID,
																							data.i32Rank ) ;
	}

	void OnClick_Worship( UITextButton obj )
	{
		TsLog.LogError( "OnClick_Worship" ) ;

		// obj.data is the stRankData that SetEnemyInfo gave this button, so the cast relies on
		// that binding.
		stRankData	data			= (stRankData)obj.data;

		//클릭 쿨타임 체크, WORSHIP_REWARDSET_REQ
		if( NrTSingleton<ButtonClickManager>.Instance.Check_Button_Lock( 12 ) )
			return;

		NrTSingleton<ColosseumManager>.Instance.Send_GS_COLOSSEUM_WORSHIP_REWARD_SET_REQ( data.i64CID, data.i32Rank, data.i64GuildID );
	}

	//사운드셋팅
	void SetBGM()
	{			
		bgmID = NrTSingleton<BGM_Register>.Instance.RegisterBGM ( "BGM", "ETC", "FIGHTREADY", false, true ) ;
	}

	//사운드 해제
	void ReleaseAudio()
	{
		NrTSingleton<BGM_Register>.Instance.ReleaseBGM( bgmID);
	}
#endregion

#region Update UI

	/// <summary>
	/// Redraws the player panel, the player's five generals and the enemy's five generals from the
	/// manager's current data. It does not touch the enemy list.
	/// </summary>
	public void Update_UI()
	{
		Update_Mine_UI();

		Update_General_Mine_UI();
		Update_General_Enemy_UI();
	}

	public void Update_Mine_UI()
	{
		int nRank					= NrTSingleton<ColosseumManager>.Instance.GetRanking();
		int nBattleCnt				= NrTSingleton<ColosseumManager>.Instance.GetBattleCnt();
		int nStaticBattleCnt		= NrTSingleton<ColosseumManager>.Instance.GetStaticBattleCnt();
		int nWinCnt					= NrTSingleton<ColosseumManager>.Instance.GetWinCnt();
		// A rank of 0 or less turns on the highlight effect on the general select button.
		bool bIsSettingGeneralCheck	= nRank <= 0 ? true : false;
		UIInfoLayer1.Show_GeneralSettingEffect( bIsSettingGeneralCheck );
		
		UIInfoLayer1.SetRanking			( nRank ) ;
		// The challenge, reward and remain displays all get the same battle count. The win/loss
		// display uses the separate static count.
		UIInfoLayer1.SetRewardGet		( nBattleCnt );

		UIInfoLayer1.SetChallengeCnt	( nBattleCnt );
		UIInfoLayer1.SetRemainCnt		( nBattleCnt );
		UIInfoLayer1.SetBattleCnt		( nWinCnt , nStaticBattleCnt );
	}

	/// <summary>
	/// Fills the five player slots. Only slots with non-null info add to the BP sum, and empty
	/// slots are hidden by SetGeneralInfo.
	/// </summary>
	public void Update_General_Mine_UI()
	{
		int nBPSum = 0;
		for( int i=0; i<5; ++i )
		{
			COLOSSEUM_GENERAL_DETAIL_INFO pkInfo = NrTSingleton<ColosseumManager>.Instance.GetGeneralInfo( i );
			UIInfoLayer1.MyGeneralInfo[i].SetGeneralInfo( pkInfo );
			if( !IS.Null(pkInfo) )
				nBPSum += pkInfo.i32GeneralBP;
		}
		
		UIInfoLayer1.SetGeneralBPSum( nBPSum );
	}

	public void Update_General_Enemy_UI()
	{
		for ( int i=0; i<5; ++i )
		{
			COLOSSEUM_GENERAL_DETAIL_INFO pkInfo = NrTSingleton<ColosseumManager>.Instance.GetEnemyGeneralDetailInfo( i );
			UIInfoLayer1.EnemyGeneralInfo[i].SetGeneralInfo( pkInfo );
		}

	}
	/// <summary>
	/// Rebuilds the list: the selection is cleared, both lists are emptied, ranker entries are
	/// added in the order given, then the random entries follow sorted by ascending rank. The
	/// new-user guide shows only when the combined list is empty.
	/// </summary>
	public void Update_EnemyInfo_UI()
	{
		m_lSelectedCID = 0 ;

		UIInfoLayer1.m_NLB_EnemyInfo.Clear();
		m_List_EnemyInfo.Clear();

		List<COLOSSEUM_ENEMY_INFO> kRankerEnemyList	= NrTSingleton<ColosseumManager>.Instance.GetRankerEnemyList();
		m_nRankerStartIndex = kRankerEnemyList.Count+1;//상위랭커 정보를 위한용도로 쓰이니 실제 사용하는 인덱스값보다 +1만 하여줌.
		List<COLOSSEUM_ENEMY_INFO> kRandomEnemyList	= NrTSingleton<ColosseumManager>.Instance.GetRandomEnemyList();

		// Sorts the list object returned by the manager in place.
		kRandomEnemyList.Sort( Sort_Rank );

		for( int i = 0; i < kRankerEnemyList.Count; ++i )
		{
			m_List_EnemyInfo.Add( kRankerEnemyList[i] ) ;
		}

		for( int i = 0; i < kRandomEnemyList.Count; ++i )
		{
			m_List_EnemyInfo.Add( kRandomEnemyList[i] ) ;
		}

		bool IsActive = m_List_EnemyInfo.Count <= 0 ? true : false;
		UIInfoLayer1.La_NewUserGuide.gameObject.SetActive( IsActive );

		for( int i = 0; i < m_List_EnemyInfo.Count; ++i )
		{
			UIInfoLayer1.m_NLB_EnemyInfo.AddItem( m_List_EnemyInfo[ i ] ) ;
		}

		// Called after all AddItem calls so that the scroll view lays its items out again.
		UIInfoLayer1.m_NLB_EnemyInfo.Repostiion() ;
	}

	void SetRankMarkImage( ref LoopBaseItem _item, stRankData l_Data )
	{
		UITexture DT_RankMark			= _item.Get<UITexture>( "DT_RankMark" ) ;
		if( DT_RankMark == null ) return ;

		string strImageKey = NrTSingleton<NrTablePvpRanking>.Instance.Get_RankMarkKey(l_Data.i32RankGrade);
		// Builds the asset path from the grade's mark key plus the platform postfix and the bundle
		// asset extension, and loads it into the item's rank mark texture. It does nothing if the
		// item has no such control.
		string strPath		= string.Format( "bundle/pvp/{0}", strImageKey );
		strPath = string.Format( "{0}{1}{2}", strPath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset );
		BundleLoadManager.Load( DT_RankMark, strPath, this, true ) ;
	}

	void SetRankBGImage( ref LoopBaseItem _item, stRankData l_Data )
	{
		UITexture DrawTexture_BG01		= _item.Get<UITexture>( "DrawTexture_BG01" ) ;
		if( DrawTexture_BG01 == null ) return ;

		// Works like SetRankMarkImage but reads the background key from the grade and loads from
		// the ui_image folder into the item's background texture.
		string strBGKey = NrTSingleton<NrTablePvpRanking>.Instance.GetBG_ImageKey(l_Data.i32RankGrade);
		string strPath = string.Format("bundle/ui_image/{0}", strBGKey);
		strPath = string.Format( "{0}{1}{2}", strPath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset );
		BundleLoadManager.Load( DrawTexture_BG01, strPath, this, true ) ;
	}

    /// <summary>
    /// Orders by ascending i32Ranking. For equal rankings it returns 1.
    /// </summary>
    private int Sort_Rank( COLOSSEUM_ENEMY_INFO a , COLOSSEUM_ENEMY_INFO b )
    {
        if ( a.i32Ranking < b.i32Ranking )
            return -1;
        else
            return 1;
    }
	public void SetRankerPage( UITextButton obj )
	{
	}

	/// <summary>
	/// Binds one enemy entry to a list item. It works out the rank grade against the total ranking,
	/// stores a stRankData for click handling, loads the rank images, sets portrait, name, BP and
	/// rank text, and restores the selection highlight and worship widgets.
	/// </summary>
	public void SetEnemyInfo( LoopBaseItem _item, object _data )
	{
		int index			= _item.index;

		COLOSSEUM_ENEMY_INFO pkInfo = (COLOSSEUM_ENEMY_INFO)_data;

		int nRankGrade = NrTSingleton<NrTablePvpRanking>.Instance.GetRankGrade( pkInfo.i32Ranking, NrTSingleton<ColosseumManager>.Instance.GetTotalRanking() );

		stRankData	stTempRankData;
		stTempRankData					= new stRankData();
		stTempRankData.i32Index			= index ;
		stTempRankData.i64CID			= pkInfo.i64CID ;
		stTempRankData.i32Rank			= pkInfo.i32Ranking ;
		stTempRankData.i32RankGrade		= nRankGrade;
		stTempRankData.i64GuildID		= pkInfo.i64GuildID ;


		SetRankMarkImage	( ref _item, stTempRankData );
		SetRankBGImage		( ref _item, stTempRankData );

		// Item click handling depends on this clickData. OnClick_EnemyInfo casts it back to
		// stRankData.
		_item.clickData = stTempRankData ;
		_item.Click = OnClick_EnemyInfo ;

		// The portrait is set only for a positive portrait kind. Otherwise the item keeps whatever
		// texture it already shows.
		if( pkInfo.i32PortraitKind > 0 )
		{
			UITexture Img_UserPortrait      = _item.Get<UITexture>( "DT_UserPortrait" ) ;
			NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait( container.formId, container.createId,
																	   ref Img_UserPortrait,
																	   pkInfo.i32PortraitKind,
																	   eCHAR_IMG_TYPE.eCHAR_IMG_3,
																	   (int)UnityDefine.TsLayer.EFFECT_MIDDLE, true );
		}

		_item.Get<UILabel> ( "Label_UserName" ).text = TKString.NEWString( pkInfo.szCharName ) ;
		
		// With "n0" the BP is shown with group separators and no decimals, e.g. 12345 becomes
		// "12,345" under an English culture.
		_item.Get<UILabel> ( "Label_BP" ).text		 = pkInfo.i32GeneralBP.ToString( "n0" ) ;
		_item.Get<UILabel> ( "Label_Ranking" ).text	 = pkInfo.i32Ranking.ToString() ;
		
		UITextButton		BT_Worship				= _item.Get<UITextButton>( "Button_Worship" ) ;
		// The worship button and all six worship count widgets are hidden first, so an item bound
		// again does not keep the previous entry's state. Only ranks 1 to 10 turn some of them
		// back on.
		BT_Worship.gameObject.SetActive( false ) ;

		{
			bool bIsSelect = m_lSelectedCID == pkInfo.i64CID ? true : false;
			_item.Get<UISprite>("DrawTexture_SelectUser").gameObject.SetActive( bIsSelect );
		}

		UISprite DT_WorshipCntBG_0 = _item.Get<UISprite>( "DT_WorshipCntBG_0" );
		DT_WorshipCntBG_0.gameObject.SetActive( false );
		UISprite DT_WorshipCntBG_1 = _item.Get<UISprite>( "DT_WorshipCntBG_1" );
		DT_WorshipCntBG_1.gameObject.SetActive( false );

		UISprite DT_WorshipCntIcn_0 = _item.Get<UISprite>( "DT_WorshipCntIcn_0" );
		DT_WorshipCntIcn_0.gameObject.SetActive( false );
		UISprite DT_WorshipCntIcn_1 = _item.Get<UISprite>( "DT_WorshipCntIcn_1" );
		DT_WorshipCntIcn_1.gameObject.SetActive( false );
		

		UILabel La_WorshipCnt_0 = _item.Get<UILabel>( "La_WorshipCnt_0" );
		La_WorshipCnt_0.gameObject.SetActive( false );
		UILabel La_WorshipCnt_1 = _item.Get<UILabel>( "La_WorshipCnt_1" );
		La_WorshipCnt_1.gameObject.SetActive( false );
		
		bool bUseWorshipCount = NrTSingleton<ColosseumManager>.Instance.GetWorshipCount() > 0 ? true : false;
		bool bIsMyCID = NrTSingleton<NrCharacterManager>.Instance.IsEqualCID( pkInfo.i64CID );
		bool bIsCanReward = pkInfo.i32Ranking > 0 && pkInfo.i32Ranking <= 10 ? true : false;
		bool bIsMeWorshiped = NrTSingleton<ColosseumManager>.Instance.IsExistWorshipUser( pkInfo.i64CID );
		
		// For ranks 1 to 10, the contribution is divided by ePVP_GUILD_MAX_POINT with integer
		// division, e.g. 250 over 100 gives 2, and shown in the interface text. The worship button
		// and the _0 widgets appear only when worship count remains, this user has not been
		// worshiped yet and the entry is not the player. Otherwise the _1 widgets show the same
		// text.
		if( bIsCanReward )
		{
			int nValue = COMMON_CONSTANT_Manager.GetInstance().GetValue( GAME.eCOMMON_CONSTANT.ePVP_GUILD_MAX_POINT );
			int nContribute =  pkInfo.i32Contribute / nValue;

			string sDataText = NrTSingleton<TableText>.Instance.GetTextByInterface("2776"); //(10명 맵방문시)
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref sDataText, sDataText, "Cnt", nContribute.ToString() );
			
			if( bUseWorshipCount && !bIsMeWorshiped && !bIsMyCID )
			{
				BT_Worship.gameObject.SetActive( true );
				BT_Worship.Init_Label( NrTSingleton<ColosseumManager>.Instance.GetWorshipCountText(), 0 );
				BT_Worship.data = stTempRankData;
				BT_Worship.Click = OnClick_Worship;

				DT_WorshipCntBG_0.gameObject.SetActive( true );
				DT_WorshipCntIcn_0.gameObject.SetActive( true );
				La_WorshipCnt_0.gameObject.SetActive( true );
				
				La_WorshipCnt_0.text = sDataText;
			}
			else
			{
				DT_WorshipCntBG_1.gameObject.SetActive( true );
				DT_WorshipCntIcn_1.gameObject.SetActive( true );
				La_WorshipCnt_1.gameObject.SetActive( true );
				
				La_WorshipCnt_1.text = sDataText;
			}
		}
	}
#endregion
	
#region Internal Class

	/// <summary>
	/// Holds the dialog's controls, found by name in the constructor, and formats the values that
	/// Colosseum_Main_DLG passes in. Some setters also read the ColosseumManager and common
	/// constants directly.
	/// </summary>
	class cUIInfo_Layer1
	{
		// Top_Menu
		public UITextButton				BT_Ranking					=null;
		public UITextButton				BT_Ranking_Reward			=null;
		public UITextButton				BT_General_Select			=null;
		public UITextButton				BT_Enemy_Change				=null;
		// Left Info Menu
		public cGeneralInfo[]			MyGeneralInfo				= new cGeneralInfo[5];

		public UILabel					La_MyRank					=null;
		public UILabel					La_ChallengeCount			=null;
		
		public UILabel					La_WinLoseCount				=null;
		

		// Right Battle Info
		public cGeneralInfo[]			EnemyGeneralInfo			= new cGeneralInfo[5];

		//Right Bottom Info
		public UITextButton				BT_Start_Battle				=null;
		public UITextButton				BT_BattleLog				=null;
		public UILabel					La_BattleRemainPoint		=null;
		public UILabel					La_GoldCost					=null;
		public UILabel					La_NewUserGuide				=null;
		public UILabel					La_GoldTryTitle				=null;
		public UISprite					DT_GoldBar					=null;

		public UILabel					La_BP_Sum					=null;
		public UITexture				DT_BattleBG					=null;

		public UITextButton				BT_ChallengeReward			=null;

		/// <summary>
		/// Created the first time the reward becomes claimable, then only turned on or off.
		/// </summary>
		public BaseEffect				Eff_Reward					=null;
		/// <summary>
		/// Created the first time it is needed, then only turned on or off.
		/// </summary>
		public BaseEffect				Eff_General_Setting			= null;

		//Center Enemy Info
		public BindScrollView			m_NLB_EnemyInfo				=null;

		public cUIInfo_Layer1( Colosseum_Main_DLG a_dlg )
		{

			La_MyRank							= a_dlg.GetControl<UILabel>("Label_MyRanking") ;

			La_ChallengeCount						= a_dlg.GetControl<UILabel>("Label_ChallengeCount") ;

			La_BattleRemainPoint					= a_dlg.GetControl<UILabel>("Label_BT_AP") ;

			La_GoldCost								= a_dlg.GetControl<UILabel>("Label_GoldCost") ;

			La_NewUserGuide							= a_dlg.GetControl<UILabel>("Label_NewUserGuide") ;
			La_GoldTryTitle							= a_dlg.GetControl<UILabel>("Label_GoldTryTitle");
			La_WinLoseCount							= a_dlg.GetControl<UILabel>("Label_WinLoseCount");
			La_BP_Sum								= a_dlg.GetControl<UILabel>("La_BpSum");

			DT_BattleBG							= a_dlg.GetControl<UITexture>("DT_BattleBG");
			// The background texture path is the fixed image name plus the platform postfix and
			// the bundle asset extension.
			string strDTPath = "bundle/ui_image/storymode_bg_24";
			strDTPath = string.Format( "{0}{1}{2}", strDTPath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset );
			BundleLoadManager.Load( DT_BattleBG, strDTPath, a_dlg, true ) ;

			DT_GoldBar						= a_dlg.GetControl<UISprite>( "DrawTexture_GoldBar" );

			BT_Ranking								= a_dlg.GetControl<UITextButton>("Button_Ranking") ;
			BT_Ranking_Reward						= a_dlg.GetControl<UITextButton>("Button_RankReward") ;
			BT_General_Select						= a_dlg.GetControl<UITextButton>("Button_GenSet") ;
			BT_Enemy_Change							= a_dlg.GetControl<UITextButton>("Button_ListRenew") ;
			BT_Start_Battle							= a_dlg.GetControl<UITextButton>("Button_Start") ;
			BT_BattleLog							= a_dlg.GetControl<UITextButton>("Button_BattleLog");

			BT_ChallengeReward						= a_dlg.GetControl<UITextButton>("Button_ChallengeReward") ;

			m_NLB_EnemyInfo							= a_dlg.GetControl<BindScrollView>("nlb_PVPUserList");
			m_NLB_EnemyInfo.scrollDirection			= UIScrollView.Movement.Horizontal;
			m_NLB_EnemyInfo.isEnableSelect			= true;
			// The list scrolls horizontally, allows selection and is initialized at the
			// container's depth on the GUI layer.
			m_NLB_EnemyInfo.Init( a_dlg.container.depth, (int) UnityDefine.TsLayer.GUI );

			for ( int i=0; i<5; ++i )
			{
				MyGeneralInfo[i] = new cGeneralInfo( a_dlg, i, true );
				EnemyGeneralInfo[i] = new cGeneralInfo( a_dlg, i, false );
			}

		}

		/// <summary>
		/// A rank of 0 shows a guide text. A ratio grade shows a top-percent text. Any other rank
		/// shows the plain rank text.
		/// </summary>
		public void SetRanking( int a_nRank )
		{
			string Target = string.Empty;
			if( 0 == a_nRank )
			{
				Target = NrTSingleton<TableText>.Instance.GetTextByInterface("2084");//"우측 상단의 버튼을 클릭하여 일반전투에 출전할 용사들을 먼저 선정하세요."
			}
			else
			{
				int nTotalRanking			= NrTSingleton<ColosseumManager>.Instance.GetTotalRanking();
				bool bIsRatio				= NrTSingleton<NrTablePvpRanking>.Instance.IsRatioGrade(a_nRank);
				if(bIsRatio)
				{
					string sTargetName		= NrTSingleton<TableText>.Instance.GetTextByInterface("2858");//상위 %
					// The percentage is rounded to one decimal. Example: rank 37 of 1000 gives
					// 0.037 * 1000 = 37, and rounding then multiplying by 0.1 gives 3.7.
					float fRatio			= Mathf.Round((float)a_nRank/(float)nTotalRanking * 1000)*0.1f;
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Target, sTargetName,
																	"myrank",	a_nRank.ToString(),
																	"Ranking", fRatio );
				}else
				{
					string sTargetName		= NrTSingleton<TableText>.Instance.GetTextByInterface("1933");//"{myrank}위"
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Target, sTargetName, "myrank", a_nRank.ToString() );
				}
			}

			La_MyRank.text = Target ;
		}

		/// <summary>
		/// Counts battles since the last claimed reward by subtracting IsDailyReward() times
		/// ePVP_DAILY_BATTLE_COUNT. Example: a count of 5, IsDailyReward() returning 1 and 12
		/// battles give 7, which is at least 5, so the reward button is enabled and the effect is
		/// shown.
		/// </summary>
		public void SetRewardGet( int ChallengeCnt )
		{
			int nTotalGetNeedCnt		= COMMON_CONSTANT_Manager.GetInstance().GetValue( GAME.eCOMMON_CONSTANT.ePVP_DAILY_BATTLE_COUNT );
			int nBattleCnt				= ChallengeCnt - NrTSingleton<ColosseumManager>.Instance.IsDailyReward()*nTotalGetNeedCnt;
			bool bIsReward				= nBattleCnt >= nTotalGetNeedCnt ;
			BT_ChallengeReward.isEnabled	= bIsReward;

			if( bIsReward )
			{
				BT_ChallengeReward.Init_BgSprite( "Win_I_StorymodeItem" );

				if( null != Eff_Reward )
				{
					Eff_Reward.GetEffect().SetActive( true );
				}
				else
				{
					Vector3 v = Vector3.zero;
					Eff_Reward				= BaseEffectManager.GetInstance().CreateUnit( BT_ChallengeReward.gameObject, BT_ChallengeReward.gameObject,"Fx_Reward", Mathf.Infinity, v);
				}
			}
			else
			{
				BT_ChallengeReward.Init_BgSprite( "Win_I_StorymodeItem2" );
				if( null != Eff_Reward )
				{
					Eff_Reward.GetEffect().SetActive( false );
				}
				// When the reward is not claimable, any LeanTween running on the button object is
				// cancelled.
				LeanTween.cancel(BT_ChallengeReward.gameObject );
			}				
		}

		public void SetChallengeCnt( int ChallengeCnt )
		{
			int nTotalGetNeedCnt		= COMMON_CONSTANT_Manager.GetInstance().GetValue( GAME.eCOMMON_CONSTANT.ePVP_DAILY_BATTLE_COUNT );
			// Uses the same subtraction as SetRewardGet, so 12 battles with 1 and 5 show "7/5".
			int nBattleCnt				= ChallengeCnt - NrTSingleton<ColosseumManager>.Instance.IsDailyReward()*nTotalGetNeedCnt;

			string Target				= string.Format("{0}/{1}",nBattleCnt, nTotalGetNeedCnt);
			La_ChallengeCount.text = Target ;
		}

		/// <summary>
		/// Below the free limit it shows the remaining free count, e.g. a limit of 5 with 3 used
		/// shows 2. At or above the limit it hides that count and shows the gold bar, title and
		/// cost of the next paid try, using the same numbering as OnClick_Start_Battle.
		/// </summary>
		public void SetRemainCnt( int ChallengeCnt )
		{
			int nFreeTryCnt		= COMMON_CONSTANT_Manager.GetInstance().GetValue( GAME.eCOMMON_CONSTANT.ePVP_MAX_PLAY_NUM );
			bool bIsChargeTryCnt = ChallengeCnt >= nFreeTryCnt ? true : false;

			La_BattleRemainPoint.gameObject.SetActive( !bIsChargeTryCnt );
			La_GoldCost.gameObject.SetActive( bIsChargeTryCnt );
			DT_GoldBar.gameObject.SetActive( bIsChargeTryCnt );
			La_GoldTryTitle.gameObject.SetActive( bIsChargeTryCnt );

			if( bIsChargeTryCnt )
			{
				int nRealTryCnt			= ChallengeCnt - nFreeTryCnt + 1;
				int nCost				= NrTSingleton<NrTablePvpUseCost>.Instance.GetGoldCost( nRealTryCnt );
				string Target			= string.Format("{0}",nCost);
				La_GoldCost.text = Target;
			}
			else
			{
				int nBattleRemailCnt	= nFreeTryCnt - ChallengeCnt ;
				string Target			= string.Empty;
				string sText			= NrTSingleton<TableText>.Instance.GetTextByInterface("3171"); //남은 전투 횟수 : {Count}회
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Target, sText,"Count", nBattleRemailCnt);
				La_BattleRemainPoint.text = Target ;
			}
		}

		public void SetBattleCnt( int i32WinCnt, int i32StaticBattleCnt )
		{		

			int nWinrate		= 0;
			int nLoseCnt		= 0;
			// With no battles, win rate and losses stay 0. Otherwise 7 wins out of 10 give a win
			// rate of 70 (floored) and 3 losses.
			if( i32StaticBattleCnt > 0 )
			{
				nWinrate			= Mathf.FloorToInt( ( (float)i32WinCnt/(float)i32StaticBattleCnt ) * 100 );
				nLoseCnt			= i32StaticBattleCnt - i32WinCnt;
			}

			string Target		= string.Empty;
			string sWinLoseRate	= NrTSingleton<TableText>.Instance.GetTextByInterface("2438"); //(승률 : {WinRate}%)
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Target, sWinLoseRate,
															"WinCount",	i32WinCnt.ToString(),
															"LoseCount", nLoseCnt.ToString(),
															"WinRate", nWinrate.ToString());
			La_WinLoseCount.text = Target ;
		}

		public void SetGeneralBPSum( int i32GeneralBPSum )
		{
			string Target		= i32GeneralBPSum.ToString();
			La_BP_Sum.text		= Target;
		}

		/// <summary>
		/// Shown while the player is unranked. LoadEffect is set as the load callback so the effect
		/// is scaled once it loads.
		/// </summary>
		public void Show_GeneralSettingEffect( bool IsActive )
		{
			if(IsActive)
			{
				if(Eff_General_Setting == null )
				{
					Vector3 v				= Vector3.zero;
					Eff_General_Setting		= BaseEffectManager.GetInstance().CreateUnit( BT_General_Select.gameObject, BT_General_Select.gameObject,"fx_UI_button_square01", Mathf.Infinity, v ) ;
					Eff_General_Setting.LoadInstant = LoadEffect;
				}
				else
					Eff_General_Setting.GetEffect().SetActive(true);
			}
			else
			{
				if(Eff_General_Setting != null )
				{
					Eff_General_Setting.GetEffect().SetActive(false);
				}
			}
		}
		public void LoadEffect()
		{
			if(Eff_General_Setting != null)
			{
				// Scales the effect to 1.3 by 0.5 by 1.0.
				Eff_General_Setting.SetLocalScale( 1.3f, 0.5f, 1.0f);
			}
		}
		/// <summary>
		/// Called when a battle is started, and hides the reward effect if it exists.
		/// </summary>
		public void Off_RewardEffect()
		{
			if(Eff_Reward != null )
			{
				Eff_Reward.GetEffect().SetActive(false);
			}
		}

		/// <summary>
		/// One general slot: name, level, portrait and five star sprites. The controls are found by
		/// index with the My or Enemy naming pattern.
		/// </summary>
		public class cGeneralInfo
		{
			public UILabel			La_GeneralName				=null;
			public UILabel			La_GeneralLevel				=null;

			public UITexture		DT_GeneralPot				=null;
			public UISprite[]		DT_GeneralStar				= new UISprite[5];
			private Colosseum_Main_DLG	dlg						= null;

			public long				GeneralID					= 0;
			public int				GeneralKind					= 0;
			public int				GeneralGrade				= 0;
			public int				GeneralLevel				= 0;

			public cGeneralInfo( Colosseum_Main_DLG a_dlg, int index, bool IsMine )
			{
				dlg					= a_dlg;
				string strSetName	= string.Empty;
				if( IsMine )
				{
					// Player slot controls follow La_MyGenName_i, La_MyGenLevel_i, DT_MyGen_i and
					// DT_MyGen_Star_i_j for j from 0 to 4.
					strSetName				= string.Format("La_MyGenName_{0}", index);
					La_GeneralName			= a_dlg.GetControl<UILabel>(strSetName) ;
					strSetName				= string.Format("La_MyGenLevel_{0}", index);
					La_GeneralLevel			= a_dlg.GetControl<UILabel>(strSetName) ;

					strSetName				= string.Format("DT_MyGen_{0}", index);
					DT_GeneralPot			= a_dlg.GetControl<UITexture>(strSetName);

					for ( int i=0; i<5; ++i )
					{
						strSetName					= string.Format( "DT_MyGen_Star_{0}_{1}", index, i );
						DT_GeneralStar[i]			= a_dlg.GetControl<UISprite>( strSetName );
					} 
				}
				else
				{
					// Enemy slot controls use the same pattern with Enemy in place of My.
					strSetName				= string.Format("La_EnemyGenName_{0}", index);
					La_GeneralName			= a_dlg.GetControl<UILabel>(strSetName) ;

					strSetName				= string.Format("La_EnemyGenLevel_{0}", index);
					La_GeneralLevel			= a_dlg.GetControl<UILabel>(strSetName) ;

					strSetName				= string.Format("DT_EnemyGen_{0}", index);
					DT_GeneralPot			= a_dlg.GetControl<UITexture>(strSetName);

					for ( int i=0; i<5; ++i )
					{
						strSetName					= string.Format( "DT_EnemyGen_Star_{0}_{1}", index, i );
						DT_GeneralStar[i]			= a_dlg.GetControl<UISprite>( strSetName );
					} 
				}


			}

			public void SetGeneralInfo( COLOSSEUM_GENERAL_DETAIL_INFO a_DetailInfo )
			{
				// Null info or a kind of 0 or less counts as an empty slot: the stored values are
				// reset and every control is hidden.
				if( a_DetailInfo == null || a_DetailInfo.i32GeneralKind <= 0 )
				{
					InitInfo() ;

					SetVisibleInfo( false ) ;
					return ;
				}

				SetVisibleInfo( true ) ;

				GeneralKind				= a_DetailInfo.i32GeneralKind;
				GeneralGrade			= a_DetailInfo.i32GeneralGrade;
				GeneralLevel			= a_DetailInfo.i32GeneralLevel;

				SetGeneralPot( GeneralKind );
				SetGeneralGrade( GeneralGrade );
				SetGeneralName( GeneralKind );
				SetGeneralLevel( GeneralLevel );
			}

			public void SetGeneralPot( int GeneralKind )
			{
				DT_GeneralPot.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait( GeneralKind, eCHAR_IMG_TYPE.eCHAR_IMG_1 );
			}
			public void SetGeneralGrade( int GeneralGrade )
			{
				for ( int i=0; i<5; ++i )
				{
					// Each of the five stars gets its sprite key from its position and the grade.
					DT_GeneralStar[i].spriteName = Common_General.GetGeneralStarKey( i, GeneralGrade );
				} 
			}

			public void SetGeneralName( int GeneralKind )
			{
				La_GeneralName.text		= NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name( GeneralKind );
			}
			public void SetGeneralLevel( int GeneralLevel )
			{
				La_GeneralLevel.text	= Plugin_Common.Get_Lv( GeneralLevel );
			}

			/// <summary>
			/// Resets all four stored values to 0. SetGeneralInfo stores kind, grade and level, and
			/// GeneralID is only ever reset here.
			/// </summary>
			public void InitInfo()
			{
				GeneralID				= 0;
				GeneralKind				= 0;
				GeneralGrade			= 0;
				GeneralLevel			= 0;
			}

			public int GetGeneralKind()
			{
				return GeneralKind;
			}
			public long GetGeneralID()
			{
				return GeneralID;
			}


			/// <summary>
			/// Turns on or off the name, level, portrait and all five star sprites together.
			/// </summary>
			public void SetVisibleInfo( bool a_bIsShow )
			{
				La_GeneralName.gameObject.SetActive( a_bIsShow );
				La_GeneralLevel.gameObject.SetActive( a_bIsShow );
				DT_GeneralPot.gameObject.SetActive( a_bIsShow );

				for ( int i=0; i<5; ++i )
				{
					DT_GeneralStar[i].gameObject.SetActive( a_bIsShow );
				} 
			}
		}
	}
#endregion
}
