// Jobs G (social: chat, friends, mail) and H (guild) from the main city, as the player types them.
using System.IO;
using CSProtoData;
using StandInHost;
using UnityEngine;
using Xunit;

public class JobsGHTests : MainCityJobs
{
    /// <summary>
    /// Kept for G4, whose OtherPlayer talks to the server through its Url.
    /// </summary>
    readonly StandInServer server;

    public JobsGHTests(StandInServer server) : base(server) { this.server = server; }

    /// <summary>
    /// Guild is the info panel inside the group screen; both are prefixes for the paths below.
    /// </summary>
    const string Group = "UICamera/GroupAnchor(Clone)", Guild = Group + "/groupInfoObj", Chat = "UICamera/ChatAnchor(Clone)";

    // Guild names and short names are unique on the server the tests share.
    string ShortName => name.Substring(1, 3);

    static string Text(string id) => GameLangrage.GetCharactor(id);

    // The guild screen opened from the city, then a guild made on its create panel.
    void CreateGuild(string shortName = null)
    {
        // Without an argument the test's ShortName is used. H2 passes TG first, expects the 1034
        // text, and then retries with ShortName.
        shortName = shortName ?? ShortName;
        Type("UICamera ShowJunTuanAchor");
        Assert.True(Until(() => Active(Group + "/CreateObj")), Failure.Screen());
        // The name and short name inputs are filled, in that order, before GroupCreateRequest is
        // sent.
        Type(Group + "/CreateObj/groupName=" + name, Group + "/CreateObj/groupContractionNameInput=" + shortName, Group + "/CreateObj GroupCreateRequest");
    }

    // Each guild tab is behind the city's one-open-a-second throttle.
    static void Pause() => Until(() => false, 1.1);

    [Fact]
    public void G1_ChatOnTheWorldChannel()
    {
        Type("UICamera OpenChatAchor");
        Assert.True(Until(() => Active(Chat + "/inputLabel")), Failure.Screen());
        // An empty send is expected to bring the 372 text. The typed line then appears under the
        // world grid child named by the player's own Pid.
        Type(Chat + " SendMessage");
        Assert.True(Until(() => Shows(Text("372"))), Failure.Screen());
        Type(Chat + "/inputLabel=hello all", Chat + " SendMessage");
        Assert.True(Until(() => Label(Chat + "/worldgrid/" + Game.GetInstance().Pid + "/itemContent") == "hello all"), Failure.Screen());
    }

    [Fact]
    public void H1_OpenTheGuildScreenWithoutAGuild()
    {
        Type("UICamera ShowJunTuanAchor");
        // Without a guild the screen opens on the create panel, priced 500, and partyDetailInfo
        // carries no id.
        Assert.True(Until(() => Label(Group + "/CreateObj/groupCost") == "500"), Failure.Screen());
        Assert.Null(ArmyGroupData.GetInstance().partyDetailInfo.id);
    }

    [Fact]
    public void H2_CreateAGuild()
    {
        CreateGuild("TG");
        Assert.True(Until(() => Shows(Text("1034"))), Failure.Screen());
        Type(Group + "/CreateObj/groupContractionNameInput=" + ShortName, Group + "/CreateObj GroupCreateRequest");
        Assert.True(Until(() => Label(Guild + "/inforGOBj/nameLabel") == "[" + ShortName + "] " + name), Failure.Screen());
        // The guild takes every diamond the new player has, so exactly 0 must remain.
        Assert.True(Until(() => GameData.GetInstance().Diamond == 0), Failure.Screen());
    }

    [Fact]
    public void H6_DonateToTheGuild()
    {
        CreateGuild();
        Assert.True(Until(() => Active(Guild + "/inforGOBj")), Failure.Screen());
        Pause();
        // Gold is read after the pause. The gold donation is expected to cost exactly 10000 and
        // show the count as 1/3.
        long gold = GameData.GetInstance().Gold;
        Type(Guild + " ShowGroupContrib");
        Assert.True(Until(() => Active(Guild + "/groupContriObj/tongBtn")), Failure.Screen());
        Type(Guild + "/groupContriObj SendTongContri");
        Assert.True(Until(() => Shows(Text("620"))), Failure.Screen());
        Assert.True(Until(() => Label(Guild + "/groupContriObj/timesLabel").EndsWith("1/3")), Failure.Screen());
        Assert.Equal(gold - 10000, GameData.GetInstance().Gold);
        Type(Guild + "/groupContriObj SendJinContri");   // paid in diamonds, all spent on the guild
        // This prompt is matched as a literal string rather than through a text id.
        Assert.True(Until(() => Shows("钻石不足，是否前往充值？")), Failure.Screen());
    }

