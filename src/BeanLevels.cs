/// <summary>
/// Holds one levels.txt row; chapter and part place it in Config.levels.
/// </summary>
public class BeanLevels {
	public int ids;
	public string file;
	public int chapter;
	public int part;
	public int difficulty;
	public int chance;
	public int partLevelNum;
}
