/*
 * Holds shared static tuning values for star counts and a shader color property name.
 */
using UnityEngine;

public class Macros {
	public static int smallStarBaseNum =1;
	public static int bigStarBaseNum = 10;



	public static string ColorPropertyName ="_ColorMultiply";

	public static int blackStarNum = -20;
}