    [Fact]
    public void H7_ViewGuildScience()
    {
        CreateGuild();
        Assert.True(Until(() => Active(Guild + "/inforGOBj")), Failure.Screen());
        Pause();
        Type(Guild + " ShowGroupSciece");
        // The science tab is expected to show 1 as its name label and 8 on the child named 8.
        Assert.True(Until(() => Label(Guild + "/groupSciencObj/scienceNamel") == "1"), Failure.Screen());
        Assert.Equal("8", Label(Guild + "/groupSciencObj/8/name"));
    }

    [Fact]
    public void H8_PostOnTheBoardAndEditTheNotice()
    {
        CreateGuild();
        Assert.True(Until(() => Active(Guild + "/inforGOBj")), Failure.Screen());
        // The notice is typed into inputLabel, and SendInfor must make textZongzhi read the same
        // text.
        Type(Guild + "/inforGOBj/inputLabel=We hold the line", Guild + "/inforGOBj SendInfor");
        Assert.True(Until(() => Label(Guild + "/inforGOBj/textZongzhi") == "We hold the line"), Failure.Screen());
        Pause();
        Type(Guild + " ShowMessage");
        Assert.True(Until(() => Active(Guild + "/messageObj")), Failure.Screen());
        // The first board post appears; a second one sent right after is expected to bring the 629
        // text instead.
        Type(Guild + "/messageObj/inputMessage=first", Guild + "/messageObj SendMessage");
        Assert.True(Until(() => Shows("first")), Failure.Screen());
        Type(Guild + "/messageObj/inputMessage=second", Guild + "/messageObj SendMessage");
        Assert.True(Until(() => Shows(Text("629"))), Failure.Screen());
    }

    // The member tab (H4 toggles approval there, H5 dissolves the guild from it).
    void OpenMembers(bool create = true)
    {
        // With create false, the screen is opened for a guild the current account already belongs
        // to, as the leader does after logging back in.
        if (create) CreateGuild();
        else Type("UICamera ShowJunTuanAchor");
        Assert.True(Until(() => Active(Guild + "/inforGOBj")), Failure.Screen());
        Pause();
        Type(Guild + " SendGroupMen");
        // The member list counts as loaded once the player's own row has a non-empty careerLabel.
        Assert.True(Until(() => Label(Guild + "/memberListObj/grid/" + Game.GetInstance().Pid + "/careerLabel") != ""), Failure.Screen());
    }

    [Fact]
    public void H4_RequireApprovalToJoin()
    {
        OpenMembers();
        // The needconfire toggle is clicked and then sent with ChangeNowConfie; the guild's
        // needConfire flag must become true.
        Type(Guild + "/memberListObj/needconfire OnClick", Guild + "/memberListObj ChangeNowConfie");
        Assert.True(Until(() => ArmyGroupData.GetInstance().partyDetailInfo.infoGroup.needConfire), Failure.Screen());
        // Another player applies; the leader finds the application beside the member list and approves it.
        EnterAsAnotherPlayer();
        // Read straight after the new login, so it holds the applicant's Pid, which later names
        // their row in the apply list.
        string applicant = Game.GetInstance().Pid;
        Type("UICamera ShowJunTuanAchor");
        Assert.True(Until(() => Active(Group + "/CreateObj")), Failure.Screen());
        Type(Group + "/CreateObj ShowGroupList");
        Assert.True(Until(() => Active(Group + "/CreateObj/groupListObj")), Failure.Screen());
        // Searching by the guild's name sends the application, and the 485 text is expected
        // afterwards.
        Type(Group + "/CreateObj/groupListObj/inputGroupName=" + name, Group + "/CreateObj/groupListObj SendResetDirect");
        Assert.True(Until(() => Shows(Text("485"))), Failure.Screen());
        // Logging in with name returns to the first account, the leader, which then opens its
        // existing guild.
        EnterAsAnotherPlayer(name);
        OpenMembers(false);
        Type(Guild + "/memberListObj ShowApplyList");
        // The apply list must show the applicant's name and replace the member list before Aggree
        // is sent.
        Assert.True(Until(() => Label(Guild + "/applyObj/grid/" + applicant + "/name") != "" && !Active(Guild + "/memberListObj")), Failure.Screen());
        Type(Guild + "/applyObj/grid/" + applicant + " Aggree");
        Assert.True(Until(() => ArmyGroupData.GetInstance().GetGroupMemInfo().Exists(m => m.id == applicant)), Failure.Screen());
    }

