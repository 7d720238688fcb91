/// <summary>
/// One costs row: a type plus five costs in a preallocated array.
/// </summary>
public class BeanCosts {
	public int type;
	public int[] cost = new int[5];
}
