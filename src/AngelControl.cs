using UnityEngine;

/// <summary>
/// An angel in a lane: the runner that reaches it there gets its fever and a combo, and it is gone.
/// </summary>
public class AngelControl : LineControl {
	public int it_Fever = 10;
	private OnFever onFever;
	private OnCombo onCombo;
	private GameObject go_LineIndicator;

	public void setData(Params.AngelSort angelSort, float fl_XPos, int it_Line, OnFever onFever, OnCombo onCombo) {
		this.onFever = onFever;
		this.onCombo = onCombo;
		setPosition (fl_XPos, 0f, it_Line);
	}

	public void setLineIndicator(GameObject oj_LineIndicator, Transform tf_LineIndicators) {
		go_LineIndicator = Instantiate (oj_LineIndicator, tf_LineIndicators) as GameObject;
		go_LineIndicator.transform.localPosition = transform.localPosition;
	}

	void OnDestroy () {
		Destroy (go_LineIndicator);
	}

	void FixedUpdate () {
		if (isReached ()) {
			onFever (it_Fever);
			onCombo ();
			Destroy (gameObject);
		}
	}

	public delegate void OnFever(int it_AddFever);
	public delegate void OnCombo();
}
