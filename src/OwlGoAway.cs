/*
 * Once the object's world z passes 15.59, shrinks it to 0.01 scale over 1 s and then destroys it.
 * At that moment it also fades SkyWheel and the wings loop.
 */
using UnityEngine;

public class OwlGoAway : MonoBehaviour
{
    bool isGoingAway;
	void Update () 
    {
        if (transform.position.z > 15.59f && !isGoingAway)
        {
            // The flag makes the trigger fire only once, even though z stays past the threshold.
            isGoingAway = true;
            ZENNEMEXUtils.nodeIt(gameObject).runAction(new CCActions[] { 
                
               CC3ScaleTo.act(1,new Vector3(0.01f,0.01f,0.01f)),
                CCCallFunc.act(this,"destr")
            
            });
            SkyWheel.INSTANCE.fadeAway();
            SoundManager_JW.getInstance().fadeOutLoopedSound("wings");
        }
	}
    public void destr()
    {
        Destroy(gameObject);
    }
}
