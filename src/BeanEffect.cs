/// <summary>
/// Holds one effects-table row; the four string fields keep the raw cell text.
/// </summary>
public class BeanEffect : NSObject {
	public int id_;
	public string plists;
	public string scales;
	public string xShifts;
	public string yShifts;

	public static BeanEffect alloc() {
		return new BeanEffect();
	}

	public BeanEffect init() {
		return this;
	}
}
