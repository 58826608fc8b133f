using UnityEngine;

/// <summary>
/// What the GoToWork stage places in a lane: it stands at its x in the lane's z and sorting layer.
/// </summary>
public class LineControl : MonoBehaviour {
	public void setData(float fl_XPos, int it_Line) {
		setPosition (fl_XPos, 0f, it_Line);
	}

	protected void setPosition(float fl_XPos, float fl_Height, int it_Line) {
		transform.localPosition = new Vector3 (fl_XPos, fl_Height, Params.fl_ZPosList[it_Line]);
		GetComponent<SpriteRenderer> ().sortingLayerName = "Line" + it_Line;
	}

	/// <summary>
	/// Whether the runner has come to this x in this lane.
	/// </summary>
	protected bool isReached() {
		Vector3 v3_User = UserControl.userControl.transform.localPosition;
		return v3_User.x >= transform.localPosition.x && v3_User.z == transform.localPosition.z;
	}
}