    [Fact]
    public void H5_DissolveTheGuild()
    {
        OpenMembers();
        // Dissolving goes through the confirm box. Afterwards the screen is back on the create
        // panel, priced 500, with no guild id.
        Type(Guild + "/memberListObj DissGroupMessage", "UICamera/MessageBox2(Clone)/Enter OnClick");
        Assert.True(Until(() => Label(Group + "/CreateObj/groupCost") == "500"), Failure.Screen());
        Assert.Null(ArmyGroupData.GetInstance().partyDetailInfo.id);
    }

    [Fact]
    public void G7_MailTheWholeGuild()
    {
        OpenMembers();
        Type(Guild + "/memberListObj GoSendMail");
        const string Mail = "UICamera/MailNAnchor(Clone)";
        Assert.True(Until(() => Active(Mail + "/writeContainer")), Failure.Screen());
        Type(Mail + "/contentInput=Muster at dawn", Mail + " SendMail");
        // Content alone is expected to bring the 925 text. With a title as well the mail is sent,
        // and the 986 text and list container follow.
        Assert.True(Until(() => Shows(Text("925"))), Failure.Screen());
        Type(Mail + "/titleInput=Orders", Mail + " SendMail");
        Assert.True(Until(() => Shows(Text("986"))), Failure.Screen());
        Assert.True(Until(() => Active(Mail + "/listContainer")), Failure.Screen());
    }

    // A second player on the same server: the client restarts and registers another account, as a second person would
    // (or, given an account, logs in to it).
    internal static string EnterAsAnotherPlayer(string account = null)
    {
        // The old socket and player state are cleared before the client restarts from the Loading
        // scene.
        GameServerNetProcess.GetInstance().ClearSocket();
        StandInPlayer.Reset();
        // Path.Combine nests on the current root, so a second call lands in second/second beneath
        // it.
        StandInPlayer.DataRoot = Path.Combine(StandInPlayer.DataRoot, "second");   // its own device, removed with the first
        Scenes.Register();
        StandInPlayer.Start("Loading");
        Assert.True(Until(() => Active("UICamera/LandAnchor")), Failure.Screen());
        // q plus the first nine hex digits of a new GUID gives a ten-character account name that
        // differs on each call.
        string other = "q" + System.Guid.NewGuid().ToString("N").Substring(0, 9);
        // With an account, the land form logs into it; without one, the sign-up form registers
        // other. Both use the same password.
        if (account != null) Type("UICamera ChangeAccount", "UICamera/landUserName=" + account, "UICamera/landPwd=secret1", "UICamera Land");
        else Type("UICamera SignGame", "UICamera/signUserName=" + other, "UICamera/signPwd=secret1", "UICamera/verSignPwd=secret1", "UICamera Siging");
        Assert.True(Until(() => Active("UICamera/ServerEnterAnchor")), Failure.Screen());
        GameData.GetInstance().Camp = -1;
        Type("UICamera ConnectGameServer");
        // Both the MainScene2 level and GameData's Init flag must hold, with 30 given to Until as
        // its limit.
        Assert.True(Until(() => Application.loadedLevelName == "MainScene2" && GameData.GetInstance().Init, 30), Failure.Screen());
        // Only a newly registered account goes through FollowTheTutorial before the test
        // continues.
        if (account == null) FollowTheTutorial();
        Until(() => false, 1);
        // Returns the account now logged in, so a caller can come back to it later.
        return account ?? other;
    }

