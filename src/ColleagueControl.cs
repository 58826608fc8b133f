/// <summary>
/// A colleague in a lane: the runner that reaches it there starts its skill (state 1), which ends
/// (state 0) once the runner is past the rows that the MiniFever wave puts behind it.
/// </summary>
public class ColleagueControl : LineControl {
	public int it_SkillIdx;
	private int it_EffectState = -1;
	private OnSkillEffect onSkillEffect;

	public void setData(Params.UserSort userSort, float fl_XPos, int it_Line, OnSkillEffect onSkillEffect) {
		this.onSkillEffect = onSkillEffect;
		setPosition (fl_XPos, 0f, it_Line);
	}

	void FixedUpdate () {
		if (it_EffectState == -1 && isReached ()) {
			it_EffectState = 1;
			onSkillEffect (it_SkillIdx, it_EffectState);
		} else if (it_EffectState == 1 && UserControl.userControl.getXPos () > transform.localPosition.x + 0.5f * UserControl.userControl.getMaxSpeed () * 2.5f) {
			it_EffectState = 0;
			onSkillEffect (it_SkillIdx, it_EffectState);
		}
	}

	public delegate void OnSkillEffect(int it_SkillIdx, int it_EffectState);
}
