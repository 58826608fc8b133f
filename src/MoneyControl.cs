/// <summary>
/// A coin of the bonus stage, at its height over a lane.
/// </summary>
public class MoneyControl : LineControl {
	public int it_MoneySort;

	public void setData(int it_MoneySort, float fl_XPos, float fl_Height, int it_Line) {
		this.it_MoneySort = it_MoneySort;
		setPosition (fl_XPos, fl_Height, it_Line);
	}
}
