/*
 * Pops up a "+n" label cloned from a hidden sample: it grows from 0.01 to full size with an
 * overshoot, waits 0.2 s, then fades over 0.5 s while rising 70 units over 0.6 s, and removes
 * itself.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UIShowBigStarScore : MonoBehaviour {


    public GameObject sample;
    public GameObject numContainer;
    public static UIShowBigStarScore INSTANCE;

    void Awake()
    {
        INSTANCE = this;
        sample.SetActive(false);
    }

    public void showBigStarNum( int bn )
    {
        var anino = GameObject.Instantiate(sample);
        anino.SetActive(true);
        anino.transform.SetParent(numContainer.transform);
        anino.transform.localEulerAngles = sample.transform.localEulerAngles;
        anino.transform.localPosition = sample.transform.localPosition;
        anino.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        anino.GetComponent<Text>().text = "+" + bn;
        // beginFade starts the fade as its own action so it runs while the rise continues in this
        // sequence.
        var nod = ZENNEMEXUtils.nodeIt(anino);
        nod.runAction(CCEaseOutBack.act (CC3ScaleTo.act (0.4f, new Vector3(1, 1, 1))),
                        CCDelayTime.act (0.2f), 
                            CCCallFunc.act(this, "beginFade", nod),
                            CCEaseIn.act(CC3MoveTo.act(0.6f, anino.transform.localPosition + new Vector3(0, 70, 0))),
                          CCCallFunc.act(this,"removeNum",nod));
    }

    public void beginFade(CC3Node nod)
    {
        ZENNEMEXUtils.fadeOutThings_dur(nod, 0.5f, false);
    }

    public void removeNum(CC3Node nod)
    {
        UnityEngine.Object.Destroy(nod.gameObject);
    }

    /// <summary>
    /// Destroys every label still in the container, including ones mid-animation.
    /// </summary>
    public void clearAllNum()
    {
        foreach(Transform t in numContainer.transform)
        {
            UnityEngine.Object.Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Resets world rotation every frame so the labels stay upright whatever their parents do.
    /// </summary>
    void Update()
    {
        transform.eulerAngles = Vector3.zero;
    }

}
