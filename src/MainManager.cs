using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Main scene's script; only its event list is here.
/// </summary>
public class MainManager : MonoBehaviour {
	public static MainManager mainManager;
	public Text tx_EventList;

	void Awake () {
		mainManager = this;
	}

	/// <summary>
	/// Shows the push that was saved last under "st_PushData".
	/// </summary>
	public void setEventList() {
		JObject jObj = JObject.Parse (PlayerPrefs.GetString ("st_PushData"));
		tx_EventList.text = jObj["st_PushSubSort"] + " " + jObj["st_PushSubCount"] + "\r\n" + jObj["dt_PushStartTime"] + " ~ " + jObj["dt_PushFinishTime"];
	}
}
