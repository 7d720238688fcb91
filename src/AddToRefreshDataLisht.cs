/*
 * Registers its own GameObject in the scene's star refresh list on start.
 */
using UnityEngine;

public class AddToRefreshDataLisht : MonoBehaviour {
    void Start(){
        UIScene.INSTANCE.allStarNeedsRefresh.Add(this.gameObject);
    }
}