    [Fact]
    public void G2_AskAnotherPlayerToBeFriends()
    {
        string first = Game.GetInstance().Pid;
        EnterAsAnotherPlayer();
        Assert.NotEqual(first, Game.GetInstance().Pid);
        const string Friends = "UICamera/FriendsAnchor(Clone)";
        Type("UICamera/friendsBtn OnClick");
        Assert.True(Until(() => Active(Friends + "/inputLabel")), Failure.Screen());
        // Asking one's own Pid is expected to bring the 602 text; asking the first player brings
        // the 485 text.
        Type(Friends + "/inputLabel=" + Game.GetInstance().Pid, Friends + " SendAddFriend");
        Assert.True(Until(() => Shows(Text("602"))), Failure.Screen());
        Type(Friends + "/inputLabel=" + first, Friends + " SendAddFriend");
        Assert.True(Until(() => Shows(Text("485"))), Failure.Screen());
    }

    [Fact]
    public void G3_AcceptAFriendRequest()
    {
        // G2 leaves the second player asking the first. The second player's Pid is read, then the
        // first account logs back in and accepts all requests.
        G2_AskAnotherPlayerToBeFriends();
        string second = Game.GetInstance().Pid;
        EnterAsAnotherPlayer(name);
        const string Friends = "UICamera/FriendsAnchor(Clone)";
        Type("UICamera/friendsBtn OnClick");
        Assert.True(Until(() => Active(Friends + "/inputLabel")), Failure.Screen());
        Type(Friends + " ShowAODFirends", Friends + "/aOrDObj AgreeAll");
        Assert.True(Until(() => FriendsData.GetInstance().GetFriendsList().Exists(f => f.id == second)), Failure.Screen());
    }

    [Fact]
    public void G5_GiveAFriendStamina()
    {
        G3_AcceptAFriendRequest();
        // The first entry of the friends list is the friend given stamina below.
        string friend = FriendsData.GetInstance().GetFriendsList()[0].id;
        const string Friends = "UICamera/FriendsAnchor(Clone)";
        Type(Friends + " GetOilAll");   // nothing given to this player yet
        Assert.True(Until(() => Shows(Text("528"))), Failure.Screen());
        Type(Friends + " ShowFriends");
        Assert.True(Until(() => Active(Friends + "/friendsGrid/" + friend)), Failure.Screen());
        // Stamina is sent from that friend's row in the friends grid, and the 527 text is
        // expected.
        Type(Friends + "/friendsGrid/" + friend + " SendOil");
        Assert.True(Until(() => Shows(Text("527"))), Failure.Screen());
    }

    [Fact]
    public void G4_RemoveAFriendFromTheirChatLine()
    {
        // Another player asks to be friends, is accepted, then says something on the world channel.
        using var other = new OtherPlayer(server.Url);
        // OtherPlayer talks to the server directly at server.Url, and using disposes it when the
        // test ends. Its request names this player's Pid.
        other.Ask<AddFriendResponse>(MessageCmdConstant.C2S_ADD_FRIEND_REQURST, new AddFriendRequest { id = Game.GetInstance().Pid });
        const string Friends = "UICamera/FriendsAnchor(Clone)", Info = "UICamera/PlayerInfoAnchor(Clone)";
        Type("UICamera/friendsBtn OnClick");
        Assert.True(Until(() => Active(Friends + "/inputLabel")), Failure.Screen());
        Type(Friends + " ShowAODFirends", Friends + "/aOrDObj AgreeAll");
        // Accepting all pending requests must make the other player a friend in FriendsData.
        Assert.True(Until(() => FriendsData.GetInstance().CheckMyFriend(other.Pid)), Failure.Screen());
        Until(() => false, 1.1);
        Type("UICamera OpenChatAchor");
        Assert.True(Until(() => Active(Chat + "/inputLabel")), Failure.Screen());
        // The chat is opened before the other player speaks; their line then appears under their
        // Pid in the world grid.
        other.Ask<ChatResponse>(MessageCmdConstant.C2SCHATREQUEST, new ChatRequest { text = "hello friend" });
        Assert.True(Until(() => Active(Chat + "/worldgrid/" + other.Pid)), Failure.Screen());
        Type(Chat + "/worldgrid/" + other.Pid + " ShowPersonal");   // the line's player: their card, with the remove button
        Assert.True(Until(() => Active(Info + "/removeFriendBtn")), Failure.Screen());
        Type(Info + " RemoveFrienConfird", "UICamera/MessageBox2(Clone)/Enter OnClick");
        Assert.True(Until(() => !FriendsData.GetInstance().CheckMyFriend(other.Pid) && !Active(Info)), Failure.Screen());
        Type(Chat + "/worldgrid/" + other.Pid + " ShowPersonal");   // the server no longer counts them a friend
        Assert.True(Until(() => Active(Info + "/addFriendBtn")), Failure.Screen());
    }

