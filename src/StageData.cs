using UnityEngine;

/// <summary>
/// The GoToWork stage's settings: its length in 20-unit maps, its difficulty and the gap between people.
/// </summary>
public class StageData : MonoBehaviour {
	public int it_MapCount;
	public int it_Difficulty;
	public float fl_PeopleGap;
}
