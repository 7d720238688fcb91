/*
 * Holds one shop entry's index, name and description keys, and star cost.
 */
using UnityEngine;

public class ShopDetail : CC3Node {

	public int index=0;
	
	public string itemname;
	public string des;
	public int cost;
	
	
}
