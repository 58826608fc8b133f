/*
 * Sends Firebase messages to a player who is already in Main and checks how each kind is handled.
 * The constructor starts P1 with two cooperation partners. Push delivers a message and then calls
 * Host.StartNew, while Data and Notification build the payloads. Data messages, with it_PushSort
 * -1, change saved notification or cooperation state according to st_Sort. Notification messages
 * fill Main's event list and set where the PushControl button leads.
 */
using System.Collections.Generic;
using Firebase.Messaging;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class PushTests : GameTest
{
    public PushTests()
    {
        var user = Returning("P1", "마왕", 7);
        // Two partners are stored so that a disconnect can be seen to remove exactly one of them.
        user["al_CooperationList"] = JArray.FromObject(new[] { new { st_UserDevilkingName = "용사" }, new { st_UserDevilkingName = "마녀" } });
        StartReturning(user);
    }

    static void Push(Dictionary<string, string> data)
    {
        FirebaseMessaging.Deliver("알림", "새 소식", data);
        // Every push in these tests goes through this pair of calls, so results are inspected only
        // after Host.StartNew has run.
        Host.StartNew();
    }

    /// <summary>
    /// The extra key carries the list or name that the sort acts on; by default it is st_Extra with
    /// an empty value.
    /// </summary>
    static Dictionary<string, string> Data(string sort, string key = "st_Extra", string value = "") =>
        new Dictionary<string, string> { ["it_PushSort"] = "-1", ["st_Sort"] = sort, [key] = value };

    [Fact]
    public void DataPushesSaveTheirListsAndLeadToFriend()
    {
        var notif = SaveData.Instance().getNotifData();
        // Each request or accept sort writes its value into the matching notification list in
        // SaveData.
        Push(Data("FriendRequest", "st_NotifFriendReqList", "A"));
        Push(Data("FriendAccept", "st_NotifFriendList", "B"));
        Push(Data("CooperationRequest", "st_NotifComCooperationReqList", "C"));
        Assert.Equal(("A", "B", "C"), (notif.st_NotifFriendReqList, notif.st_NotifFriendList, notif.st_NotifComCooperationReqList));
        // A cooperation accept only sets a refresh flag in PlayerPrefs.
        Push(Data("CooperationAccept"));
        Assert.Equal(1, PlayerPrefs.GetInt("it_CooperationRefresh"));
        // A disconnect removes the partner named in the payload, so one of the two is left.
        Push(Data("CooperationDisconnect", "st_UserDevilkingName", "용사"));
        Assert.Equal("마녀", Assert.Single(SaveData.Instance().getCooperationList()).st_UserDevilkingName);

        var popup = Host.Find<PushControl>();
        Assert.Equal(("-1", "알림", "새 소식\r\n확인하러 가실건가요?"), (popup.tx_PushSort.text, popup.tx_Title.text, popup.tx_Body.text));
        // With the rank set to 0, a further push reuses the existing PushControl rather than
        // adding another one.
        SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank = 0;
        Push(Data("FriendRequest", "st_NotifFriendReqList", "D"));
        Assert.Same(popup, Host.Find<PushControl>());

        Tap<PushControl>(p => p.OnClickButton());
        Assert.Equal("Friend", Scene);
    }

    /// <summary>
    /// Only it_PushSort varies here; the sub-sort, count and time range are fixed text.
    /// </summary>
    static Dictionary<string, string> Notification(string sort) => new Dictionary<string, string>
    {
        ["it_PushSort"] = sort, ["st_PushSubSort"] = "출근", ["st_PushSubCount"] = "2",
        ["dt_PushStartTime"] = "2026-12-14 09:00", ["dt_PushFinishTime"] = "2026-12-14 18:00"
    };

    [Fact]
    public void NotificationPushesShowOnMainAndLeadWhereTheirSortSays()
    {
        Push(Notification("1"));
        // Main's event list shows the sub-sort and count on one line and the time range on the
        // next.
        Assert.Equal("출근 2\r\n2026-12-14 09:00 ~ 2026-12-14 18:00", MainManager.mainManager.tx_EventList.text);
        var popup = Host.Find<PushControl>();
        Assert.Equal(("출근", "2", "2026-12-14 09:00", "2026-12-14 18:00"),
            (popup.tx_PushSubSort.text, popup.tx_PushSubCount.text, popup.tx_PushStartTime.text, popup.tx_PushFinishTime.text));
        var main = MainManager.mainManager;
        // With sort 1 the button keeps the same MainManager. With sort 2 a different MainManager
        // is found afterwards.
        Tap<PushControl>(p => p.OnClickButton());
        Assert.Same(main, Host.Find<MainManager>());

        Push(Notification("2"));
        Tap<PushControl>(p => p.OnClickButton());
        Assert.NotSame(main, Host.Find<MainManager>());
    }

    [Fact]
    public void OnGoToWorkAPushIsOnlySaved()
    {
        // In the GoToWork scene a push is only stored in PlayerPrefs as JSON under st_PushData,
        // and no popup is created.
        UnityEngine.SceneManagement.SceneManager.LoadScene("GoToWork");
        Push(Notification("1"));
        Assert.Equal("출근", (string)JObject.Parse(PlayerPrefs.GetString("st_PushData"))["st_PushSubSort"]);
        Assert.Null(Host.Find<PushControl>());
    }
}
