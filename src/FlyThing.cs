/*
 * Drives one flying creature ahead of the player, with UIScene.flyingThing as the shared slot that
 * keeps a single instance and that collision clears. The creature waits until the player is within
 * 2.5 units in z, then chains random rotation patterns through addNextMove, each ending in a
 * callback to it. Meanwhile Update pushes it forward in z at a speed set by its lead over the
 * player and by occasional sprints.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyThing : CC3Node, ICollisionWithPlayer {
    /// <summary>
    /// Clears the shared slot before destroying itself so a later instance can register; always
    /// returns true.
    /// </summary>
    public bool collision(GameObject go, EColiNodeType type) {
        UIScene.INSTANCE.flyingThing = null;
        GameObject.Destroy(this.gameObject);

        return true;
    }

    /// <summary>
    /// Weights per pattern; a chosen index is cast to EFlyPattern, so entry order must follow the
    /// enum. Times and amounts are read at index 0 for Circle and 1 for Wave, and index 2 (time
    /// only) for Straight.
    /// </summary>
    public List<int> flyPatternsChance;

    public List<float> flyPatternsTime;

    public List<float> flyPatternsAmount;

    public float randomMoveAmountRatio = 0;
    /// <summary>
    /// z lead thresholds: at or beyond x the speed is 0.1 of moveSpeedScalor, from y up to x it is
    /// 0.6, below y it is full or sprint speed.
    /// </summary>
    public Vector2 WaitSlowDis;

    public float sprintTime;

    public GameObject flyThing;
    private int sum;

    public float sprintChancePerSec;

	// Use this for initialization
    void Start() {
        // A second instance destroys itself, keeping at most one registered.
        if (UIScene.INSTANCE.flyingThing != null) {
            Destroy(this.gameObject);
            return;
        } else {
            this.transform.SetParent(UIScene.INSTANCE.flyingThingContainer.transform, false);
            UIScene.INSTANCE.flyingThing = this.gameObject;
        }

        for (int i = 0; i < this.flyPatternsChance.Count; i++) {
            this.sum += this.flyPatternsChance[i];
        }

        // Moves the child to distance 0.7 along its current direction in the xy plane.
        Vector3 s = Vector3.Normalize(this.flyThing.transform.localPosition) * 0.7f;

        this.flyThing.transform.localPosition = new Vector3(s.x, s.y, 0);
        ZENNEMEXUtils.nodeIt(flyThing).runAction(CC3Animate.actionWithAnimateName("owlstay").repeatForever());
    }

    private int frameCount;

    /// <summary>
    /// Every pattern ends with a CCCallFunc naming this method, so once started the moves chain
    /// indefinitely; only the first call swaps the idle animation for the flying loop.
    /// </summary>
    public void addNextMove() {

        if (!isMoveBegin) {
            ZENNEMEXUtils.nodeIt(flyThing).stopAllActions();
            ZENNEMEXUtils.nodeIt(flyThing).runAction(CC3Animate.actionWithAnimateName("owlfly").repeatForever());
        }

        isMoveBegin = true;

        EFlyPattern flyPattern = (EFlyPattern)ZENNEMEXUtils.caculateWeight_ListOfWeight_withSum(this.flyPatternsChance, this.sum);

        if (flyPattern == EFlyPattern.Circle) {
            float amount = this.flyPatternsAmount[0];

            // e.g. amount 90 with ratio 0.2 becomes a value between 81 and 99, then a random sign
            // picks the turn direction.
            amount = amount + amount * UnityEngine.Random.Range(-randomMoveAmountRatio / 2.0f, randomMoveAmountRatio / 2.0f);

            amount = amount * Mathf.Sign(UnityEngine.Random.Range(-1.0f, 1.0f));

            this.runAction(
                CCEaseInOut.act(CC3RotateBy.act(this.flyPatternsTime[0], new Vector3(0, 0, amount))),
                CCCallFunc.act(this, "addNextMove")
            );

        } else if (flyPattern == EFlyPattern.Wave) {

            float amount = this.flyPatternsAmount[1];

            amount = amount + amount * UnityEngine.Random.Range(-randomMoveAmountRatio / 2.0f, randomMoveAmountRatio / 2.0f);

            amount = amount * Mathf.Sign(UnityEngine.Random.Range(-1.0f, 1.0f));

            // Wave turns out and back by the same amount, each half taking half the time, ending
            // at its starting angle.
            this.runAction(
                CCEaseInOutSine.act(CC3RotateBy.act(this.flyPatternsTime[1] / 2f, new Vector3(0, 0, amount))),
                CCEaseInOutSine.act(CC3RotateBy.act(this.flyPatternsTime[1] / 2f, new Vector3(0, 0, -amount))),
                CCCallFunc.act(this, "addNextMove")
            );

        } else if (flyPattern == EFlyPattern.Straight) {
            this.runAction(
                CCDelayTime.actionWithDuration(this.flyPatternsTime[2]), 
                CCCallFunc.act(this, "addNextMove"));
        }
    }

    public float moveSpeedScalor = 1.0f;

    private bool isSprint;

    private bool isMoveBegin;

    private float currentSpeedScalor;

    private float dif;
	// Update is called once per frame
    void Update() {
        dif = this.transform.position.z - UIScene.INSTANCE.mainCharacter.transform.position.z;

        // Before the first move only the lead is measured; dropping below 2.5 starts the chain and
        // skips movement for that frame.
        if (dif < 2.5 && !this.isMoveBegin) {
            this.addNextMove();
            return;
        } else if (this.isMoveBegin) {
            // Zeroes the child's world rotation so it stays upright while this node rotates.
            this.flyThing.transform.eulerAngles = Vector3.zero;
        } else {
            return;
        }

        currentSpeedScalor = this.moveSpeedScalor;

        if (dif >= WaitSlowDis.x) {
            currentSpeedScalor = 0.1f * moveSpeedScalor;
        } else if (dif >= WaitSlowDis.y) {
            currentSpeedScalor = 0.6f * moveSpeedScalor;
        } else {
            // Falling behind the player forces a sprint; sprint speed is 1.5 times the camera's z
            // speed relative to the base speed.
            if (dif < 0) {
                this.beginSprint();
            }

            if (this.isSprint) {
                currentSpeedScalor = 1.5f * UIScene.INSTANCE.mainNavCamera.constantSpeed.z / UIScene.INSTANCE.baseMovingSpeed;
            }
        }

        // dif is reused as this frame's z step.
        dif = UIScene.INSTANCE.baseMovingSpeed * currentSpeedScalor * UIScene.INSTANCE.mainNavCamera.cameraMoveSpeedFactor.z * UIScene.gamePlayDeltaTime;
        this.transform.position = this.transform.position + new Vector3(0, 0, dif);

        frameCount++;

        // The sprint roll happens every 60 frames outside a sprint, treating 60 frames as one
        // second.
        if (frameCount % 60 == 0 && !this.isSprint) {
            float f = UnityEngine.Random.Range(0.0f, 1.0f);
            if (f < sprintChancePerSec) {
                beginSprint();
            }
        }

        // beginSprint resets frameCount to 1, so e.g. with sprintTime 2 the sprint ends when
        // frameCount reaches 120.
        if (frameCount % (int)(this.sprintTime * 60) == 0) {
            isSprint = false;
        }
    }

    private void beginSprint() {
        this.isSprint = true;
        this.frameCount = 1;
        Debug.Log("beginSprint!");
    }
}
