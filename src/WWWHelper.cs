using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Posts forms to the game's server and hands each reply, with the url it was posted to, to
/// OnHttpRequest. One helper is made on first use and kept across scenes.
/// </summary>
public class WWWHelper : JSONHelper
{
    // The server's address; this machine unless set.
    public static string st_ServerUrl = "http://localhost:5080/";
    private static WWWHelper wwwHelper;

    public delegate void HttpRequest(string st_Url, UnityWebRequest unityWebRequest);
    public event HttpRequest OnHttpRequest;

    public static WWWHelper Instance
    {
        get
        {
            if (wwwHelper == null)
            {
                GameObject go_Helper = new GameObject("WWWHelper");
                DontDestroyOnLoad(go_Helper);
                wwwHelper = go_Helper.AddComponent<WWWHelper>();
            }
            return wwwHelper;
        }
    }

    /// <summary>
    /// With bl_Token the saved user token is posted too. oj_Data is not used.
    /// </summary>
    public void post(string st_Url, object oj_Data, bool bl_Token, WWWForm form)
    {
        if (bl_Token)
        {
            form.AddField("st_UserToken", PlayerPrefs.GetString("st_UserToken"));
        }
        StartCoroutine(Post(st_Url, form));
    }

    private IEnumerator Post(string st_Url, WWWForm form)
    {
        UnityWebRequest unityWebRequest = UnityWebRequest.Post(st_ServerUrl + st_Url, form);
        yield return unityWebRequest.SendWebRequest();
        if (OnHttpRequest != null)
        {
            OnHttpRequest(st_Url, unityWebRequest);
        }
    }
}
