/// <summary>
/// A manhole in a lane of the GoToWork stage; in rain it is electric or lightning.
/// </summary>
public class ManholeControl : LineControl {
	public ManholeSort manholeSort = ManholeSort.Normal;

	public enum ManholeSort { Normal, Electric, Lightning }

	public void setManholeSort(ManholeSort manholeSort) {
		this.manholeSort = manholeSort;
	}
}
