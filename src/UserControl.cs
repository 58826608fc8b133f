using UnityEngine;

/// <summary>
/// The runner of the GoToWork stage: it moves forward at its max speed each fixed step, in its lane.
/// </summary>
public class UserControl : MonoBehaviour {
	public static UserControl userControl;
	public float fl_MaxSpeed;
	public int it_Mana;
	public int it_SkillIdx;
	public int it_Line = 1;
	private bool bl_RockCrash = false;

	void Awake () {
		userControl = this;
	}

	void FixedUpdate () {
		transform.localPosition = new Vector3 (transform.localPosition.x + fl_MaxSpeed * Time.fixedDeltaTime, transform.localPosition.y, Params.fl_ZPosList[it_Line]);
	}

	public float getXPos() {
		return transform.localPosition.x;
	}

	public float getMaxSpeed() {
		return fl_MaxSpeed;
	}

	public int getMana() {
		return it_Mana;
	}

	public int getSkillIdx() {
		return it_SkillIdx;
	}

	public void setRockCrash(bool bl_RockCrash) {
		this.bl_RockCrash = bl_RockCrash;
	}

	public bool isRockCrash() {
		return bl_RockCrash;
	}
}
