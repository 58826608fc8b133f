using UnityEngine;

/// <summary>
/// The game's fixed values and kinds, shared by the scenes.
/// </summary>
public class Params
{
    // None comes first, so that a new AudioControl has played nothing yet.
    public enum AudioClip { None, Loading }
    public enum ShopSort { SkinPiece, PVETicket, DevilGold, ReinforceProtect }
    // The first six follow the order of it_AngelObstacleWeightList.
    public enum AngelObstacleSort { Normal, Manhole, MiniFever, Tunnel, Pigeon, Skill, Fever, None }
    public enum UserSort { Devilking }
    public enum AngelSort { Angel1 }
    public enum GameSort { Normal, Versus, Boss }
    public enum WeatherSort { Sunny, Rain }
    public enum Stage { Normal, FallingRock }

    // The sixth weight is the skill's; all six add up to 590.
    public static int[] it_AngelObstacleWeightList = { 250, 80, 80, 60, 60, 60 };
    public static float[] fl_ZPosList = { 0f, 1f, 2f };
    public static Vector2 v2_ManholeSpeed = new Vector2(0f, 10f);
    private static int[] it_SkillManaList = { 30, 40, 50, 60, 70, 80, 90, 100, 110, 120 };
    private static string[] st_ShopNameList = { "스킨 조각", "경쟁전 티켓", "마계석", "강화 실패 보호" };
    private static string[] st_ShopPathList = { "Images/UIs/Icons/SkinPiece1", "Images/UIs/Icons/PVETicket1", "Images/UIs/Icons/DevilGold1", "Images/UIs/Icons/ReinforceProtect" };

    public static string getShopName(ShopSort shopSort)
    {
        // Weapons pass their item number here too; numbers past the shop's goods have no name.
        return (int)shopSort < st_ShopNameList.Length ? st_ShopNameList[(int)shopSort] : "";
    }

    public static string getShopPath(ShopSort shopSort)
    {
        return (int)shopSort < st_ShopPathList.Length ? st_ShopPathList[(int)shopSort] : "";
    }

    public static string getMaterialPath(int it_ItemIdx)
    {
        return "Images/UIs/Material/" + it_ItemIdx / 10 % 10 + it_ItemIdx % 10;
    }

    public static int getSkillMana(int it_SkillIdx)
    {
        return it_SkillManaList[it_SkillIdx];
    }
}
