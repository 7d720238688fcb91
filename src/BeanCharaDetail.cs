/// <summary>
/// One character.txt row: the character's file and name, its cost level and its discount.
/// </summary>
public class BeanCharaDetail {
	public string fileName;
	public string charaName;
	public int colstLevel;
	public float discount;
}
