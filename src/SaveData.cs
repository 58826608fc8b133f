/*
 * Keeps the player's rank, notification lists and cooperation list in one lazily made object.
 * setAllUserData fills all three from one JSON string, and until it runs the getters return
 * freshly made defaults. The user token goes to PlayerPrefs instead of a field.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The player's data, one for the game, filled from the server's Loading_v2 reply.
/// </summary>
public class SaveData
{
    private static SaveData saveData;
    private UserDevilkingData userDevilkingData = new UserDevilkingData();
    private NotifData notifData = new NotifData();
    private List<CooperationData> al_CooperationList = new List<CooperationData>();

    public static SaveData Instance()
    {
        if (saveData == null)
        {
            saveData = new SaveData();
        }
        return saveData;
    }

    public void setUserToken(string st_UserToken)
    {
        PlayerPrefs.SetString("st_UserToken", st_UserToken);
    }

    public void setAllUserData(string st_UserData)
    {
        JObject jObj = JObject.Parse(st_UserData);
        // Both parts are read from the same top-level object, so their fields are top-level keys
        // of the reply. A key that is absent leaves its field at the default.
        userDevilkingData = jObj.ToObject<UserDevilkingData>();
        notifData = jObj.ToObject<NotifData>();
        // An absent list gives an empty list, not null.
        al_CooperationList = jObj["al_CooperationList"] == null ? new List<CooperationData>() : jObj["al_CooperationList"].ToObject<List<CooperationData>>();
    }

    public UserDevilkingData getUserDevilkingData()
    {
        return userDevilkingData;
    }

    public NotifData getNotifData()
    {
        return notifData;
    }

    public List<CooperationData> getCooperationList()
    {
        return al_CooperationList;
    }

    public void removeCooperationData(string st_UserDevilkingName)
    {
        // Removes every entry with that name; with no match the list is left unchanged.
        al_CooperationList.RemoveAll(cooperationData => cooperationData.st_UserDevilkingName == st_UserDevilkingName);
    }

    public class UserDevilkingData
    {
        public int it_UserDevilkingRank;
    }

    public class NotifData
    {
        public string st_NotifFriendReqList;
        public string st_NotifFriendList;
        public string st_NotifComCooperationReqList;
    }

    public class CooperationData
    {
        public string st_UserDevilkingName;
    }
}
