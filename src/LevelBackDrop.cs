/*
 * Awake stores this component in static INSTANCE; a later Awake overwrites it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelBackDrop : MonoBehaviour {
	public static LevelBackDrop INSTANCE;
	public GameObject mainUiBackDrop;
	public List<GameObject> allBackDrops;
	void Awake(){
		INSTANCE = this;
	}
}
