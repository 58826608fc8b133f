/// <summary>
/// A coin of the bonus stage, at its height over a lane.
/// </summary>
public class MoneyControl : LineControl {
	public void setData(int it_MoneySort, float fl_XPos, float fl_Height, int it_Line) {
		setPosition (fl_XPos, fl_Height, it_Line);
	}
}
