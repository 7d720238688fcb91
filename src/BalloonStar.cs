/*
 * A balloon carrying a star. When it is hit, the balloon pops, the star is forced into its eaten
 * sequence, and the whole object is destroyed once that sequence reports back.
 */
using UnityEngine;

public class BalloonStar : CC3Node
{
    public GameObject boomPar;

    public GameObject star;

    public GameObject balloon;

    public Mesh breakBalloonMesh;

    private bool isBroke = false;

    private FakePerspectiveScalor fp;

    // Use this for initialization
    void Start()
    {
        fp = GetComponentInParent<FakePerspectiveScalor>();
    }

    public void breakBalloon()
    {
        // Popping happens once, so repeated hits do nothing.
        if (isBroke) return;
        isBroke = true;
        stopAllActions();
        // Without a balloon, the method returns here and the star is left untouched.
        if (balloon == null) return;
        boomPar.SetActive(true);
        balloon.GetComponent<MeshFilter>().mesh = breakBalloonMesh;
        ZENNEMEXUtils.nodeIt(balloon).stopAllActions();

        ZENNEMEXUtils.nodeIt(balloon).runAction(CCEaseOut.act(CC3ScaleBy.actionWithDuration_scaleBy(0.3f, new Vector3(2f, 2f, 2f))));
        // Fades the balloon's colour multiplier to zero alpha over 0.3 seconds, then calls
        // aniFinished to hide it.
        MaterialTintTo a = balloon.AddComponent<MaterialTintTo>();
        a.beginAction(balloon.GetComponent<MeshRenderer>().material, "_ColorMultiply", 0.3f, new Color(1f, 1f, 1f, 0), this, "aniFinished");

        SoundManager_JW.getInstance().playConcurrent("balloonpop");

        if (star != null)
        {
            Stars s = star.GetComponent<Stars>();
            // The star calls eaten when it finishes, and eaten destroys this whole object.
            s.forceBeginEatingWithFinishDele(this, "eaten");
        }
    }
    
    public void aniFinished()
    {
        boomPar.SetActive(false);
        balloon.SetActive(false);
        stopAllActions();
    }

    public void eaten()
    {
        Destroy(this.gameObject);
    }

}
