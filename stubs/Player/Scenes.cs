// Stand-in for the game's scene files, which are not here: each scene is built as its file would
// hold it, every one with the "UI" root that popups are put under.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Host.Register("Intro", () => UI());
        Host.Register("Friend", () => UI());
        Host.Register("Loading", () =>
        {
            UI();
            var loadingManager = new GameObject("LoadingManager").AddComponent<LoadingManager>();
            foreach (var go_Dialog in new[] { loadingManager.go_SignUp, loadingManager.go_DevilkingNameSet, loadingManager.go_Dark, loadingManager.go_TermChange, loadingManager.go_SignOut })
                go_Dialog.SetActive(false);
            loadingManager.bt_NameSet.interactable = false;
        });
        Host.Register("Main", () =>
        {
            UI();
            new GameObject("MainManager").AddComponent<MainManager>();
        });
        Host.Register("GoToWork", () =>
        {
            UI();
            var goToWorkManager = new GameObject("GoToWorkManager").AddComponent<GoToWorkManager>();
            foreach (var field in typeof(GoToWorkManager).GetFields())
                if (field.Name.StartsWith("oj_"))
                    field.SetValue(goToWorkManager, Resources.Load("Prefabs/GoToWork/" + field.Name.Substring(3)));
            goToWorkManager.en_StageList = new[] { Params.Stage.Normal };
            goToWorkManager.stageData.it_MapCount = 10;
            goToWorkManager.stageData.fl_PeopleGap = 3f;
            goToWorkManager.userControl.fl_MaxSpeed = 10f;
        });
    }

    static void UI() => new GameObject("UI");
}
