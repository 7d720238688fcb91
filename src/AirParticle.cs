using UnityEngine;

public class AirParticle : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}

	void Start () {
	}
}
