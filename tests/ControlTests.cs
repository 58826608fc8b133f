/*
 * Checks four of the game's UI controls, each on a new GameObject of its own with no scene loaded.
 * Add puts an Animator on the object first, so it is already there when the control is added and
 * its Awake runs. The stub's AddComponent also fills each empty public field of an engine type
 * with a new child object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ControlTests : GameTest
{
    static T Add<T>() where T : Component
    {
        var gameObject = new GameObject(typeof(T).Name);
        gameObject.AddComponent<Animator>();
        return gameObject.AddComponent<T>();
    }

    [Fact]
    public void APrizeBoxShowsEachKindAndIsClaimedOnce()
    {
        var box = Add<BoxControl>();
        int claims = 0;
        foreach (var (item, label, icon) in new[] {
            (0, "스킨 조각 3개", "Images/UIs/Icons/SkinPiece1"), (114, "고급 재료 3개", "Images/UIs/Material/14"),
            (205, "일반 무기 3개", "Images/UIs/Weapon/05"), (302, "마계석 3개", "Images/UIs/Icons/DevilGold1") })
        {
            box.setData(item, 3, () => claims++);
            Assert.Equal((label, icon), (box.tx_Item.text, box.im_Item.sprite.name));
        }
        // All four setData calls feed one counter, so two clicks that give one claim mean the box
        // pays out only once.
        box.OnClickItem();
        box.OnClickItem();
        Assert.Equal(1, claims);
        Assert.Equal(new[] { "Active" }, box.GetComponent<Animator>().triggers);
        // Host.Reset in GameTest's constructor empties AudioSource.played, so the list holds only
        // this test's sounds.
        Assert.Equal(new[] { "Sounds/ButtonClick" }, AudioSource.played);
    }

    [Fact]
    public void RuleTheWorldsSpeechCyclesThroughTheListOfTheRank()
    {
        var speach = Add<RuleTheWorldSpeachControl>();
        SaveData.Instance().setAllUserData("{\"it_UserDevilkingRank\":-1}");
        speach.ChangeSpeach();
        speach.ChangeSpeach();
        Assert.StartsWith("다행히 마왕님의 회사가", speach.tx_Speach.text);
        speach.ChangeSpeach();
        speach.ChangeSpeach();
        Assert.StartsWith("식량과 에너지 시장을", speach.tx_Speach.text);
        SaveData.Instance().setAllUserData("{\"it_UserDevilkingRank\":4}");
        speach.ChangeSpeach();
        Assert.StartsWith("아직 마왕님의 회사가 없어", speach.tx_Speach.text);
    }

    [Fact]
    public void RuleTheWorldsInputIsSwitchedOffAndOn()
    {
        var ui = Add<RuleTheWorldUIControl>();
        ui.EventSystemOff();
        Assert.False(ui.eventSystem.enabled);
        ui.EventSystemOn();
        Assert.True(ui.eventSystem.enabled);
    }

    [Fact]
    public void AttendanceAndBuffItemsCloseThemselves()
    {
        var attendance = Add<AttendanceControl>();
        var buff = Add<BuffItemControl>();
        attendance.Close();
        buff.Remove();
        // The stub's == makes destroyed objects equal null. The empty object list shows that the
        // children made for public fields went with their parents.
        Assert.True(attendance.gameObject == null && buff.gameObject == null);
        Assert.Empty(Host.Objects);
    }
}