    [Fact]
    public void H3_JoinAGuildByName() => JoinAGuildByName();

    string JoinAGuildByName()
    {
        CreateGuild();
        Assert.True(Until(() => Active(Guild + "/inforGOBj")), Failure.Screen());
        // member is the joining account's name, returned so G7 can log back into it.
        string member = EnterAsAnotherPlayer();
        Type("UICamera ShowJunTuanAchor");
        Assert.True(Until(() => Active(Group + "/CreateObj")), Failure.Screen());
        Type(Group + "/CreateObj ShowGroupList");
        Assert.True(Until(() => Active(Group + "/CreateObj/groupListObj")), Failure.Screen());
        Type(Group + "/CreateObj/groupListObj SendResetDirect");
        // An empty search is expected to give the 565 text; a search by the guild name then joins
        // the guild.
        Assert.True(Until(() => Shows(Text("565"))), Failure.Screen());
        Type(Group + "/CreateObj/groupListObj/inputGroupName=" + name, Group + "/CreateObj/groupListObj SendResetDirect");
        // A guild without approval takes the player at once; the guild screen shows it when opened again.
        Pause();
        Type("UICamera ShowJunTuanAchor");
        // The guild's count label reaching 2/30 shows that the member has joined.
        Assert.True(Until(() => Label(Guild + "/inforGOBj/count") == "2/30"), Failure.Screen());
        return member;
    }

    [Fact]
    public void G7_ReadAndDeleteAMail()
    {
        // The guild leader mails the guild; the member who joined reads the mail and deletes it.
        string member = JoinAGuildByName();
        // Logging in with name returns to the leader, whose nickname becomes the sender shown on
        // the mail.
        EnterAsAnotherPlayer(name);
        OpenMembers(false);
        string leader = GameData.GetInstance().NickName;
        const string Mail = "UICamera/MailNAnchor(Clone)";
        Type(Guild + "/memberListObj GoSendMail");
        Assert.True(Until(() => Active(Mail + "/writeContainer")), Failure.Screen());
        Type(Mail + "/titleInput=Orders", Mail + "/contentInput=Muster at dawn", Mail + " SendMail");
        Assert.True(Until(() => Shows(Text("986"))), Failure.Screen());
        EnterAsAnotherPlayer(member);
        Type("UICamera OpenMailAchor");
        MailInfo mail = null;
        // mail is assigned inside the polled condition, so once Until returns it holds the found
        // mail for the lines below.
        Assert.True(Until(() => (mail = MailData.GetInstance().GetItems().Find(m => m.title == "Orders")) != null && Active(Mail + "/grid/" + mail.id)), Failure.Screen());
        Type(Mail + "/grid/" + mail.id + " OnClick");
        Assert.True(Until(() => Active(Mail + "/readContent") && Label(Mail + "/readContent/title") != ""), Failure.Screen());
        // The title is built from a colour tag, the guild name in brackets and the leader's
        // nickname.
        Assert.Equal("[ffcc00][" + name + "] " + leader, Label(Mail + "/readContent/title"));   // the guild and its officer
        Assert.Equal("Orders", Label(Mail + "/readContent/content"));
        // content2 holds the body indented by two spaces and ending with a newline.
        Assert.Equal("  Muster at dawn\n", Label(Mail + "/readContent/content2"));
        Type(Mail + "/readContent DeleterMaill");
        Assert.True(Until(() => MailData.GetInstance().GetItem(mail.id) == null && !Active(Mail + "/grid/" + mail.id)), Failure.Screen());
        // The welcome mail's attachment taken, the mail stays and can still be deleted.
        MailInfo welcome = MailData.GetInstance().GetItems().Find(m => m.title == "Welcome");
        Type(Mail + "/grid/" + welcome.id + " OnClick", Mail + "/readContent GetItems");
        // GetItems clears rewardInfo while the mail stays in MailData; DeleteMail then removes it.
        Assert.True(Until(() => MailData.GetInstance().GetItem(welcome.id).rewardInfo == null), Failure.Screen());
        Type(Mail + "/readContent DeleteMail");
        Assert.True(Until(() => MailData.GetInstance().GetItem(welcome.id) == null), Failure.Screen());
    }
}
