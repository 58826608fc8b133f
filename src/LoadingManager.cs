using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;
using Firebase.Messaging;
using System.Linq;
#if UNITY_ANDROID
using GooglePlayGames;
using GooglePlayGames.BasicApi;
#endif

public class LoadingManager : MonoBehaviour
{
    public GameObject go_SignUp;
    public GameObject go_DevilkingNameSet;
    public GameObject go_Dark;
    public GameObject go_TermChange;
    public GameObject go_SignOut;
    public Button bt_NameSet;
    public Text tx_Loading;
    public Text tx_DuplicateName;
    public Text tx_DevilkingName;
    public Text tx_OpenBeta;
    public Text tx_UserDevilkingName;
    public Text tx_SignOutReason;
    public Text tx_SignUp;
    public Image im_Loading;
    private WWWHelper wwwHelper;
    public static string st_UserPlayerId = null;
    private static string st_UserFCMToken = null;
    private AudioControl audioControl;
    private static State currentState = State.Start;
    private enum State
    {
        Start, FCMRegistration, GooglePlayLogin, Login, Loading
    }

    private int it_UserAgree;

    private void Awake()
    {
        it_UserAgree = PlayerPrefs.GetInt("it_UserAgree", 0);
        tx_SignUp.text = "다른 유저와의 경쟁이 기반이 되는 게임이므로\r\n" +
            "게임 데이터의 무결성을 위해\r\n" +
            "구글 플레이 연동이 필수적입니다\r\n\r\n" +
            "아래의 버튼을 누를 시 이용약관과\r\n" + 
            "개인정보 취급 방침에 동의합니다";
        #if UNITY_ANDROID
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
            if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                PlayGamesPlatform.Instance.SignOut();
            }
        #endif
    }

    void Start()
    {
        tx_OpenBeta.text = "OpenBeta v0.0.70";
        var audio = GameObject.Find("Audio(Clone)");
        if (audio == null)
        {
            audio = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
            audioControl = audio.GetComponent<AudioControl>();
            audioControl.DontDestory();
        }
        else
        {
            audioControl = audio.GetComponent<AudioControl>();
        }
        if (audioControl.getBaseAudioClip() != Params.AudioClip.Loading)
        {
            audioControl.PlayBGM(Params.AudioClip.Loading);
        }
        wwwHelper = WWWHelper.Instance;
        wwwHelper.OnHttpRequest += OnHttpRequest;
        #region 삭제해야할 Prefs
        if (PlayerPrefs.HasKey("st_PushData"))
        {
            PlayerPrefs.DeleteKey("st_PushData");
        }
        #endregion
        if (it_UserAgree == 0)
        {
            go_Dark.SetActive(true);
            go_SignUp.SetActive(true);
            setLoadingBar("인간계로 넘어가기...", 0.0f);
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            PlayerPrefs.SetString("st_UserToken", "YOUR_USER_TOKEN");
            WWWForm form = new WWWForm();
            form.AddField("it_UserDevice", 0 + "");
            wwwHelper.post("Loading_v2", null, true, form);
            tx_Loading.text = "유저 데이터 불러오는 중...";
            im_Loading.fillAmount = 0.8f;
        }
        else if (st_UserFCMToken == null)
        {
            setLoadingBar("푸쉬 서버 확인 중...", 0.1f);
            currentState = State.FCMRegistration;
            FirebaseMessaging.TokenReceived += OnTokenReceived;
        }
        else
        {
            LoginGPGS();
        }
    }

    public void OnClickAgree()
    {
        PlayerPrefs.SetInt("it_UserAgree", 1);
        go_Dark.SetActive(false);
        go_SignUp.SetActive(false);

        if (st_UserFCMToken == null)
        {
            setLoadingBar("푸쉬 서버 확인 중...", 0.1f);
            currentState = State.FCMRegistration;
            FirebaseMessaging.TokenReceived += OnTokenReceived;
        }
        else
        {
            LoginGPGS();
        }
    }

    public void OnClickDisagree()
    {
        var popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
        popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "게임 종료", "게임을 종료합니다", "게임 종료");
        popup.GetComponent<PopupControl>().setOnClickAction(delegate()
        {
            Application.Quit();
        });
    }

    public void OnClickSignUp()
    {
        audioControl.PlayButtonClick();
        WWWForm form = new WWWForm();
        form.AddField("st_UserPlayerId", st_UserPlayerId);
        form.AddField("st_UserFCMToken", st_UserFCMToken);
        form.AddField("it_UserVersion", 70 + "");
        form.AddField("it_UserDevice", 0 + "");
        wwwHelper.post("Signup", null, false, form);
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        if (currentState == State.FCMRegistration)
        {
            FirebaseMessaging.TokenReceived -= OnTokenReceived;
            FirebaseMessaging.MessageReceived += OnMessageReceived;
            FirebaseMessaging.Subscribe("/topics/Area" + 0);
            FirebaseMessaging.Unsubscribe("/topics/Area1");
            st_UserFCMToken = token.Token;
            LoginGPGS();
        }
    }

    public void LoginGPGS()
    {
        if (st_UserPlayerId != null)
        {
            setLoadingBar("포탈 여는 중...", 0.4f);
            currentState = State.Login;
            WWWForm form = new WWWForm();
            form.AddField("st_UserPlayerId", st_UserPlayerId);
            form.AddField("st_UserFCMToken", st_UserFCMToken);
            form.AddField("it_UserVersion", 70 + "");
            form.AddField("it_TermAgree", "0");
            form.AddField("it_UserDevice", 0 + "");
            wwwHelper.post("Login_v2", null, false, form);
        }
        else
        {
            setLoadingBar("구글 플레이 로그인 중...", 0.2f);
            currentState = State.GooglePlayLogin;
            #if UNITY_ANDROID
              Social.localUser.Authenticate((bool success, string st_Error) =>
              {
                  if (success)
                  {
                      setLoadingBar("포탈 여는 중...", 0.4f);
                      currentState = State.Login;
                      st_UserPlayerId = PlayGamesPlatform.Instance.GetUserId();
                      PlayGamesPlatform.Instance.SignOut();
                      WWWForm form = new WWWForm();
                      form.AddField("st_UserPlayerId", st_UserPlayerId);
                      form.AddField("st_UserFCMToken", st_UserFCMToken);
                      form.AddField("it_UserVersion", 70 + "");
                      form.AddField("it_TermAgree", "0");
                      form.AddField("it_UserDevice", 0 + "");
                      wwwHelper.post("Login_v2", null, false, form);
                  }
                  else
                  {
                      var popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                      popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "로그인 실패", "구글 플레이 로그인이\r\n도중에 중단되었습니다\r\n게임을 다시 시작할까요?", "게임 종료");
                      popup.GetComponent<PopupControl>().setOnClickAction(() =>
                      {
                          SceneManager.LoadScene("Loading");
                      });
                      popup.GetComponent<PopupControl>().setOnClickClose(delegate()
                      {
                          Application.Quit();
                      });
                  }
              });
            #endif
        }
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        PlayerPrefs.SetString("st_PushData", e.Message.RawData);
        if (SceneManager.GetActiveScene().name == "GoToWork")
        {
        }
        else if (e.Message.Data.Keys.Contains("it_PushSort"))
        {
            if (e.Message.Data["it_PushSort"] == "-1") // 데이터 테이블
            {
                if (e.Message.Data["st_Sort"] == "FriendRequest")
                {
                    SaveData.Instance().getNotifData().st_NotifFriendReqList = e.Message.Data["st_NotifFriendReqList"];
                }
                else if (e.Message.Data["st_Sort"] == "FriendAccept")
                {
                    SaveData.Instance().getNotifData().st_NotifFriendList = e.Message.Data["st_NotifFriendList"];
                }
                else if (e.Message.Data["st_Sort"] == "CooperationRequest")
                {
                    SaveData.Instance().getNotifData().st_NotifComCooperationReqList = e.Message.Data["st_NotifComCooperationReqList"];
                }
                else if (e.Message.Data["st_Sort"] == "CooperationAccept")
                {
                    PlayerPrefs.SetInt("it_CooperationRefresh", 1);
                }
                else if (e.Message.Data["st_Sort"] == "CooperationDisconnect")
                {
                    SaveData.Instance().removeCooperationData(e.Message.Data["st_UserDevilkingName"]);
                }
                if (SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank != 0) // 미랭크 어뷰저 유저 대응
                {
                    var popup = Instantiate(Resources.Load("Prefabs/UIs/Push")) as GameObject;
                    popup.GetComponent<PushControl>().setData(GameObject.Find("UI").transform, -1, e.Message.Notification.Title, e.Message.Notification.Body + "\r\n확인하러 가실건가요?");
                    popup.GetComponent<PushControl>().setOnClickAction(delegate ()
                    {
                        SceneTransport.Initialize();
                        if (e.Message.Data["st_Sort"] == "FriendRequest")
                        {
                            SceneTransport.setString("st_Start", "FriendReceiveList");
                        }
                        else if (e.Message.Data["st_Sort"] == "FriendAccept")
                        {
                            SceneTransport.setString("st_Start", "FriendList");
                        }
                        else if (e.Message.Data["st_Sort"] == "CooperationRequest")
                        {
                            SceneTransport.setString("st_Start", "CooperationReceiveList");
                        }
                        SceneManager.LoadScene("Friend");
                    });
                }
            }
            else // 알림 테이블
            {
                if (SceneManager.GetActiveScene().name == "Main")
                {
                    MainManager.mainManager.setEventList();
                }
                if (SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank != 0) // 미랭크 어뷰저 유저 대응
                {
                    var popup = Instantiate(Resources.Load("Prefabs/UIs/Push")) as GameObject;
                    popup.GetComponent<PushControl>().setData(GameObject.Find("UI").transform, int.Parse(e.Message.Data["it_PushSort"]), e.Message.Notification.Title, e.Message.Notification.Body,
                            e.Message.Data["st_PushSubSort"], e.Message.Data["st_PushSubCount"], e.Message.Data["dt_PushStartTime"], e.Message.Data["dt_PushFinishTime"]);
                    popup.GetComponent<PushControl>().setOnClickAction(delegate ()
                    {
                        if (e.Message.Data["it_PushSort"] == "1") // 출근
                        {
                            if (SceneManager.GetActiveScene().name != "Main")
                            {
                                SceneManager.LoadScene("Main");
                            }
                        }
                        else if (e.Message.Data["it_PushSort"] == "2" || e.Message.Data["it_PushSort"] == "3") // 인턴, 고용
                        {
                            SceneManager.LoadScene("Loading");
                        }
                    });
                }
            }
        }
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        wwwHelper.OnHttpRequest -= OnHttpRequest;
    }

    public void OnClickFacebookSync()
    {
    }

    public void OnClickTwitterSync()
    {
    }

    public void OnClickDuplicateCheck()
    {
        audioControl.PlayButtonClick();
        if (tx_DevilkingName.text.Length == 0)
        {
            var popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "글자수 제한", "이름을 입력해주세요", "확인");
        }
        else if (tx_DevilkingName.text.Length > 6)
        {
            var popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "글자수 제한", "6글자 이하의 이름을\r\n입력해주세요", "확인");
        }
        else
        {
            WWWForm form = new WWWForm();
            form.AddField("st_UserDevilkingName", tx_DevilkingName.text);
            wwwHelper.post("DuplicateCheck", null, true, form);
        }
    }

    public void OnClickDevilkingNameSet()
    {
        audioControl.PlayButtonClick();
        if (tx_DevilkingName.text.Length <= 6)
        {
            go_Dark.SetActive(false);
            WWWForm form = new WWWForm();
            form.AddField("st_UserDevilkingName", tx_DevilkingName.text);
            wwwHelper.post("DevilkingNameSet", null, true, form);
        }
        else
        {
            var popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "글자수 제한", "6글자 이하의 이름을\r\n입력해주세요", "확인");
        }
    }

    public void OnClickTerms()
    {
        audioControl.PlayButtonClick();
        Application.OpenURL("https://docs.example/terms");
    }

    public void OnClickInfo()
    {
        audioControl.PlayButtonClick();
        Application.OpenURL("https://docs.example/privacy");
    }

    public void OnClickPlay()
    {
        audioControl.PlayButtonClick();
        go_TermChange.SetActive(false);
        WWWForm form = new WWWForm();
        form.AddField("st_UserPlayerId", st_UserPlayerId);
        form.AddField("st_UserFCMToken", st_UserFCMToken);
        form.AddField("it_UserVersion", 70 + "");
        form.AddField("it_TermAgree", "1");
        form.AddField("it_UserDevice", 0 + "");
        wwwHelper.post("Login_v2", null, false, form);
    }

    public void OnClickSignOut()
    {
        audioControl.PlayButtonClick();
        go_SignOut.SetActive(true);
        go_TermChange.SetActive(false);
    }

    public void OnClickSignOutClose()
    {
        audioControl.PlayButtonClick();
        go_SignOut.SetActive(false);
        go_TermChange.SetActive(true);
    }

    public void OnClickSignOutConfirm()
    {
        audioControl.PlayButtonClick();
        if (tx_UserDevilkingName.text.Length == 0)
        {
            var popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "게임 탈퇴", "마왕 이름을 입력해주세요!", "확인");
        }
        else if (tx_SignOutReason.text.Length == 0)
        {
            var popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "게임 탈퇴", "탈퇴 사유를 입력해주세요!", "확인");
        }
        else
        {
            var popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            popup.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "게임 탈퇴", "정말로 게임을 탈퇴하시겠습니까?", "확인");
            popup.GetComponent<PopupControl>().setOnClickAction(delegate ()
            {
                WWWForm form = new WWWForm();
                form.AddField("st_UserDevilkingName", tx_UserDevilkingName.text);
                form.AddField("st_SignOutReason", tx_SignOutReason.text);
                wwwHelper.post("SignOut", null, true, form);
            });
        }
    }

    public void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest)
    {
        if (st_Url == "Login_v2" || st_Url == "Signup")
        {
            JObject jObj = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObj["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                SaveData.Instance().setUserToken(((JValue)jObj["Data"]["st_UserToken"]).ToString());
                WWWForm form = new WWWForm();
                form.AddField("it_UserDevice", 0 + "");
                wwwHelper.post("Loading_v2", null, true, form);
                setLoadingBar("인간계로 이동 중...", 0.6f);
                currentState = State.Loading;
            }
            else if (jObj["Header"]["Code"].ToString() == WWWHelper.TERM_CHECK)
            {
                SaveData.Instance().setUserToken(((JValue)jObj["Data"]["st_UserToken"]).ToString());
                go_TermChange.SetActive(true);
            }
            else if (jObj["Header"]["Code"].ToString() == WWWHelper.SIGN_UP)
            {
                SaveData.Instance().setUserToken(((JValue)jObj["Data"]["st_UserToken"]).ToString());
                go_Dark.SetActive(true);
                go_SignUp.SetActive(false);
                go_DevilkingNameSet.SetActive(true);
            }
            else if (jObj["Header"]["Code"].ToString() == WWWHelper.SIGN_OUT)
            {
                var popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "탈퇴 요청", "탈퇴 요청한 계정입니다\r\n탈퇴 전까지 서비스를 즐기실 수 없습니다", "게임 종료");
                popup.GetComponent<PopupControl>().setOnClickAction(delegate ()
                {
                    Application.Quit();
                });
            }
            else if (jObj["Header"]["Code"].ToString() == WWWHelper.DUPLICATED)
            {
                var popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "가입하기", "이미 가입한 계정입니다\r\n게임을 다시 시작합니다", "다시 시작");
                popup.GetComponent<PopupControl>().setOnClickAction(delegate()
                {
                    SceneManager.LoadScene("Loading");
                });
            }
        }
        else if (st_Url == "DuplicateCheck")
        {
            JObject jObj = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObj["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                tx_DuplicateName.text = "사용 가능한 이름입니다";
                bt_NameSet.interactable = true;
            }
            else if (jObj["Header"]["Code"].ToString() == WWWHelper.DUPLICATED)
            {
                tx_DuplicateName.text = "중복된 이름입니다";
                bt_NameSet.interactable = false;
            }
        }
        else if (st_Url == "DevilkingNameSet")
        {
            JObject jObj = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObj["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                WWWForm form = new WWWForm();
                form.AddField("it_UserDevice", 0 + "");
                wwwHelper.post("Loading_v2", null, true, form);
            }
            else if (jObj["Header"]["Code"].ToString() == WWWHelper.DUPLICATED)
            {
                tx_DuplicateName.text = "중복된 이름입니다";
                bt_NameSet.interactable = false;
            }
        }
        else if (st_Url == "Loading_v2")
        {
            JObject jObj = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObj["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                if (jObj["Header"]["SubCode"].ToString() == WWWHelper.OVERTIME_TOKEN)
                {
                    SaveData.Instance().setUserToken(((JValue)jObj["Header"]["SubMessage"]).ToString());
                }
                SaveData.Instance().setAllUserData(jObj["Data"].ToString());
                    
                setLoadingBar("인간계 이동 완료!", 1.0f);
                tx_Loading.text = "유저 데이터 불러오기 완료";
                JToken jToken;
                if (((JObject)jObj["Data"]).TryGetValue("it_UserAttendanceIdx", out jToken))
                {
                    SceneTransport.Initialize();
                    SceneTransport.setInt("it_UserAttendanceIdx", (int) jToken);
                    SceneTransport.setInt("it_AttendanceMonth", (int) jObj["Data"]["it_AttendanceMonth"]);
                    SceneTransport.setString("st_AttendanceSort", (string) jObj["Data"]["st_AttendanceSort"]);
                    SceneTransport.setString("st_AttendanceCount", (string) jObj["Data"]["st_AttendanceCount"]);
                }
                SceneTransport.setInt("it_TimeEventEnable", 1);
                if ((int)jObj["Data"]["it_UserTutorialWatch"] != 0)
                {
                    SceneManager.LoadScene("Main");
                }
                else
                {
                    SceneManager.LoadScene("Intro");
                }
            }
            else if (jObj["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
                go_Dark.SetActive(true);
                go_DevilkingNameSet.SetActive(true);
            }
        }
        else if (st_Url == "SignOut")
        {
            JObject jObj = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (jObj["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                var popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "게임 탈퇴", "게임을 즐겨주셔서 감사합니다!\r\n다음에 또 봬요!", "확인");
                popup.GetComponent<PopupControl>().setOnClickAction(delegate ()
                {
                    Application.Quit();
                });
            }
            else if (jObj["Header"]["Code"].ToString() == WWWHelper.FAIL)
            {
                var popup = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                popup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "게임 탈퇴", "마왕 이름이 잘못되었습니다", "확인");
            }
        }
    }

    public void OnValueChangedDevilkingName()
    {
        tx_DuplicateName.text = "중복 확인";
        bt_NameSet.interactable = false;
    }

    public void setLoadingBar(string st_Text, float fl_FillAmount)
    {
        tx_Loading.text = st_Text;
        im_Loading.fillAmount = fl_FillAmount;
    }
}
