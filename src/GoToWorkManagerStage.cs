using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The GoToWork stage's state and its fixed step; the makers are in GoToWorkManager.cs.
/// </summary>
public partial class GoToWorkManager : MonoBehaviour {
	public UserControl userControl;
	public StageData stageData;
	public GameObject oj_Rock;
	public GameObject oj_Manhole;
	public GameObject oj_BonusManhole;
	public GameObject oj_Colleague;
	public GameObject oj_Tunnel;
	public GameObject oj_Pigeon;
	public GameObject oj_SkillZone;
	public GameObject oj_Angel;
	public GameObject oj_LineIndicator;
	public GameObject oj_Money;
	public GameObject oj_FallingRock;
	public Transform tf_Obstacles;
	public Transform tf_Colleagues;
	public Transform tf_Items;
	public Transform tf_Foregrounds;
	public Transform tf_Characters;
	public Transform tf_LineIndicators;
	public Transform tf_BonusItems;
	public Text tx_Fever;
	public Text tx_Combo;
	public Params.GameSort gameSort;
	public Params.WeatherSort weatherSort;
	public Params.Stage[] en_StageList;
	public int it_CurrentStage;
	public bool bl_Bonus;

	private Params.AngelObstacleSort angelObstacleSort = Params.AngelObstacleSort.None;
	private ArrayList al_AngelObstacleList = new ArrayList();
	private ArrayList al_BonusMoneyList = new ArrayList();
	private float fl_AngelObstaclePos = 0f;
	private float fl_AngelMakeXPos = -1f;
	private float fl_SkillPos = -1f;
	private bool bl_AngelSkillUse = false;
	private float fl_NextManholeXPos = 0f;
	private float fl_NextBonusManholeXPos = 0f;
	private float fl_NextMoneyXPos = 0f;
	private int it_BonusManholeIndex = 0;
	private float fl_BeforeRockPos = 0f;
	private float fl_BeforeRockTime = 0f;
	// Nothing here places people, so there is never one before a manhole.
	private Component pc_Before = null;
	private int it_Fever = 0;
	private int it_Combo = 0;

	void FixedUpdate () {
		MakeAngelObstacle ();
		MakeManhole ();
		if (bl_Bonus) {
			MakeMoney ();
		}
		MakeFallingRock ();
	}

	public void AddFever(int it_AddFever) {
		it_Fever += it_AddFever;
		tx_Fever.text = it_Fever + "";
	}

	public void AddCombo(int it_AddCombo) {
		it_Combo += it_AddCombo;
		tx_Combo.text = it_Combo + "";
	}

	/// <summary>
	/// The colleague's skill: state 1 starts a fever, in which no waves are placed, and 0 ends it.
	/// </summary>
	public void SkillEffect(int it_SkillIdx, int it_EffectState) {
		angelObstacleSort = it_EffectState == 1 ? Params.AngelObstacleSort.Fever : Params.AngelObstacleSort.None;
	}
}
