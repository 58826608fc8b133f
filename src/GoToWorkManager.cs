/*
 * Places course content ahead of the player along X on three lanes, whose Z values come from
 * Params.fl_ZPosList. The methods keep their placement cursors in fields between calls. Each call
 * compares a cursor with the player's position and spawns at most one pattern, column, manhole,
 * coin or rock line. MakeAngelObstacle picks weighted patterns and fills some stretches column by
 * column through a second cursor. MakeManhole and MakeMoney use the same bonus gap formula and
 * share al_BonusMoneyList, which gives coins the lanes of earlier bonus manholes. MakeFallingRock
 * drops timed rock lines. The values -1 and 0 mark cursors that are unset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Firebase;
using Firebase.Messaging;
using UnityEngine.SceneManagement;

public partial class GoToWorkManager : MonoBehaviour {

	/// <summary>
	/// Keeps the pattern cursor fl_AngelObstaclePos ahead of the player and, once it is close,
	/// spawns one pattern. Long patterns hand their stretch to the refill cursor fl_AngelMakeXPos.
	/// Every spawned object goes into al_AngelObstacleList so later calls can cull it.
	/// </summary>
	public void MakeAngelObstacle()//천사장애물만들기
	{
		//Destroy되면 리스트에서 빼준다
		for(int a=al_AngelObstacleList.Count-1;a>=0;a--)
		{
			GameObject go_Obstacle = (GameObject)al_AngelObstacleList[a];
			if(go_Obstacle != null)
			{
				if(go_Obstacle.transform.localPosition.x < userControl.transform.localPosition.x - 20f)
				{
					al_AngelObstacleList.RemoveAt(a);
					Destroy(go_Obstacle);
				}
			}
			else
				al_AngelObstacleList.RemoveAt(a);
		}

		// Once the player passes the last skill zone, -1 marks that none is pending, and the roll
		// at 47 reads this.
		if(userControl.getXPos() > fl_SkillPos)
			fl_SkillPos = -1f;

		//천사의 유저 조작 방해 시작
		if(angelObstacleSort == Params.AngelObstacleSort.None)
		{
			// A new pattern starts only while no sort is active and the cursor is less than 10
			// units ahead. The map check stops placement in the last 20-unit section: with 5 map
			// pieces, beyond X=80.
			if(fl_AngelObstaclePos < userControl.transform.localPosition.x + 10f)
			{
				//마지막 구간은 제외
				if(userControl.transform.localPosition.x < stageData.it_MapCount*20f-20f)
				{
					// A pending skill request beats the random roll and is used up once.
					if(bl_AngelSkillUse)
					{
						angelObstacleSort = Params.AngelObstacleSort.Skill;
						bl_AngelSkillUse = false;
					}
					else
					{
						// Rolls in [0, 590) when the player has strictly more mana than the skill
						// costs and no zone is pending, otherwise the bound drops by the sixth
						// weight. The loop subtracts each weight while the roll exceeds it, and
						// the count of subtractions is the sort index. With weights 100 and 200, a
						// roll of 150 becomes 50 at index 1 and stops. A roll equal to a weight
						// stays at that index.
						int it_Weight = UnityEngine.Random.Range(0,590-((userControl.getMana()-Params.getSkillMana(userControl.getSkillIdx())>0&&fl_SkillPos==-1f)?0:Params.it_AngelObstacleWeightList[5]));
						int it_Result = 0;
						for(int i=0;i<Params.it_AngelObstacleWeightList.Length;i++)
						{
							if(it_Weight > Params.it_AngelObstacleWeightList[i])
							{
								it_Weight -= Params.it_AngelObstacleWeightList[i];
								it_Result++;
							}
							else
								break;
						}
						angelObstacleSort = (Params.AngelObstacleSort)it_Result;
					}
					// Difficulty counts in steps of three because difficulty/3 is integer
					// division: difficulty 4 gives 0.6 times max speed, and from 15 up the 0.2
					// floor applies. This advance is made for every sort, Skill and Fever
					// included.
					float fl_AddXPos = userControl.getMaxSpeed()*(0.7f-(stageData.it_Difficulty/3*0.1f));
					if(fl_AddXPos < userControl.getMaxSpeed()*0.2f)
						fl_AddXPos = userControl.getMaxSpeed()*0.2f;
					fl_AngelObstaclePos += fl_AddXPos;

					int it_Line = 0;
					switch(angelObstacleSort)
					{
						case Params.AngelObstacleSort.Normal:
							//라인별로 빈칸은 필수
							it_Line = UnityEngine.Random.Range(0,3);
							// Rocks fill the two other lanes at the cursor X, and the pattern ends
							// at once by going back to None.
							for(int i=0;i<3;i++)
							{
								if(i != it_Line)
								{
									GameObject go_Obstacle = Instantiate(oj_Rock,tf_Obstacles) as GameObject;
									go_Obstacle.transform.localPosition = new Vector3(fl_AngelObstaclePos,0f,Params.fl_ZPosList[i]);
									go_Obstacle.GetComponent<SpriteRenderer>().sortingLayerName = "Line"+i;
									al_AngelObstacleList.Add(go_Obstacle);
								}
							}
							angelObstacleSort = Params.AngelObstacleSort.None;
							break;
						case Params.AngelObstacleSort.Manhole:
							// A manhole goes on a random lane, followed by full rock walls 0.75
							// and 1.5 max speeds further. The cursor ends 2.25 max speeds past the
							// manhole: at speed 10, rocks at +7.5 and +15 and the cursor at +22.5.
							it_Line = UnityEngine.Random.Range(0,3);
							GameObject go_Manhole = Instantiate(oj_Manhole,tf_Obstacles) as GameObject;
							go_Manhole.GetComponent<ManholeControl>().setData(fl_AngelObstaclePos,it_Line);
							al_AngelObstacleList.Add(go_Manhole);

							for(int i=0;i<3;i++)
							{
								GameObject go_Obstacle = Instantiate(oj_Rock,tf_Obstacles) as GameObject;
								go_Obstacle.transform.localPosition = new Vector3(fl_AngelObstaclePos + 0.5f*userControl.getMaxSpeed() * 1.5f,0f,Params.fl_ZPosList[i]);
								go_Obstacle.GetComponent<SpriteRenderer>().sortingLayerName = "Line"+i;
								al_AngelObstacleList.Add(go_Obstacle);
								go_Obstacle = Instantiate(oj_Rock,tf_Obstacles) as GameObject;
								go_Obstacle.transform.localPosition = new Vector3(fl_AngelObstaclePos + 1f*userControl.getMaxSpeed() * 1.5f,0f,Params.fl_ZPosList[i]);
								go_Obstacle.GetComponent<SpriteRenderer>().sortingLayerName = "Line"+i;
								al_AngelObstacleList.Add(go_Obstacle);
							}

							fl_AngelObstaclePos += 1.5f * userControl.getMaxSpeed() * 1.5f;

							angelObstacleSort = Params.AngelObstacleSort.None;
							break;
						case Params.AngelObstacleSort.MiniFever:
							// The colleague's skill callback goes to SkillEffect. Full rock walls
							// follow at 0.5, 0.75 and 1.0 max speeds, and the cursor ends 1.25 max
							// speeds past the start.
							it_Line = UnityEngine.Random.Range(0,3);
							GameObject go_Colleague = Instantiate(oj_Colleague,tf_Colleagues) as GameObject;
							go_Colleague.GetComponent<ColleagueControl>().setData(Params.UserSort.Devilking,fl_AngelObstaclePos,it_Line,
								delegate(int it_SkillIdx,int it_EffectState) {
									SkillEffect(it_SkillIdx,it_EffectState);
								});
							al_AngelObstacleList.Add(go_Colleague);

							for(int i=0;i<3;i++)
							{
								GameObject go_Obstacle = Instantiate(oj_Rock,tf_Obstacles) as GameObject;
								go_Obstacle.transform.localPosition = new Vector3(fl_AngelObstaclePos + 0.2f*userControl.getMaxSpeed() * 2.5f,0f,Params.fl_ZPosList[i]);
								go_Obstacle.GetComponent<SpriteRenderer>().sortingLayerName = "Line"+i;
								al_AngelObstacleList.Add(go_Obstacle);
								go_Obstacle = Instantiate(oj_Rock,tf_Obstacles) as GameObject;
								go_Obstacle.transform.localPosition = new Vector3(fl_AngelObstaclePos + 0.3f*userControl.getMaxSpeed() * 2.5f,0f,Params.fl_ZPosList[i]);
								go_Obstacle.GetComponent<SpriteRenderer>().sortingLayerName = "Line"+i;
								al_AngelObstacleList.Add(go_Obstacle);
								go_Obstacle = Instantiate(oj_Rock,tf_Obstacles) as GameObject;
								go_Obstacle.transform.localPosition = new Vector3(fl_AngelObstaclePos + 0.4f*userControl.getMaxSpeed() * 2.5f,0f,Params.fl_ZPosList[i]);
								go_Obstacle.GetComponent<SpriteRenderer>().sortingLayerName = "Line"+i;
								al_AngelObstacleList.Add(go_Obstacle);
							}

							fl_AngelObstaclePos += 0.5f * userControl.getMaxSpeed() * 2.5f;

							angelObstacleSort = Params.AngelObstacleSort.None;
							break;
						case Params.AngelObstacleSort.Tunnel:
							it_Line = UnityEngine.Random.Range(0,3);
							GameObject go_Tunnel = Instantiate(oj_Tunnel,tf_Items) as GameObject;
							go_Tunnel.GetComponent<TunnelControl>().setData(fl_AngelObstaclePos,it_Line);
							al_AngelObstacleList.Add(go_Tunnel);

							// The middle factor is the series 1 + r + ... + r^9 with r =
							// 0.8333333, about 5.03. The gap is max speed times the fixed step
							// times about 362, which is about 7.24 max speeds with a 0.02 step.
							float fl_Gap = userControl.getMaxSpeed() * 4f * Time.fixedDeltaTime * ((Mathf.Pow(0.8333333f, 10f) - 1f) / (0.8333333f - 1f)) * 6f * 3;
							// The refill block below fills the stretch from the tunnel to the new
							// cursor. The sort stays Tunnel, and nothing in this method sets it
							// back to None.
							fl_AngelMakeXPos = fl_AngelObstaclePos;
							//배치할 X포지션을 강제로 설정하고 그 시간에 천사장애물의 X포지션을 변경
							fl_AngelObstaclePos += fl_Gap;
							break;
						case Params.AngelObstacleSort.Pigeon:
							it_Line = UnityEngine.Random.Range(0,3);
							GameObject go_Pigeon = Instantiate(oj_Pigeon,tf_Items) as GameObject;
							go_Pigeon.GetComponent<PigeonControl>().setData(fl_AngelObstaclePos,it_Line);
							al_AngelObstacleList.Add(go_Pigeon);

							// The pigeon stretch is 7.5 max speeds long and goes to the refill
							// block, which resets the sort to None when it reaches the cursor.
							float fl_PigeonGap = userControl.getMaxSpeed()*7.5f;
							fl_AngelMakeXPos = fl_AngelObstaclePos;
							fl_AngelObstaclePos += fl_PigeonGap;
							break;
						case Params.AngelObstacleSort.Skill:
							// While this is set, the roll at 47 uses the reduced range. The zone
							// sprite sits on the middle lane, lifted 0.01 on Y.
							fl_SkillPos = fl_AngelObstaclePos;
							GameObject go_SkillZone = Instantiate(oj_SkillZone,tf_Foregrounds) as GameObject;
							go_SkillZone.transform.localPosition = new Vector3(fl_AngelObstaclePos,0.01f,Params.fl_ZPosList[1]);

							int it_NoObstacle = 0;
							// The follow-up pattern depends on the player's skill index. Index 2
							// leaves the sort at Skill and hands its stretch to the refill block,
							// and the others reset it to None.
							switch(userControl.getSkillIdx())
							{
								case 0:
									// One angel per lane half a max speed past the zone. Each
									// angel's first callback passes its value to AddFever, and the
									// second adds a combo of 2.
									fl_AngelObstaclePos += userControl.getMaxSpeed()*0.5f;
									for(int it_EmptyLine=0;it_EmptyLine<3;it_EmptyLine++)
									{
										GameObject go_Angel = Instantiate(oj_Angel,tf_Characters) as GameObject;
										go_Angel.GetComponent<AngelControl>().setData(Params.AngelSort.Angel1,fl_AngelObstaclePos,it_EmptyLine,
											delegate(int it_AddFever) {
												AddFever(it_AddFever);
											},
											delegate() {
												AddCombo(2);
											}
										);
										go_Angel.GetComponent<AngelControl>().setLineIndicator(oj_LineIndicator,tf_LineIndicators);
										al_AngelObstacleList.Add(go_Angel);
									}
									angelObstacleSort = Params.AngelObstacleSort.None;
									break;
								case 1:
									// maxSpeed*8*10/60*0.5 is two thirds of max speed. A full rock
									// wall stands at that distance, with a full angel row the same
									// distance further: at speed 10, +6.67 and +13.33.
									fl_AngelObstaclePos += userControl.getMaxSpeed()*8f*10f/60f*0.5f;
									for(int i=0;i<3;i++)
									{
										GameObject go_Obstacle = Instantiate(oj_Rock,tf_Obstacles) as GameObject;
										go_Obstacle.transform.localPosition = new Vector3(fl_AngelObstaclePos,0f,Params.fl_ZPosList[i]);
										go_Obstacle.GetComponent<SpriteRenderer>().sortingLayerName = "Line"+i;
										al_AngelObstacleList.Add(go_Obstacle);
									}
									fl_AngelObstaclePos += userControl.getMaxSpeed()*8f*10f/60f*0.5f;
									for(int it_EmptyLine=0;it_EmptyLine<3;it_EmptyLine++)
									{
										GameObject go_Angel = Instantiate(oj_Angel,tf_Characters) as GameObject;
										go_Angel.GetComponent<AngelControl>().setData(Params.AngelSort.Angel1,fl_AngelObstaclePos,it_EmptyLine,
											delegate(int it_AddFever) {
												AddFever(it_AddFever);
											},
											delegate() {
												AddCombo(2);
											}
										);
										go_Angel.GetComponent<AngelControl>().setLineIndicator(oj_LineIndicator,tf_LineIndicators);
										al_AngelObstacleList.Add(go_Angel);
									}
									angelObstacleSort = Params.AngelObstacleSort.None;
									break;
								case 2:
									// The refill stretch is three max speeds long. On reaching it
									// the refill sets None and adds one more max speed, because
									// the sort is Skill and not Tunnel.
									fl_AngelMakeXPos = fl_AngelObstaclePos;
									fl_AngelObstaclePos += userControl.getMaxSpeed()*3f;
									break;
								case 3:
									for(int i=0;i<2;i++)
									{
										// Two columns a third of a max speed apart (4/5*50/60/2 =
										// 1/3). Each lane gets a rock or an angel on its own coin
										// flip, so a column can be all rocks.
										fl_AngelObstaclePos += userControl.getMaxSpeed()*4f/5f * 50f/60f/2f;
										for(int j=0;j<3;j++)
										{
											if(UnityEngine.Random.Range(0,2)==0)
											{
												GameObject go_Obstacle = Instantiate(oj_Rock,tf_Obstacles) as GameObject;
												go_Obstacle.transform.localPosition = new Vector3(fl_AngelObstaclePos,0f,Params.fl_ZPosList[j]);
												go_Obstacle.GetComponent<SpriteRenderer>().sortingLayerName = "Line"+j;
												al_AngelObstacleList.Add(go_Obstacle);
											}
											else
											{
												GameObject go_Angel = Instantiate(oj_Angel,tf_Characters) as GameObject;
												go_Angel.GetComponent<AngelControl>().setData(Params.AngelSort.Angel1,fl_AngelObstaclePos,j,
													delegate(int it_AddFever) {
														AddFever(it_AddFever);
													},
													delegate() {
														AddCombo(2);
													}
												);
												go_Angel.GetComponent<AngelControl>().setLineIndicator(oj_LineIndicator,tf_LineIndicators);
												al_AngelObstacleList.Add(go_Angel);
											}
										}
									}
									angelObstacleSort = Params.AngelObstacleSort.None;
									break;
								case 4:
									// Same layout as index 0.
									fl_AngelObstaclePos += userControl.getMaxSpeed()*0.5f;
									for(int it_EmptyLine=0;it_EmptyLine<3;it_EmptyLine++)
									{
										GameObject go_Angel = Instantiate(oj_Angel,tf_Characters) as GameObject;
										go_Angel.GetComponent<AngelControl>().setData(Params.AngelSort.Angel1,fl_AngelObstaclePos,it_EmptyLine,
											delegate(int it_AddFever) {
												AddFever(it_AddFever);
											},
											delegate() {
												AddCombo(2);
											}
										);
										go_Angel.GetComponent<AngelControl>().setLineIndicator(oj_LineIndicator,tf_LineIndicators);
										al_AngelObstacleList.Add(go_Angel);
									}
									angelObstacleSort = Params.AngelObstacleSort.None;
									break;
								case 5:
									// Int Range excludes its upper bound, so the angel lane is 0
									// or 1. Three columns sit a fixed 2.5 units apart, not scaled
									// by speed, with rocks on the other lanes.
									it_NoObstacle = UnityEngine.Random.Range(0,2);
									for(int i=0;i<3;i++)
									{
										fl_AngelObstaclePos += 2.5f;
										for(int j=0;j<3;j++)
										{
											if(j==it_NoObstacle)
											{
												GameObject go_Angel = Instantiate(oj_Angel,tf_Characters) as GameObject;
												go_Angel.GetComponent<AngelControl>().setData(Params.AngelSort.Angel1,fl_AngelObstaclePos,j,
													delegate(int it_AddFever) {
														AddFever(it_AddFever);
													},
													delegate() {
														AddCombo(2);
													}
												);
												go_Angel.GetComponent<AngelControl>().setLineIndicator(oj_LineIndicator,tf_LineIndicators);
												al_AngelObstacleList.Add(go_Angel);
											}
											else
											{
												GameObject go_Obstacle = Instantiate(oj_Rock,tf_Obstacles) as GameObject;
												go_Obstacle.transform.localPosition = new Vector3(fl_AngelObstaclePos,0f,Params.fl_ZPosList[j]);
												go_Obstacle.GetComponent<SpriteRenderer>().sortingLayerName = "Line"+j;
												al_AngelObstacleList.Add(go_Obstacle);
											}
										}
									}
									angelObstacleSort = Params.AngelObstacleSort.None;
									break;
								case 6:
									for(int i=0;i<3;i++)
									{
										// Three full angel rows half a max speed apart, nine
										// angels in all. Indexes 6 and 7 share this layout.
										fl_AngelObstaclePos += userControl.getMaxSpeed()*0.5f;
										for(int j=0;j<3;j++)
										{
											GameObject go_Angel = Instantiate(oj_Angel,tf_Characters) as GameObject;
											go_Angel.GetComponent<AngelControl>().setData(Params.AngelSort.Angel1,fl_AngelObstaclePos,j,
												delegate(int it_AddFever) {
													AddFever(it_AddFever);
												},
												delegate() {
													AddCombo(2);
												}
											);
											go_Angel.GetComponent<AngelControl>().setLineIndicator(oj_LineIndicator,tf_LineIndicators);
											al_AngelObstacleList.Add(go_Angel);
										}
									}
									angelObstacleSort = Params.AngelObstacleSort.None;
									break;
								case 7:
									for(int i=0;i<3;i++)
									{
										fl_AngelObstaclePos += userControl.getMaxSpeed()*0.5f;
										for(int j=0;j<3;j++)
										{
											GameObject go_Angel = Instantiate(oj_Angel,tf_Characters) as GameObject;
											go_Angel.GetComponent<AngelControl>().setData(Params.AngelSort.Angel1,fl_AngelObstaclePos,j,
												delegate(int it_AddFever) {
													AddFever(it_AddFever);
												},
												delegate() {
													AddCombo(2);
												}
											);
											go_Angel.GetComponent<AngelControl>().setLineIndicator(oj_LineIndicator,tf_LineIndicators);
											al_AngelObstacleList.Add(go_Angel);
										}
									}
									angelObstacleSort = Params.AngelObstacleSort.None;
									break;
								case 8:
									// Same layout as index 1.
									fl_AngelObstaclePos += userControl.getMaxSpeed()*8f*10f/60f*0.5f;
									for(int i=0;i<3;i++)
									{
										GameObject go_Obstacle = Instantiate(oj_Rock,tf_Obstacles) as GameObject;
										go_Obstacle.transform.localPosition = new Vector3(fl_AngelObstaclePos,0f,Params.fl_ZPosList[i]);
										go_Obstacle.GetComponent<SpriteRenderer>().sortingLayerName = "Line"+i;
										al_AngelObstacleList.Add(go_Obstacle);
									}
									fl_AngelObstaclePos += userControl.getMaxSpeed()*8f*10f/60f*0.5f;
									for(int it_Empty=0;it_Empty<3;it_Empty++)
									{
										GameObject go_Angel = Instantiate(oj_Angel,tf_Characters) as GameObject;
										go_Angel.GetComponent<AngelControl>().setData(Params.AngelSort.Angel1,fl_AngelObstaclePos,it_Empty,
											delegate(int it_AddFever) {
												AddFever(it_AddFever);
											},
											delegate() {
												AddCombo(2);
											}
										);
										go_Angel.GetComponent<AngelControl>().setLineIndicator(oj_LineIndicator,tf_LineIndicators);
										al_AngelObstacleList.Add(go_Angel);
									}
									angelObstacleSort = Params.AngelObstacleSort.None;
									break;
								case 9:
									// The chosen lane, 0 or 1, gets a rock and the other two get
									// angels. The three columns are 0.375 max speeds apart.
									it_NoObstacle = UnityEngine.Random.Range(0,2);
									for(int i=0;i<3;i++)
									{
										fl_AngelObstaclePos += userControl.getMaxSpeed()*3f/4f * 0.5f;
										for(int j=0;j<3;j++)
										{
											if(j==it_NoObstacle)
											{
												GameObject go_Obstacle = Instantiate(oj_Rock,tf_Obstacles) as GameObject;
												go_Obstacle.transform.localPosition = new Vector3(fl_AngelObstaclePos,0f,Params.fl_ZPosList[j]);
												go_Obstacle.GetComponent<SpriteRenderer>().sortingLayerName = "Line"+j;
												al_AngelObstacleList.Add(go_Obstacle);
											}
											else
											{
												GameObject go_Angel = Instantiate(oj_Angel,tf_Characters) as GameObject;
												go_Angel.GetComponent<AngelControl>().setData(Params.AngelSort.Angel1,fl_AngelObstaclePos,j,
													delegate(int it_AddFever) {
														AddFever(it_AddFever);
													},
													delegate() {
														AddCombo(2);
													}
												);
												go_Angel.GetComponent<AngelControl>().setLineIndicator(oj_LineIndicator,tf_LineIndicators);
												al_AngelObstacleList.Add(go_Angel);
											}
										}
									}
									angelObstacleSort = Params.AngelObstacleSort.None;
									break;
							}
							break;
						case Params.AngelObstacleSort.Fever:
							// Fever spawns nothing and leaves the sort at Fever, so this branch
							// starts nothing new until the sort is changed.
							break;
					}
					// Returning here stops the refill block from also placing a column in the same
					// call.
					return;
				}
			}
		}
		//배치할 X포지션을 강제로 설정했을때 그위치부터 다시 배치하는 로직
		if(fl_AngelMakeXPos != -1f)
		{
			// Refill places one column per call once its cursor is within 10 units of the player,
			// and it also skips the last section.
			if(fl_AngelMakeXPos < userControl.transform.localPosition.x + 10f)
			{
				//마지막 구간은 제외
				if(userControl.transform.localPosition.x < stageData.it_MapCount*20f-20f)
				{
					// Each column is half a max speed past the last, with a rock or an angel per
					// lane on a coin flip.
					fl_AngelMakeXPos += userControl.getMaxSpeed()*0.5f;

					for(int i=0;i<3;i++)
					{
						if(UnityEngine.Random.Range(0,2)==0)
						{
							GameObject go_Obstacle = Instantiate(oj_Rock,tf_Obstacles) as GameObject;
							go_Obstacle.transform.localPosition = new Vector3(fl_AngelMakeXPos,0f,Params.fl_ZPosList[i]);
							go_Obstacle.GetComponent<SpriteRenderer>().sortingLayerName = "Line"+i;
							al_AngelObstacleList.Add(go_Obstacle);
						}
						else
						{
							GameObject go_Angel = Instantiate(oj_Angel,tf_Characters) as GameObject;
							go_Angel.GetComponent<AngelControl>().setData(Params.AngelSort.Angel1,fl_AngelMakeXPos,i,
								delegate(int it_AddFever) {
									AddFever(it_AddFever);
								},
								delegate() {
									AddCombo(2);
								}
							);
							go_Angel.GetComponent<AngelControl>().setLineIndicator(oj_LineIndicator,tf_LineIndicators);
							al_AngelObstacleList.Add(go_Angel);
						}
					}

					// Refill stops once its cursor reaches the pattern cursor. A pigeon at P with
					// speed 10 gets fifteen columns, P+5 to P+75, and the pattern cursor then
					// moves to P+85.
					if(fl_AngelMakeXPos >= fl_AngelObstaclePos)
					{
						fl_AngelMakeXPos = -1f;

						// A tunnel keeps its sort and gets no extra space.
						if(angelObstacleSort != Params.AngelObstacleSort.Tunnel)
						{
							//이걸 하고 일반장애물이 바로시작되는것 방지용
							angelObstacleSort = Params.AngelObstacleSort.None;
							fl_AngelObstaclePos += userControl.getMaxSpeed();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Outside bonus, the manhole cursor is a distance summed over stages, except in Boss mode. In
	/// bonus, a separate cursor runs and each lane is recorded for MakeMoney.
	/// </summary>
	public void MakeManhole()//여기에 맨홀 로직
	{
		if(!bl_Bonus)
		{
			// The stage offset it_CurrentStage*mapCount*20, zero for Boss, turns player X into the
			// summed distance, with a lookahead of 10. The manhole is placed at the advanced
			// cursor, not at the value that triggered it.
			if(userControl.getXPos()+(gameSort==Params.GameSort.Boss?0:(it_CurrentStage*stageData.it_MapCount*20f))+10 > fl_NextManholeXPos)
			{
				GameObject go_Manhole = Instantiate(oj_Manhole,tf_Items) as GameObject;
				if(weatherSort == Params.WeatherSort.Rain && !(gameSort == Params.GameSort.Boss && it_CurrentStage == 1))//비올때 맨홀 종류를 확률로 정함
				{
					// One in three is Electric and the rest are Lightning. The rain rule is
					// skipped on boss stage 1.
					go_Manhole.GetComponent<ManholeControl>().setManholeSort(UnityEngine.Random.Range(0,3)==0?ManholeControl.ManholeSort.Electric:ManholeControl.ManholeSort.Lightning);
					//만랩캐릭터 이전에 사람이 있으면 해당캐릭터와 의상의 폭 + 최소간격만큼 생성 시작
					if(pc_Before != null)
					{
						// Starting from pc_Before's X and stepping by fl_PeopleGap, each try takes
						// d, the distance from player to that point less half the gap. It sets the
						// cursor to d*v/(2.2+v) past the player's X, the part of d the player
						// covers when closing at v+2.2. It repeats until the cursor is at least 10
						// past its old value.
						float fl_NowManhole = fl_NextManholeXPos;
						float fl_PeopleXPos = pc_Before.transform.localPosition.x;
						while(fl_NextManholeXPos - fl_NowManhole < 10f)
						{
							fl_NextManholeXPos = (fl_PeopleXPos - userControl.transform.localPosition.x - stageData.fl_PeopleGap/2f)
							*userControl.getMaxSpeed() / (2.2f + userControl.getMaxSpeed()) + userControl.getXPos();//계산
							fl_PeopleXPos+=stageData.fl_PeopleGap;
						}
					}
					else
						fl_NextManholeXPos += 10f;//사람이 없으면 최소간격만큼 생성
					//만랩캐릭터 이전에 사람이 있으면 해당캐릭터와 의상의 폭 + 최소간격만큼 생성 끝
				}
				else if(gameSort == Params.GameSort.Versus)
					fl_NextManholeXPos += 130f;
				else if(gameSort == Params.GameSort.Normal || gameSort == Params.GameSort.Boss)
					fl_NextManholeXPos += UnityEngine.Random.Range(70f,200f);

				// Subtracting the offset gives stage-local X, and the lane is random 0–2. With no
				// rain and a sort other than Versus, Normal or Boss, the cursor does not move.
				go_Manhole.GetComponent<ManholeControl>().setData(fl_NextManholeXPos-(gameSort==Params.GameSort.Boss?0:(it_CurrentStage*stageData.it_MapCount*20f)),UnityEngine.Random.Range(0,3));
			}
		}
		else
		{
			//7초정도의 캐릭터 속도마다 생성
			float fl_Gap = userControl.getMaxSpeed()*2.5f*1.5f*1.3f*1.5f;
			// The gap is 7.3125 max speeds, 73.125 at speed 10. A zero cursor means not started,
			// so bonus manholes sit at 0.3, 1.3, 2.3 … gaps.
			if(fl_NextBonusManholeXPos == 0f)
				fl_NextBonusManholeXPos = fl_Gap*0.3f;
			// Spawns up to two gaps ahead of the player.
			if(userControl.getXPos() >= fl_NextBonusManholeXPos - fl_Gap*2f)
			{
				GameObject go_Manhole = Instantiate(oj_BonusManhole,tf_BonusItems) as GameObject;
				int it_Line = UnityEngine.Random.Range(0,3);
				// Lanes are stored in spawn order. MakeMoney reads entry i as the lane of the i-th
				// bonus manhole.
				al_BonusMoneyList.Add(it_Line);
				go_Manhole.GetComponent<ManholeControl>().setData(fl_NextBonusManholeXPos,it_Line);
				fl_NextBonusManholeXPos += fl_Gap;
			}
		}
	}

	/// <summary>
	/// Lays one coin every 3 units, 10 units ahead of the player, along the recorded bonus manhole
	/// lanes. it_BonusManholeIndex tracks which manhole's stretch the coins are in.
	/// </summary>
	public void MakeMoney()
	{
		//7초정도의 캐릭터 속도마다 생성
		float fl_Gap = userControl.getMaxSpeed()*2.5f*1.5f*1.3f*1.5f;
		// A zero cursor means not started, so the first coin is at X=3.
		if(fl_NextMoneyXPos == 0f)
			fl_NextMoneyXPos = 3f;
		if(userControl.getXPos() >= fl_NextMoneyXPos - 10f)
		{
			GameObject go_Money = Instantiate(oj_Money,tf_BonusItems) as GameObject;
			int it_Line = 0;
			float fl_Height = 0f;
			// With no manhole recorded yet, the coin goes on a random lane at ground height.
			if(al_BonusMoneyList.Count == 0)
			{
				it_Line = UnityEngine.Random.Range(0,3);
				go_Money.GetComponent<MoneyControl>().setData(0,fl_NextMoneyXPos,fl_Height,it_Line);
			}
			else if(fl_NextMoneyXPos < (it_BonusManholeIndex+1)*fl_Gap + 0.3f*fl_Gap && fl_NextMoneyXPos > (it_BonusManholeIndex+1)*fl_Gap - 0.7f*fl_Gap)//돈이 곡선상으로 이동해서 이전보너스맨홀내부로 들어갈때
			{
				//프레임마다 진행도를 구한뒤 진행도마다 높이를 구함
				float fl_Advance = (fl_NextMoneyXPos-((it_BonusManholeIndex+1)*fl_Gap - 0.7f*fl_Gap))/(userControl.getMaxSpeed()*2.5f*1.5f);
				fl_Height = Params.v2_ManholeSpeed.y*fl_Advance + -10f*fl_Advance*fl_Advance;
				if(fl_Height <= 0f)
					fl_Height = 0f;
				// The arcing coin keeps manhole i's lane, and a second ground coin at the same X
				// goes on a random lane.
				it_Line = (int)al_BonusMoneyList[it_BonusManholeIndex];
				go_Money.GetComponent<MoneyControl>().setData(0,fl_NextMoneyXPos,fl_Height,it_Line);
				go_Money = Instantiate(oj_Money,tf_BonusItems) as GameObject;
				fl_Height = 0f;
				it_Line = UnityEngine.Random.Range(0,3);
				go_Money.GetComponent<MoneyControl>().setData(0,fl_NextMoneyXPos,fl_Height,it_Line);
			}
			else if(fl_NextMoneyXPos > (it_BonusManholeIndex+1)*fl_Gap + 0.3f*fl_Gap)//다음 보너스맨홀 돈이 나오는 곡선처리
			{
				// Past manhole i+1 the index moves up by one per call. Reading that entry relies
				// on MakeManhole having recorded it.
				it_BonusManholeIndex++;
				it_Line = (int)al_BonusMoneyList[it_BonusManholeIndex];
				go_Money.GetComponent<MoneyControl>().setData(0,fl_NextMoneyXPos,fl_Height,it_Line);
			}
			else//그외 돈
			{
				// Coins at or before manhole i's X, or exactly on a bound, stay on its lane at
				// ground level.
				it_Line = (int)al_BonusMoneyList[it_BonusManholeIndex];
				go_Money.GetComponent<MoneyControl>().setData(0,fl_NextMoneyXPos,fl_Height,it_Line);
			}
			fl_NextMoneyXPos += 3f;
		}
	}

	/// <summary>
	/// Runs only on stages marked FallingRock. It drops a three-lane rock line at fl_BeforeRockPos
	/// and sets the player's rock-crash state from that cursor's distance to the player.
	/// </summary>
	public void MakeFallingRock()
	{
		if(en_StageList[it_CurrentStage] == Params.Stage.FallingRock)
		{
			// A cursor more than 3 units ahead sets crash, and this is applied again on every call
			// while it holds.
			if(fl_BeforeRockPos - userControl.transform.localPosition.x > 3f)
			{
				userControl.setRockCrash(true);
			}
			else
			{
				if(userControl.isRockCrash())
				{
					// Crash clears only once the player is more than 2 units past the cursor, and
					// no rocks drop meanwhile.
					if(userControl.transform.localPosition.x - fl_BeforeRockPos > 2f)
						userControl.setRockCrash(false);
				}
				else if(Time.fixedTime - fl_BeforeRockTime > 0.25f)//0.25초마다
				{
					// The step is 0.25 s at max speed plus 5%. At speed 10 that is 2.625 units per
					// drop against 2.5 travelled, so the lead grows 0.125 per drop.
					fl_BeforeRockPos += userControl.getMaxSpeed()*0.25f*1.05f;
					GameObject go_Rock = Instantiate(oj_FallingRock,tf_Obstacles) as GameObject;
					go_Rock.GetComponent<FallingRockControl>().setData(fl_BeforeRockPos,0);
					go_Rock = Instantiate(oj_FallingRock,tf_Obstacles) as GameObject;
					go_Rock.GetComponent<FallingRockControl>().setData(fl_BeforeRockPos,1);
					go_Rock = Instantiate(oj_FallingRock,tf_Obstacles) as GameObject;
					go_Rock.GetComponent<FallingRockControl>().setData(fl_BeforeRockPos,2);
					// Taking the time after spawning keeps drops at least 0.25 s of fixed time
					// apart.
					fl_BeforeRockTime = Time.fixedTime;
				}
			}
		}
	}
}
