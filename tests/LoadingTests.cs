/*
 * Drives the loading screen end to end through the GameTest host. Each test may build user records
 * with Returning, edit them, and hand them to Users or StartReturning, or it starts the game as a
 * player id with StartGame. Taps on LoadingManager and PopupControl are simulated through Tap. The
 * results are then checked against the visible panels and texts, PopupMessage, the current Scene,
 * PlayerPrefs, SceneTransport and the stored user records.
 */
using System;
using System.Linq;
using Firebase.Messaging;
using UnityEngine;
using Xunit;

public class LoadingTests : GameTest
{
    [Fact]
    public void FirstStartShowsTheAgreementAndDisagreeingQuits()
    {
        // A first start with no stored agreement opens the sign-up agreement over a dark overlay,
        // with the loading bar still at zero fill.
        StartGame("P1");
        Assert.True(Loading.go_SignUp.activeSelf && Loading.go_Dark.activeSelf);
        Assert.StartsWith("다른 유저와의 경쟁이", Loading.tx_SignUp.text);
        Assert.Equal("OpenBeta v0.0.70", Loading.tx_OpenBeta.text);
        Assert.Equal(("인간계로 넘어가기...", 0f), (Loading.tx_Loading.text, Loading.im_Loading.fillAmount));
        Assert.Equal(new[] { "Sounds/BGM/Loading" }, AudioSource.played);

        // Disagreeing first shows a popup, and the quit is requested only once that popup is
        // confirmed.
        Tap<LoadingManager>(l => l.OnClickDisagree());
        Assert.Equal("게임을 종료합니다", PopupMessage);
        Tap<PopupControl>(p => p.OnClickButton());
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void AgreeingSignsANewPlayerInAndAsksForAName()
    {
        StartGame("P1");
        Tap<LoadingManager>(l => l.OnClickAgree());
        // Agreeing stores the agreement flag locally and subscribes to the Area0 messaging topic,
        // and the name panel replaces the agreement panel.
        Assert.Equal(1, PlayerPrefs.GetInt("it_UserAgree"));
        Assert.Contains("/topics/Area0", FirebaseMessaging.topics);
        Assert.True(Loading.go_DevilkingNameSet.activeSelf && !Loading.go_SignUp.activeSelf);
        // The token kept in PlayerPrefs must equal the one on P1's stored record.
        Assert.Equal((string)User("P1")["st_UserToken"], PlayerPrefs.GetString("st_UserToken"));
    }

    [Fact]
    public void TheNameIsCheckedThenSetAndTheGameLoads()
    {
        // P2 already owns the name tried below, so the uniqueness check has something to collide
        // with.
        Users(Returning("P2", "마왕", 3));
        StartGame("P1");
        Tap<LoadingManager>(l => l.OnClickAgree());
        // Names are tried in this order: an empty one, then a seven-character one that breaks the
        // six-or-fewer limit, then a taken one, then a free one.
        Tap<LoadingManager>(l => l.OnClickDuplicateCheck());
        Assert.Equal("이름을 입력해주세요", PopupMessage);
        Loading.tx_DevilkingName.text = "일곱글자이름임";
        Tap<LoadingManager>(l => l.OnClickDuplicateCheck());
        Assert.Equal("6글자 이하의 이름을\r\n입력해주세요", PopupMessage);
        Loading.tx_DevilkingName.text = "마왕";
        Tap<LoadingManager>(l => l.OnClickDuplicateCheck());
        Assert.Equal(("중복된 이름입니다", false), (Loading.tx_DuplicateName.text, Loading.bt_NameSet.interactable));
        Loading.tx_DevilkingName.text = "대마왕";
        Tap<LoadingManager>(l => l.OnClickDuplicateCheck());
        Assert.Equal(("사용 가능한 이름입니다", true), (Loading.tx_DuplicateName.text, Loading.bt_NameSet.interactable));
        // Any edit to the name resets the label to its unchecked text and disables the set button
        // again.
        Tap<LoadingManager>(l => l.OnValueChangedDevilkingName());
        Assert.Equal(("중복 확인", false), (Loading.tx_DuplicateName.text, Loading.bt_NameSet.interactable));

        // Setting the name goes to the Intro scene, saves the name on P1's record and passes a
        // time-event flag to the next scene through SceneTransport.
        Tap<LoadingManager>(l => l.OnClickDevilkingNameSet());
        Assert.Equal("Intro", Scene);
        Assert.Equal("대마왕", (string)User("P1")["st_UserDevilkingName"]);
        Assert.Equal(1, SceneTransport.getInt("it_TimeEventEnable"));
    }

    [Fact]
    public void AReturningPlayerGoesToMainWithItsData()
    {
        var user = Returning("P1", "마왕", 7);
        user["it_UserAttendanceIdx"] = 3;
        user["it_AttendanceMonth"] = 12;
        user["st_AttendanceSort"] = "0,1";
        user["st_AttendanceCount"] = "5,1";
        // A returning player goes straight to Main, with the rank placed in SaveData and the
        // attendance values carried unchanged through SceneTransport.
        StartReturning(user);
        Assert.Equal("Main", Scene);
        Assert.Equal(7, SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank);
        Assert.Equal((3, 12, "0,1", "5,1"), (SceneTransport.getInt("it_UserAttendanceIdx"), SceneTransport.getInt("it_AttendanceMonth"),
            SceneTransport.getString("st_AttendanceSort"), SceneTransport.getString("st_AttendanceCount")));
    }

    [Fact]
    public void ChangedTermsAreShownAndPlayAgrees()
    {
        var user = Returning("P1", "마왕", 7);
        // Clearing the term-agreement flag makes loading stop on the changed-terms panel instead
        // of going to Main.
        user["it_TermAgree"] = 0;
        StartReturning(user);
        Assert.True(Loading.go_TermChange.activeSelf);
        // The two link buttons open their documents in the order tapped, terms first and then
        // privacy.
        Tap<LoadingManager>(l => l.OnClickTerms());
        Tap<LoadingManager>(l => l.OnClickInfo());
        Assert.Equal(new[] { "https://docs.example/terms", "https://docs.example/privacy" }, Application.openedURLs);
        // Play records the agreement on the user record and continues to Main.
        Tap<LoadingManager>(l => l.OnClickPlay());
        Assert.Equal("Main", Scene);
        Assert.Equal(1, (int)User("P1")["it_TermAgree"]);
    }

    [Fact]
    public void ASignInThatFailsOffersARestartOrQuits()
    {
        // Agreement is already stored, so the null player id makes sign-in itself fail and a
        // restart popup appears.
        PlayerPrefs.SetInt("it_UserAgree", 1);
        StartGame(null);
        Assert.Equal("구글 플레이 로그인이\r\n도중에 중단되었습니다\r\n게임을 다시 시작할까요?", PopupMessage);
        var first = Loading;
        // Confirming restarts loading; the earlier LoadingManager reference now compares equal to
        // null while a new instance is present.
        Tap<PopupControl>(p => p.OnClickButton());
        Assert.True(first == null && Loading != null);
        // Closing the same popup instead of confirming it requests a quit.
        Tap<PopupControl>(p => p.OnClickClose());
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SigningOutIsCheckedConfirmedAndKept()
    {
        var user = Returning("P1", "마왕", 7);
        user["it_TermAgree"] = 0;
        StartReturning(user);
        // Opening sign-out hides the terms panel, and closing sign-out brings it back.
        Tap<LoadingManager>(l => l.OnClickSignOut());
        Assert.True(Loading.go_SignOut.activeSelf && !Loading.go_TermChange.activeSelf);
        Tap<LoadingManager>(l => l.OnClickSignOutClose());
        Assert.True(!Loading.go_SignOut.activeSelf && Loading.go_TermChange.activeSelf);

        // Confirmation checks the name field first, then the reason, and then whether the name
        // matches the player's own. Only a matching name reaches the final question.
        Tap<LoadingManager>(l => l.OnClickSignOutConfirm());
        Assert.Equal("마왕 이름을 입력해주세요!", PopupMessage);
        Loading.tx_UserDevilkingName.text = "용사";
        Tap<LoadingManager>(l => l.OnClickSignOutConfirm());
        Assert.Equal("탈퇴 사유를 입력해주세요!", PopupMessage);
        Loading.tx_SignOutReason.text = "시간이 없어서";
        Tap<LoadingManager>(l => l.OnClickSignOutConfirm());
        // The popup raised by this confirm must be acknowledged before the mismatch message shows.
        Tap<PopupControl>(p => p.OnClickButton());
        Assert.Equal("마왕 이름이 잘못되었습니다", PopupMessage);

        Loading.tx_UserDevilkingName.text = "마왕";
        Tap<LoadingManager>(l => l.OnClickSignOutConfirm());
        Assert.Equal("정말로 게임을 탈퇴하시겠습니까?", PopupMessage);
        Tap<PopupControl>(p => p.OnClickButton());
        Assert.Equal("게임을 즐겨주셔서 감사합니다!\r\n다음에 또 봬요!", PopupMessage);
        Tap<PopupControl>(p => p.OnClickButton());
        Assert.True(Application.quitRequested);
        // The reason is kept on the user record, and that record now blocks later starts.
        Assert.Equal("시간이 없어서", (string)User("P1")["st_SignOutReason"]);

        // Starting again as P1 shows the pending-sign-out notice and quits instead of loading.
        StartGame("P1");
        Assert.Equal("탈퇴 요청한 계정입니다\r\n탈퇴 전까지 서비스를 즐기실 수 없습니다", PopupMessage);
        Tap<PopupControl>(p => p.OnClickButton());
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SigningUpAKnownPlayerRestarts()
    {
        StartGame("P1");
        Tap<LoadingManager>(l => l.OnClickAgree());
        // P1 is already known, so signing up is refused and confirming the popup restarts loading
        // with a new LoadingManager.
        Tap<LoadingManager>(l => l.OnClickSignUp());
        Assert.Equal("이미 가입한 계정입니다\r\n게임을 다시 시작합니다", PopupMessage);
        var first = Loading;
        Tap<PopupControl>(p => p.OnClickButton());
        Assert.True(first == null && Loading != null);
    }

    [Fact]
    public void LoadingAsksForAMissingNameAndRenewsAnOldToken()
    {
        // P1 has an empty name and rank 0, while P2's token time is set two days in the past.
        var user = Returning("P1", "", 0);
        var old = Returning("P2", "마왕", 7);
        old["dt_TokenTime"] = DateTime.UtcNow.AddDays(-2);
        Users(user, old);
        StartGame("P1");
        // Posting Loading_v2 with P1's token reopens the name panel because P1's stored name is
        // empty.
        PlayerPrefs.SetString("st_UserToken", "TP1");
        WWWHelper.Instance.post("Loading_v2", null, true, new WWWForm());
        Assert.True(Loading.go_DevilkingNameSet.activeSelf && Loading.go_Dark.activeSelf);

        // Posting with P2's old token reaches Main and replaces the local token with the new one
        // saved on P2's record, so it no longer equals the token that was sent.
        PlayerPrefs.SetString("st_UserToken", "TP2");
        WWWHelper.Instance.post("Loading_v2", null, true, new WWWForm());
        Assert.Equal("Main", Scene);
        Assert.Equal((string)User("P2")["st_UserToken"], PlayerPrefs.GetString("st_UserToken"));
        Assert.NotEqual("TP2", PlayerPrefs.GetString("st_UserToken"));
    }
}
