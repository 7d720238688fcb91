/*
 * Plays an endless squash-and-stretch pulse on its object: tall-narrow, then wide-short, twice,
 * 0.2 seconds per eased step, then a 0.75-second pause before it repeats.
 */
using UnityEngine;
public class AlertAni : MonoBehaviour {

    private Vector3 oriScale;

    void Start () {
        // Each step scales from this start scale, so (2,2,1) becomes (1.6,2.4,1), then
        // (2.4,1.6,1).
        oriScale = transform.localScale;
        ZENNEMEXUtils.nodeIt(gameObject).runAction(

                                                               CCSequence.actions(CCEaseIn.act(CC3ScaleTo.act(0.2f, Vector3.Scale(oriScale,new Vector3(0.8f,1.2f,1f)))),
                                                               CCEaseOut.act(CC3ScaleTo.act(0.2f, Vector3.Scale(oriScale,new Vector3(1.2f,0.8f,1f)))),
                                                               CCEaseIn.act(CC3ScaleTo.act(0.2f, Vector3.Scale(oriScale,new Vector3(0.8f,1.2f,1f)))),
                                                               CCEaseOut.act(CC3ScaleTo.act(0.2f, Vector3.Scale(oriScale,new Vector3(1.2f,0.8f,1f)))),CCDelayTime.act(0.75f)).repeatForever()
                                              );
        
    }

}
