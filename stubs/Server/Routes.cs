// Stand-in for the game server's command table: for each request command id (MessageCmdConstant),
// the protobuf request class the client sends and the reply class its handler reads. A reply
// travels under the same id, negated. Built from GameServerNetProcess.cs (Send* methods and the
// dispatch cases); the stand-in's own rule, not the real server's.
using System;
using System.Collections.Generic;

namespace StandIn
{
    using CSProtoData;
    using C = MessageCmdConstant;

    sealed class Route
    {
        public C Cmd;
        public Type Request;
        public Type Reply;
    }

    static class Routes
    {
        static readonly Dictionary<int, Route> byId = new Dictionary<int, Route>();

        public static Route Find(int id)
        {
            Route r;
            return byId.TryGetValue(id, out r) ? r : null;
        }

        static void R(C cmd, Type request, Type reply)
        {
            byId[(int)cmd] = new Route { Cmd = cmd, Request = request, Reply = reply };
        }

        static Routes()
        {
            R(C.C2S_BATTLE_STATE_REQUEST, typeof(BattleStateRequest), typeof(BattleStateResponse));
            R(C.C2S_MULTI_DEFENCE_BUY_CREATE_POINT, typeof(MultiDefenceBuyCreatePointRequest), typeof(MultiDefenceBuyCreatePointResponse));
            R(C.C2S_MATCH_CANCEL_REQUEST, typeof(MatchCancelRequest), typeof(MatchCancelResponse));
            R(C.CPING, typeof(Ping), typeof(Pong));
            R(C.CAUTH, typeof(AuthRequest), typeof(AuthResponse));
            R(C.CCREATEPLAYER, typeof(CreatePlayerRequest), typeof(CreatePlayerResponse));
            R(C.C2SGETRESREQUEST, typeof(ResRequest), typeof(ResResponse));
            R(C.C2SNICKNAME, typeof(RandomNickyNameRequest), typeof(RandomNickyNameResponse));
            R(C.C2SSCIENCEREQUEST, typeof(ScienceInfoRequest), typeof(ScienceInfoResponse));
            R(C.C2SSCIENCEDEVREQUEST, typeof(ScienceDevRequest), typeof(ScienceDevResponse));
            R(C.C2SSCIENCESPDUPREQUEST, typeof(ScienceSpdUpRequest), typeof(ScienceSpdUpResponse));
            R(C.C2S_BUY_SCIENCE_NUMB_REQUEST, typeof(BuyScienceNumbRequest), typeof(BuyScienceNumbResponse));
            R(C.C2SCAMPREQUEST, typeof(UnitListRequest), typeof(UnitListResponse));
            R(C.C2SRENAMEREQUEST, typeof(RenameAndIconRequest), typeof(RenameAndIconResponse));
            R(C.C2SCAMPUNITTINGREQUST, typeof(BuildUnitRequest), typeof(BuildUnitResponse));
            R(C.C2SCAMPUNITSPDUPREQUEST, typeof(BuildUnitSpdUpRequest), typeof(BuildUnitSpdUpResponse));
            R(C.C2SSETCURRENTTEAMREQUEST, typeof(SetCurrentTeamRequest), typeof(SetCurrentTeamResponse));
            R(C.C2SEXCHANGEREQUEST, typeof(ExchangeResRequest), typeof(ExchangeResResponse));
            R(C.C2SBUYREQUEST, typeof(BuyResRequest), typeof(BuyResResponse));
            R(C.C2SPURCHASEINFO, typeof(ResPurchaseInfoRequest), typeof(ResPurchaseInfoResponse));
            R(C.C2STEAMREQUEST, typeof(TeamRequest), typeof(TeamResponse));
            R(C.C2STEAMSETTINGREQUEST, typeof(TeamSettingRequest), typeof(TeamSettingResponse));
            R(C.C2SSKILLSINFOREQUEST, typeof(SkillsInfoRequest), typeof(SkillsInfoResponse));
            R(C.C2SSKILLUPGREQUEST, typeof(SkillLevelUpRequest), typeof(SkillLevelUpResponse));
            R(C.C2SSKILLCARRYREQUEST, typeof(CarrySkillRequest), typeof(CarrySkillResponse));
            R(C.C2SLEVELUPUNITREQUEST, typeof(LevelupUnitRequest), typeof(LevelupUnitResponse));
            R(C.C2SPKGREQUEST, typeof(PkgInfoRequest), typeof(PkgInfoResponse));
            R(C.C2SSELLITEMREQUEST, typeof(SellItemRequest), typeof(SellItemResponse));
            R(C.C2SMERGEITEMREQUEST, typeof(MergeItemRequest), typeof(MergeItemResponse));
            R(C.C2SUSEITEMREQUEST, typeof(UseItemRequest), typeof(UseItemResponse));
            R(C.C2SCLAZUPREQUEST, typeof(ClazupUnitRequest), typeof(ClazupUnitResponse));
            R(C.C2SEQUIPMENTLEVELREQUEST, typeof(LevelupEquipRequest), typeof(LevelupEquipResponse));
            R(C.C2SSECTIONINFOREQUEST, typeof(SectionInfoRequest), typeof(SectionInfoResponse));
            R(C.C2SFBINFOREQUEST, typeof(FBInfoRequest), typeof(FBInfoResponse));
            R(C.C2SFBMONSTERINFOREQUEST, typeof(FBMonsterInfoRequest), typeof(FBMonsterInfoResponse));
            R(C.C2SFBFIGHTREQUEST, typeof(FBFightRequest), typeof(FBFightResponse));
            R(C.C2SFBWIPEREQUEST, typeof(FBWipeRequest), typeof(FBWipeResponse));
            R(C.C2SFBRESETREQUEST, typeof(FBResetRequest), typeof(FBResetResponse));
            R(C.C2SFBFIGHTRESULTREQUEST, typeof(FBFightResultRequest), typeof(FBFightResultResponse));
            R(C.C2SMAILLISTREQUEST, typeof(MailListRequest), typeof(MailListResponse));
            R(C.C2SREADMAILREQUEST, typeof(ReadMailRequest), typeof(ReadMailResponse));
            R(C.C2STAKEATTACHMENTREQUEST, typeof(TakeAttachmentRequest), typeof(TakeAttachmentResponse));
            R(C.C2SDELETEMAILREQUEST, typeof(DeleteMailRequest), typeof(DeleteMailResponse));
            R(C.C2SSENDMAILREQUEST, typeof(SendMailRequest), typeof(SendMailResponse));
            R(C.C2SCOLLECTMAILREQUEST, typeof(CollectMailRequest), typeof(CollectMailResponse));
            R(C.C2SCANCELCOLLECTREQUEST, typeof(CancelCollectRequest), typeof(CancelCollectResponse));
            R(C.C2SCHATREQUEST, typeof(ChatRequest), typeof(ChatResponse));
            R(C.C2SRESISTINFOREQUEST, typeof(ResistInfoRequest), typeof(ResistInfoResponse));
            R(C.C2SSTARTRESISTREQUEST, typeof(StartResistRequest), typeof(StartResistResponse));
            R(C.C2SRESISTFIGHTRESULTREQUEST, typeof(ResistFightResultRequest), typeof(ResistFightResultResponse));
            R(C.C2SRESISTSWEEPREQUEST, typeof(ResistSweepRequest), typeof(ResistSweepResponse));
            R(C.C2SFBGETSTARREWARDREQUEST, typeof(FBGetStarRewardRequest), typeof(FBGetStarRewardResponse));
            R(C.C2SRESISTRESETREQUEST, typeof(ResistResetRequest), typeof(ResistResetResponse));
            R(C.C2SRESISTBOXESREQUEST, typeof(RecvResistBoxRequest), typeof(RecvResistBoxResponse));
            R(C.C2SITEMRANDOMREQUEST, typeof(ItemRandomInfoRequest), typeof(ItemRandomInfoResponse));
            R(C.C2SGUIDEINFOREQUEST, typeof(GuideInfoRequest), typeof(GuideInfoResponse));
            R(C.C2SGUIDEFONEREQUEST, typeof(GuideDoneRequest), typeof(GuideDoneResponse));
            R(C.C2SGETINDUSTRYINFOREQUEST, typeof(GetIndustryInfoRequest), typeof(GetIndustryInfoResponse));
            R(C.C2SSTARTBUILDREQUEST, typeof(StartBuildRequest), typeof(StartBuildResponse));
            R(C.C2SCANCELBUILDREQUEST, typeof(CancelBuildRequest), typeof(CancelBuildResponse));
            R(C.C2SBUILDSPDUPREQUEST, typeof(BuildSpdUpRequest), typeof(BuildSpdUpResponse));
            R(C.C2SBUYWORKERREQUEST, typeof(BuyWorkerRequest), typeof(BuyWorkerResponse));
            R(C.C2SALLOTWORKERREQUEST, typeof(AllotWorkerRequest), typeof(AllotWorkerResponse));
            R(C.C2S_REFRESH_TIMER_REQUEST, typeof(RefreshTimerRequest), typeof(TimesUpNotify));
            R(C.C2SQUESTINFOREQUEST, typeof(QuestInfoRequest), typeof(QuestInfoResponse));
            R(C.C2SQUESTSUBMITREQUEST, typeof(QuestSubmitRequest), typeof(QuestSubmitResponse));
            R(C.C2SQUESTPOINTREWARDREQUEST, typeof(QuestPointRewardRequest), typeof(QuestPointRewardResponse));
            R(C.C2SRECVFACTORYRESREQUEST, typeof(RecvFactoryResRequest), typeof(RecvFactoryResResponse));
            R(C.C2SRESETWORKERREQUEST, typeof(ResetWorkerRequest), typeof(ResetWorkerResponse));
            R(C.C2S_MATCH_REQUEST, typeof(MatchRequest), typeof(MatchResponse));
            R(C.C2SINFOFORMALLREQUEST, typeof(MallInfoRequest), typeof(MallInfoResponse));
            R(C.C2SBUYITEMREQUEST, typeof(BuyItemRequest), typeof(BuyItemResponse));
            R(C.C2SUNLOCKUNITREQUEST, typeof(UnlockUnitRequest), typeof(UnlockUnitResponse));
            R(C.C2SMALLSHOPREFRESHREQUEST, typeof(MallShopRefreshRequest), typeof(MallShopRefreshResponse));
            R(C.C2SBUYGRABFLAGCHALLENGETIMESREQUEST, typeof(BuyGrabFlagChallengeTimesRequest), typeof(BuyGrabFlagChallengeTimesResponse));
            R(C.C2SGRABFLAGADVERSARIESREQUEST, typeof(GrabFlagAdversariesRequest), typeof(GrabFlagAdversariesResponse));
            R(C.C2SGRABFLAGBATTLECHALLENGEOVERREQUEST, typeof(GrabFlagBattleChallengeOverRequest), typeof(GrabFlagBattleChallengeOverResponse));
            R(C.C2SGRABFLAGBATTLECHALLENGEREQUEST, typeof(GrabFlagBattleChallengeRequest), typeof(GrabFlagBattleChallengeResponse));
            R(C.C2SGRABFLAGBATTLEHISTORYREQUEST, typeof(GrabFlagBattleHistoryRequest), typeof(GrabFlagBattleHistoryResponse));
            R(C.C2SGETGRABFLAGSCOREREQUEST, typeof(GrabFlagScoreRequest), typeof(GrabFlagScoreResponse));
            R(C.C2SRECEIVEGRABFLAGSCOREREWARDREQUEST, typeof(ReceiveGrabFlagScoreRewardRequest), typeof(ReceiveGrabFlagScoreRewardResponse));
            R(C.C2SGETGRABFLAGRANKREWARDREQUEST, typeof(GrabFlagRankRewardRequest), typeof(GrabFlagRankRewardResponse));
            R(C.C2SGETTEAMINFOREQUEST, typeof(GetTeamInfoRequest), typeof(GetTeamInfoResponse));
            R(C.C2SGETRANKINGLISTREQUEST, typeof(GetRankingListRequest), typeof(GetRankingListResponse));
            R(C.C2SSHOWPLAYERREQUEST, typeof(ShowPlayerRequest), typeof(ShowPlayerResponse));
            R(C.C2SFLAGCDRESETREQUEST, typeof(FlagCDResetRequest), typeof(FlagCDResetResponse));
            R(C.C2S_FRIEND_LIST_REQUEST, typeof(FriendListRequest), typeof(FriendListResponse));
            R(C.C2S_GET_OIL_FROM_FRIEND_REQUEST, typeof(GetOilFromFriendRequest), typeof(GetOilFromFriendResponse));
            R(C.C2S_GIVE_OIL_TO_FRIEND_REQUEST, typeof(GiveOilToFriendRequest), typeof(GiveOilToFriendResponse));
            R(C.C2S_RECOMMEND_FRIEND_LIST_REQUEST, typeof(RecommendFriendListRequest), typeof(RecommendFriendListResponse));
            R(C.C2S_ADD_FRIEND_REQURST, typeof(AddFriendRequest), typeof(AddFriendResponse));
            R(C.C2S_FRIEND_ADD_LIST_REQUEST, typeof(FriendAddListRequest), typeof(FriendAddListResponse));
            R(C.C2S_PROCESS_FRIEND_ADD_REQUEST, typeof(ProcessFriendAddRequest), typeof(ProcessFriendAddResponse));
            R(C.C2S_DEL_FRIEND_REQUEST, typeof(DelFriendRequest), typeof(DelFriendResponse));
            R(C.C2S_PROCESS_ALL_FRIEND_ADD_REQUEST, typeof(ProcessAllFriendAddRequest), typeof(ProcessAllFriendAddResponse));
            R(C.C2SMAINLINEREQUEST, typeof(MainlineRequest), typeof(MainlineResponse));
            R(C.C2SMAINLINESUBMITREQUEST, typeof(MainlineSubmitRequest), typeof(MainlineSubmitResponse));
            R(C.C2S_CREATE_PARTY_REQUEST, typeof(CreatePartyRequest), typeof(CreatePartyResponse));
            R(C.C2S_APPLY_PARTY_REQUEST, typeof(ApplyPartyRequest), typeof(ApplyPartyResponse));
            R(C.C2S_PARTY_LIST_REQUEST, typeof(PartyListRequest), typeof(PartyListResponse));
            R(C.C2S_MEMBER_LIST_REQUEST, typeof(MemberListRequest), typeof(MemberListResponse));
            R(C.C2S_APPLY_LIST_REQUEST, typeof(ApplyListRequest), typeof(ApplyListResponse));
            R(C.C2S_PROCESS_APPLY_REQUEST, typeof(ProcessApplyRequest), typeof(ProcessApplyResponse));
            R(C.C2S_PERSONNEL_REQUEST, typeof(PersonnelRequest), typeof(PersonnelResponse));
            R(C.C2S_PARTY_CONTRI_REQUEST, typeof(PartyContriRequest), typeof(PartyContriResponse));
            R(C.C2S_PAY_PARTY_REQUEST, typeof(PayPartyRequest), typeof(PayPartyResponse));
            R(C.C2S_PARTY_DETAIL_REQUEST, typeof(PartyDetailRequest), typeof(PartyDetailResponse));
            R(C.C2S_LEAVE_PARTY_REQUEST, typeof(LeavePartyRequest), typeof(LeavePartyResponse));
            R(C.C2S_PARTY_BBS_REQUEST, typeof(PartyBBSRequest), typeof(PartyBBSResponse));
            R(C.C2S_TALK_ON_BBS_REQUEST, typeof(TalkOnBBSRequest), typeof(TalkOnBBSResponse));
            R(C.C2S_MODIFY_PARTY_REQUEST, typeof(ModifyPartyRequest), typeof(ModifyPartyResponse));
            R(C.C2S_DESTROY_PARTY_REQUEST, typeof(DestroyPartyRequest), typeof(DestroyPartyResponse));
            R(C.C2S_PARTY_SCIENCE_LIST_REQUEST, typeof(PartyScienceListRequest), typeof(PartyScienceListResponse));
            R(C.C2S_SEND_MASS_MAIL_REQUEST, typeof(MassMailRequest), typeof(MassMailResponse));
            R(C.C2S_CHANGE_CHECK_REQUEST, typeof(ChangeCheckRequest), typeof(ChangerCheckResponse));
            R(C.C2SACTIVITYLISTREQUEST, typeof(ActivityListRequest), typeof(ActivityListResponse));
            R(C.C2SACTIVITYINFOREQUEST, typeof(ActivityInfoRequest), typeof(ActivityInfoResponse));
            R(C.C2SACTIVITYRECEIVEREWARDREQUEST, typeof(ReceiveActivityRewardRequest), typeof(ReceiveActivityRewardResponse));
            R(C.C2SACTIVITYBUYCZREQUEST, typeof(ActivityBuyCZRequest), typeof(ActivityBuyCZResponse));
            R(C.C2SACTIVITYALLINFOREQUEST, typeof(ActivityAllInfoRequest), typeof(ActivityAllInfoResponse));
            R(C.C2SLIMITGIFTREQUEST, typeof(LimitGiftRequest), typeof(LimitGiftResponse));
            R(C.C2S_BUY_GIFT_REQUEST, typeof(BuyGiftRequest), typeof(ReceiveRewardResponse));
            R(C.C2S_BUY_GIFT_INFO_REQUEST, typeof(RechargeInfoRequest), typeof(RechargeInfoResponse));
            R(C.C2S_GET_ONLINE_REWARD_INFO_REQUEST, typeof(GetOnlineRewardInfoRequest), typeof(GetOnlineRewardInfoResponse));
            R(C.C2S_RECV_ONLINE_REWARD_REQUEST, typeof(RecvOnlineRewardRequest), typeof(RecvOnlineRewardResponse));
            R(C.C2SQIRIINFOREQUEST, typeof(QiRiInfoRequest), typeof(QiRiInfoResponse));
            R(C.C2SRECEIVEWALFAREREQUEST, typeof(ReceiveWalfareRequest), typeof(ReceiveWalfareResponse));
            R(C.C2SAIMREWARDREQUEST, typeof(ReceiveAimRewardRequest), typeof(ReceiveAimRewardResponse));
            R(C.C2S_HALL_INFO_REQUEST, typeof(HallInfoRequest), typeof(HallInfoResponse));
            R(C.C2S_CREATE_ROOM_REQUEST, typeof(CreateRoomRequest), typeof(CreateRoomResponse));
            R(C.C2S_ROOM_PASSWORD_REQUEST, typeof(SetRoomPasswordRequest), typeof(SetRoomPasswordResponse));
            R(C.C2S_ENTER_ROOM_REQUEST, typeof(EnterRoomRequest), typeof(EnterRoomResponse));
            R(C.C2S_EXIT_ROOM_REQUEST, typeof(ExitRoomRequest), typeof(ExitRoomResponse));
            R(C.C2S_KICK_OUT_ROOM_REQUEST, typeof(KickOutRoomRequest), typeof(KickOutRoomResponse));
            R(C.C2S_CHANGE_ROOM_OWNER_REQUEST, typeof(ChangeRoomOwnerRequest), typeof(ChangeRoomOwnerResponse));
            R(C.C2S_INVITE_MEMBER_REQUEST, typeof(InviteMemberRequest), typeof(InviteMemberResponse));
            R(C.C2S_REPLY_INVITATION_REQUEST, typeof(ReplyInvitationRequest), typeof(ReplyInvitationResponse));
            R(C.C2S_RECOMMENDATION_LIST_REQUEST, typeof(RecommendationListRequest), typeof(RecommendationListResponse));
            R(C.C2S_MULTI_PLAYER_BATTLE_REQUEST, typeof(MultiPlayerBattleRequest), typeof(MultiPlayerBattleResponse));
            R(C.C2S_QUICK_ENTER_ROOM_REQUEST, typeof(QuickEnterRoomRequest), typeof(QuickEnterRoomResponse));
            R(C.C2S_CHECK_MYROOM_INFO_REQUEST, typeof(CheckMyRoomInfoRequest), typeof(CheckMyRoomInfoResponse));
            R(C.C2SREQUESTCHARGE, typeof(Recharge), typeof(RechargeResponse));
            R(C.C2SGETPATTERNINFOREQUEST, typeof(GetPatternInfoRequest), typeof(GetPatternInfoResponse));
            R(C.C2SGETRESCUEFRIENDSREQUEST, typeof(GetRescueFriendsRequest), typeof(GetRescueFriendsResponse));
            R(C.C2SSTARTRESCUEREQUEST, typeof(StartRescueRequest), typeof(StartRescueResponse));
            R(C.C2SENDRESCUEREQUEST, typeof(EndRescueRequest), typeof(EndRescueResponse));
            R(C.C2SBUYRESCUEREQUEST, typeof(BuyRescueRequest), typeof(BuyRescueResponse));
            R(C.C2SSWEEPRESCUEREQUEST, typeof(SweepRescueRequest), typeof(SweepRescueResponse));
            R(C.C2S_RECLAIM_UNIT_REQUEST, typeof(ReclaimUnitRequest), typeof(ReclaimUnitResponse));
            R(C.C2SVIPINFOREQUEST, typeof(VIPInfoRequest), typeof(VIPInfoResponse));
            R(C.C2SGETVIPGIFTREQUEST, typeof(GetVIPGiftRequest), typeof(GetVIPGiftResponse));
            R(C.C2S_GET_LADDER_INFO_REQUEST, typeof(GetLadderInfoRequest), typeof(GetLadderInfoResponse));
            R(C.C2S_GET_LADDER_HISTORY_REQUEST, typeof(GetLadderHistoryRequest), typeof(GetLadderHistoryResponse));
            R(C.C2S_GET_TRANSPORT_INFO_REQUEST, typeof(GetTransportInfoRequest), typeof(GetTransportInfoResponse));
            R(C.C2S_START_TRANSPORT_REQUEST, typeof(StartTransportRequest), typeof(StartTransportResponse));
            R(C.C2S_END_TRANSPORT_REQUEST, typeof(EndTransportRequest), typeof(EndTransportResponse));
            R(C.C2S_SWEEP_TRANSPORT_REQUEST, typeof(SweepTransportRequest), typeof(SweepTransportResponse));
            R(C.C2S_GET_MULTI_DEFENCE_INFO_REQUEST, typeof(GetMultiDefenceInfoRequest), typeof(GetMultiDefenceInfoResponse));
            R(C.C2S_MULTI_DEFENCE_ACTIVATE_UNIT_REQUEST, typeof(MultiDefenceActivateUnitRequest), typeof(MultiDefenceActivateUnitResponse));
            R(C.C2S_GVG_INFO_REQUEST, typeof(GVGInfoRequest), typeof(GVGInfoResponse));
            R(C.C2S_GVG_ENROLL_REQUEST, typeof(GVGEnrollRequest), typeof(GVGEnrollResponse));
            R(C.C2SREBATEINFOREQUEST, typeof(RebateInfoRequest), typeof(RebateInfoResponse));
            R(C.C2S_GET_LOTTERY_INFO_REQUEST, typeof(GetLotteryInfoRequest), typeof(GetLotteryInfoResponse));
            R(C.C2S_LOTTERY_REQUEST, typeof(LotteryRequest), typeof(LotteryResponse));
            R(C.C2S_GET_WEEK_INFO_REQUEST, typeof(GetWeekInfoRequest), typeof(GetWeekInfoResponse));
            R(C.C2S_WEEK_BATTLE_START_REQUEST, typeof(WeekBattleStartRequest), typeof(WeekBattleStartResponse));
            R(C.C2S_WEEK_BATTLE_END_REQUEST, typeof(WeekBattleEndRequest), typeof(WeekBattleEndResponse));
            R(C.C2S_RECV_WEEK_BOX_REQUEST, typeof(RecvWeekBoxRequest), typeof(RecvWeekBoxResponse));
            R(C.C2S_RECHARGE_ALL_REQUEST, typeof(RechargeAllRequest), typeof(RechargeAllResponse));
            R(C.C2S_RECEIVE_REWARD_REQUEST, typeof(ReceiveRewardRequest), typeof(ReceiveRewardResponse));
            R(C.C2S_CLEAR_PLAYER_REQUEST, typeof(ClearPlayerRequest), typeof(ClearPlayerResponse));
            R(C.C2S_BULLETIN_REQUEST, typeof(BulletinRequest), typeof(BulletinResponse));
            R(C.C2S_GVG_MAP_REQUEST, typeof(GVGMapRequest), typeof(GVGMapResponse));
            R(C.C2S_GVG_FIGHT_REQUEST, typeof(GVGFightRequest), typeof(GVGFightResponse));
            R(C.C2S_GVG_GARRISON_REQUEST, typeof(GVGGarrisonRequest), typeof(GVGGarrisonResponse));
            R(C.C2S_GVG_DONATE_REQUEST, typeof(GVGDonateRequest), typeof(GVGDonateResponse));
            R(C.C2S_GVG_SPEEDUP_REQUEST, typeof(GVGSpeedUpRequest), typeof(GVGSpeedUpResponse));
            R(C.C2S_GVG_SET_TEAM_REQUEST, typeof(GVGSetTeamRequest), typeof(GVGSetTeamResponse));
            R(C.C2S_GVG_LOGIN_REQUEST, typeof(GVGLoginRequest), typeof(GVGLoginResponse));
            R(C.C2S_QUERY_ARMIES_BY_POINT_REQUEST, typeof(QueryArmiesByPointRequest), typeof(QueryArmiesByPointResponse));
            R(C.C2S_GUILD_DETAIL_REQUEST, typeof(GuildDetailRequest), typeof(GuildDetailResponse));
            R(C.C2S_ARMY_DETAIL_REQUEST, typeof(ArmyDetailRequest), typeof(ArmyDetailResponse));
            R(C.C2S_PLAYER_DETAIL_REQUEST, typeof(PlayerDetailRequest), typeof(PlayerDetailResponse));
            R(C.C2S_SEND_GUILD_MESSAGE_REQUEST, typeof(SendGuildMessageRequest), typeof(SendGuildMessageResponse));
            R(C.C2S_GUILD_MESSAGE_REQUEST, typeof(GuildMessageRequest), typeof(GuildMessageResponse));
            R(C.C2S_RES_POINT_REQUEST, typeof(ResPointRequest), typeof(ResPointResponse));
            R(C.C2S_GET_MY_GUILD_DETAIL_INFO_REQUEST, typeof(GetGuildDetailInfoRequest), typeof(GetGuildDetailInfoResponse));
            R(C.C2S_GVG_BATTLE_HISTORIES_REQUEST, typeof(GVGBattleHistoriesRequest), typeof(GVGBattleHistoriesResponse));
            R(C.C2S_GVG_BATTLE_HISTORY_FULL_INFO_REQUEST, typeof(GVGBattleHistoyFullInfoRequest), typeof(GVGBattleHistoyFullInfoResponse));
            R(C.C2S_GVG_GUILD_MEMBERS_REQUEST, typeof(GVGGuildMembersRequest), typeof(GVGGuildMembersResponse));
            R(C.C2S_GVG_REST_REQUEST, typeof(GVGRestRequest), typeof(GVGRestResponse));
            R(C.C2S_GUILD_BUILDING_INFO_REQUEST, typeof(GuildBuildingInfoRequest), typeof(GuildBuildingInfoResponse));
            R(C.C2S_ARMY_BACK_REQUEST, typeof(ArmyBackRequest), typeof(ArmyBackResponse));
            R(C.C2S_GUILD_RANK_REQUEST, typeof(GuildRankRequest), typeof(GuildRankResponse));
            R(C.C2S_GUILD_CITY_FIX_REQUEST, typeof(GuildCityFixRequest), typeof(GuildCityFixResponse));
            R(C.C2S_GVG_REST_FINISH_REQUEST, typeof(GVGRestFinishRequest), typeof(GVGRestFinishResponse));
        }
    }
}
