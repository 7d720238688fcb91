/*
 * A bird that sits still until the main character comes within triggerDis in z. It then flies off
 * along moveDistance, optionally with a sound, fades out and destroys itself.
 */
using UnityEngine;

public class BirdFlyAni : CC3Node {

    private Animator owlAnitor;

    public float triggerDis = 1.5f;
    
    public float flyTime = 5;

    public Vector3 moveDistance;

    public bool willMakeSound;

    private bool isTriggered;

	// Use this for initialization
	void Start () {
	    owlAnitor = GetComponent<Animator>();
        owlAnitor.SetBool("stay", true);
	}
	
	// Update is called once per frame
	void Update () {
        // The trigger fires only once.
        if (!isTriggered){
            if (transform.position.z - UIScene.INSTANCE.mainCharacter.transform.position.z < triggerDis)
            {
                isTriggered = true;
                float delay = Random.Range(0, 0.8f);
                // Three parallel timelines share one random delay. For example, with delay 0.3 and
                // flyTime 5, the bird moves from 0.3 to 5.3 seconds, rotates level and starts
                // flapping at 0.3, and fades from 4.8, so the half-second fade ends as the move
                // finishes and the object is destroyed.
                this.runAction(CCDelayTime.act(delay), CCEaseIn.act(CC3MoveTo.act(flyTime, transform.localPosition + moveDistance)), CCCallFunc.act(this, "flyFinised"));
                this.runAction(CCDelayTime.act(delay), CCCallFunc.act(this, "beginToFly"), CCEaseInOut.act(CC3RotateTo.act(0.4f, Vector3.zero)));
                this.runAction(CCDelayTime.act(delay + flyTime - 0.5f), CCCallFunc.act(this, "fadeAway"));
            }
        }
	}

    public void beginToFly()
    {
        // Clearing "stay" lets the animator leave its perched state.
        owlAnitor.SetBool("stay", false);
        if (willMakeSound){
            SoundManager_JW.getInstance().playConcurrent("birdsgroup");
        }
    }

    public void fadeAway(){
        ZENNEMEXUtils.fadeOutThings_dur(this, 0.5f, false);
    }

    public void flyFinised()
    {
        Destroy(this.gameObject);

    }

}
