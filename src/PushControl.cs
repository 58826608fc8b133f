using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup of a push message: each value it is given is shown. The button runs the action and
/// closes it; the close button only closes it.
/// </summary>
public class PushControl : MonoBehaviour {
	public Text tx_PushSort;
	public Text tx_Title;
	public Text tx_Body;
	public Text tx_PushSubSort;
	public Text tx_PushSubCount;
	public Text tx_PushStartTime;
	public Text tx_PushFinishTime;
	private OnAction onAction;

	public void setData(Transform parent, int it_PushSort, string st_Title, string st_Body) {
		transform.SetParent (parent);
		tx_PushSort.text = it_PushSort + "";
		tx_Title.text = st_Title;
		tx_Body.text = st_Body;
	}

	public void setData(Transform parent, int it_PushSort, string st_Title, string st_Body,
			string st_PushSubSort, string st_PushSubCount, string dt_PushStartTime, string dt_PushFinishTime) {
		setData (parent, it_PushSort, st_Title, st_Body);
		tx_PushSubSort.text = st_PushSubSort;
		tx_PushSubCount.text = st_PushSubCount;
		tx_PushStartTime.text = dt_PushStartTime;
		tx_PushFinishTime.text = dt_PushFinishTime;
	}

	public void setOnClickAction(OnAction onAction) {
		this.onAction = onAction;
	}

	public void OnClickButton() {
		onAction ();
		Destroy (gameObject);
	}

	public void OnClickClose() {
		Destroy (gameObject);
	}

	public delegate void OnAction();
}
