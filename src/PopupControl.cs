using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup with a title, a message and a button; in Mode.All it has a close button too. Either
/// button runs its action, if one is set, and closes the popup.
/// </summary>
public class PopupControl : MonoBehaviour {
	public Text tx_Title;
	public Text tx_Message;
	public Text tx_Button;
	public GameObject go_Close;
	private OnAction onAction;
	private OnClose onClose;

	public enum Mode { NoClose, All }

	public void setData(Mode mode, Transform parent, string st_Title, string st_Message, string st_Button) {
		transform.SetParent (parent);
		tx_Title.text = st_Title;
		tx_Message.text = st_Message;
		tx_Button.text = st_Button;
		go_Close.SetActive (mode == Mode.All);
	}

	public void setOnClickAction(OnAction onAction) {
		this.onAction = onAction;
	}

	public void setOnClickClose(OnClose onClose) {
		this.onClose = onClose;
	}

	public void OnClickButton() {
		if (onAction != null) {
			onAction ();
		}
		Destroy (gameObject);
	}

	public void OnClickClose() {
		if (onClose != null) {
			onClose ();
		}
		Destroy (gameObject);
	}

	public delegate void OnAction();
	public delegate void OnClose();
}
