/*
 * Plays the opening cutscene. The character sits posed, the backdrops cross-fade from the first
 * scene to winter and then to night, the owl flies in, and the character takes off before the
 * level begins. Start poses the character and camera and schedules the first steps. Each later
 * step is a public method fired by its name string through CCCallFunc after a CCDelayTime, so a
 * renamed method also needs its string renamed. UIScene.beginAniState moves through 1, 2, 3 and
 * finally 1000 as the stages pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpAni : CC3Node {
	
    /// <summary>
    /// Fetched in Start; every later step relies on it.
    /// </summary>
    MainCharacter mc;
    /// <summary>
    /// Selects the shorter delays (6 s and 4 s instead of 8 s and 5 s) when true; it defaults to
    /// false.
    /// </summary>
    bool isGoogleEdition;
    /// <summary>
    /// Backdrops in play order at indices 0 to 2; the methods below index all three directly.
    /// </summary>
    public List<GameObject> scenes;
    /// <summary>
    /// The figure container eases to this position and angle in beginToFly; flyToCenter then
    /// returns it to the saved oriLoc and oriAngle.
    /// </summary>
    public Vector3 beginFlyPos = new Vector3(0.362f, -0.973f, 0.063f);
    public Vector3 beginAngle = new Vector3(-2.523f, -98.1f, -36.554f);
    public GameObject owl;
    Animator owlAnitor;
    public GameObject window;
    public GameObject snowPar;
    public GameObject singalPar;
    public GameObject chair;
    public GameObject wheel;

    /// <summary>
    /// Target of the owl's 3.5 s eased move in owlComeIn.
    /// </summary>
    Vector3 owlLoc = new Vector3(-0.174f, -1.078f, 1.721f);
	void Start ()
    {
        // Stage 1; changeToWinter sets 2, changeToNight sets 3 and flyToCenter sets 1000.
        UIScene.INSTANCE.beginAniState = 1;
        mc = UIScene.INSTANCE.mainCharacter.GetComponent<MainCharacter>();
        mc.triggerSitStay();
        mc.aniHairType1 = true;
        mc.flyingPar.SetActive(false);
        // The movement AutoAnimate scripts stay off during the cutscene and are switched back on
        // in beginToMove.
        AutoAnimate[] ma = mc.characterMovementContainer.GetComponents<AutoAnimate>();
        foreach (AutoAnimate m in ma)
        {
            m.enabled = false;
        }
        
        mc.characterMovementContainer.transform.localPosition = Vector3.zero;
        // The original local position and angle are read before being overwritten, so flyToCenter
        // can ease back to them.
        oriLoc = mc.characterFigContainer.transform.localPosition;
        mc.characterFigContainer.transform.localPosition = new Vector3(0.563f, -1.07f, -0.144f);
        oriAngle = mc.characterFigContainer.transform.localEulerAngles;
        mc.characterFigContainer.transform.localEulerAngles = new Vector3(2.51f, -71.527f, -54.038f);

        mc.characterFigContainer.transform.localScale = new Vector3(1.5508f, 1.3408f, 1.514f);

        // Timeline from Start: the curtain hides at 1 s, the camera moves at 3.5 s and winter
        // begins at 8 s (6 s with the edition flag).
        if (isGoogleEdition)
        {
            runAction(new CCActions[] { CCDelayTime.act(6), CCCallFunc.act(this, "changeToWinter") });
        }
        else
        {
            runAction(new CCActions[] { CCDelayTime.act(8), CCCallFunc.act(this, "changeToWinter") });
        }

        runAction(new CCActions[] { CCDelayTime.act(1), CCCallFunc.act(LoadingLayer.INSTANCE, "hideCurtainAni") });

        owlAnitor = owl.GetComponentInChildren<Animator>();
        owlAnitor.SetBool("stay", false);
        // Camera following is turned off for the cutscene. The camera is placed at z 0.55, and
        // desCameraLocation is set to the same point.
        UIScene.INSTANCE.willFollowCamera = false;
        Vector3 la = UIScene.INSTANCE.mainNavCamera.transform.localPosition;
        la.z = 0.55f;
        UIScene.INSTANCE.mainNavCamera.transform.localPosition = la;
        UIScene.INSTANCE.mainNavCamera.desCameraLocation = la;

        runAction(new CCActions[] { CCDelayTime.act(3.5f), CCCallFunc.act(this, "moveCamera") });

        // The window colour starts with alpha 0 so that the fade in moveCamera can bring it up.
        ZENNEMEXUtils.changeMateiralPropertyColor(Macros.ColorPropertyName, window, new Color(0.5f, 0.5f, 0.5f, 0));
        
        
        // Only the first backdrop is active at the start, and the UIFistScene object is hidden.
        scenes[0].SetActive(true);
        scenes[1].SetActive(false);
        scenes[2].SetActive(false);
        UIFistScene.INSTANCE.gameObject.SetActive(false);

        // Two narration lines, placed at y 600 and y 460.
        UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("我一直以为我在世界之中，")
            , 4, 1, 1.5f, EUIMessageWindowType.guide, new Vector2(2, 1), new Vector2(0, 600));
        UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("但世界似乎忽略了我的存在")
            , 4, 3, 1.5f, EUIMessageWindowType.guide, new Vector2(2, 1), new Vector2(0, 460));

	}

    public void moveCamera()
    {
        // Eases the camera over 5 s from z 0.55 back to z 0 and keeps desCameraLocation on that
        // target. The window fades in over 3 s after a 0.2 s delay.
        Vector3 lo = UIScene.INSTANCE.mainNavCamera.transform.localPosition;
        lo.z = 0f;

        UIScene.INSTANCE.mainNavCamera.desCameraLocation = lo;
        
        UIScene.INSTANCE.mainNavCamera.runAction(new CCActions[] { CCEaseInOut.act(CC3MoveTo.act(5f, lo)) });

        ZENNEMEXUtils.nodeIt(window).runAction(new CCActions[] { CCDelayTime.act(0.2f), CCFadeIn.act(3, Macros.ColorPropertyName) });
    }

    /// <summary>
    /// Activates the winter backdrop before the 2.5 s cross-fade; hideSumber deactivates the first
    /// backdrop once the fade has ended.
    /// </summary>
    public void changeToWinter()
    {
        scenes[1].SetActive(true);
        UIScene.INSTANCE.beginAniState = 2;

        ZENNEMEXUtils.fadeInThings_dur(ZENNEMEXUtils.nodeIt(scenes[1]), 2.5f, false);
        ZENNEMEXUtils.fadeOutThings_dur(ZENNEMEXUtils.nodeIt(scenes[0]), 2.5f, false);

        runAction(new CCActions[] { CCDelayTime.act(2.5f), CCCallFunc.act(this, "hideSumber") });
        // Night follows 5 s later (4 s with the edition flag), which is 2.5 s after this fade
        // completes.
        if (isGoogleEdition)
        {
            runAction(new CCActions[] { CCDelayTime.act(4f), CCCallFunc.act(this, "changeToNight") });
        }
        else
        {
            runAction(new CCActions[] { CCDelayTime.act(5f), CCCallFunc.act(this, "changeToNight") });
        }

        UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("羡慕外面的旖旎，")
            , 4, 1, 2f, EUIMessageWindowType.guide, new Vector2(2, 1), new Vector2(0, 600));
        UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("我却只拥有自己")
            , 4, 3, 2f, EUIMessageWindowType.guide, new Vector2(2, 1), new Vector2(0, 460));
    }

    public void hideSumber()
    {
        scenes[0].SetActive(false);
    }

    /// <summary>
    /// Same cross-fade pattern as changeToWinter. After 2.5 s the winter backdrop is hidden and the
    /// owl starts to come in.
    /// </summary>
    public void changeToNight()
    {
        scenes[2].SetActive(true);
        UIScene.INSTANCE.beginAniState = 3;

        ZENNEMEXUtils.fadeInThings_dur(ZENNEMEXUtils.nodeIt(scenes[2]), 2.5f, false);
        ZENNEMEXUtils.fadeOutThings_dur(ZENNEMEXUtils.nodeIt(scenes[1]), 2.5f, false);

        runAction(new CCActions[] { CCDelayTime.act(2.5f), CCCallFunc.act(this, "hideWinter") });
        runAction(new CCActions[] { CCDelayTime.act(2.5f), CCCallFunc.act(this, "owlComeIn") });

    }

    public void hideWinter()
    {
        scenes[1].SetActive(false);
    }

    /// <summary>
    /// The owl eases to owlLoc over 3.5 s, plays its signal, and 0.5 s later the character starts
    /// to fly. The looped wings sound starts now and fades in.
    /// </summary>
    public void owlComeIn()
    {
        ZENNEMEXUtils.nodeIt(owl).runAction(new CCActions[] { 
                
                CCEaseInOut.act(CC3MoveTo.act(3.5f, owlLoc)) ,
                CCCallFunc.act(this,"owlSingal"),
                CCDelayTime.act(0.5f),
                CCCallFunc.act(this,"beginToFly")
        
        });

        SoundManager_JW.getInstance().playLoopedSound("wings");
        SoundManager_JW.getInstance().fadeInLoopedSound("wings");
    }


    /// <summary>
    /// Replays the signal particles and the sound, shows two narration lines, then shows a guide2
    /// hint about swipe control.
    /// </summary>
    public void owlSingal()
    {
        ZENNEMEXUtils.particleReplay(singalPar.GetComponent<ParticleSystem>());
        SoundManager_JW.getInstance().playConcurrent("stardouble");
        UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("只有精灵听到了我的愿望，")
            , 3, 1, 1, EUIMessageWindowType.guide, new Vector2(2, 1), new Vector2(0, 600));
        UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("而我终于可以无拘无束的前进")
            , 3, 2.5f, 1, EUIMessageWindowType.guide, new Vector2(2, 1), new Vector2(0, 460));
        UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("滑动手指控制主角移动"),
            3, 7.5f, 0.5f, EUIMessageWindowType.guide2, new Vector2(1, 1), new Vector2(0, 500));


    }
    /// <summary>
    /// Saved in Start from the figure container before it was posed, and restored in flyToCenter.
    /// </summary>
    Vector3 oriAngle;
    Vector3 oriLoc;
    /// <summary>
    /// The figure container eases to beginFlyPos over 1.75 s and movement is re-enabled. triggerFly
    /// follows 1.5 s later, the owl takes off 0.5 s after that, and flyToCenter runs 1 s after
    /// that. A separate 1 s rotation to beginAngle runs in parallel, while the chair slides -0.09
    /// in x and the wheel turns 50 degrees over 1.5 s.
    /// </summary>
    public void beginToFly()
    {
        mc.triggerBeginToFly();
        CC3Node heroContainer = ZENNEMEXUtils.nodeIt(mc.characterFigContainer);
        heroContainer.runAction(new CCActions[] {
            
            CCEaseInOut.act(CC3MoveTo.act(1.75f,beginFlyPos)),
            CCCallFunc.act(this,"beginToMove"),
            CCDelayTime.act(1.5f),
            CCCallFunc.act(mc,"triggerFly"),
            CCDelayTime.act(0.5f),
            CCCallFunc.act(this,"owlBeginToFly"),
            CCDelayTime.act(1f),
            CCCallFunc.act(this,"flyToCenter")
        });

        heroContainer.runAction(new CCActions[] {

            CCEaseInOut.act(CC3RotateTo.act(1,beginAngle)),

        });

        ZENNEMEXUtils.nodeIt(chair).runAction(new CCActions[]{ 
            CCEaseOut.act(CC3MoveBy.actionWithDuration_moveBy(1.5f,new Vector3(-0.09f,0,0)))

                
        });

        ZENNEMEXUtils.nodeIt(wheel).runAction(new CCActions[]{ 
            CCEaseOut.act(CC3RotateBy.act(1.5f,new Vector3(0,0,50)))

                
        });
    }

    public void owlBeginToFly()
    {
        // SetParent with true keeps the owl's world pose, so the owl does not jump when it becomes
        // a child of the character.
        owl.transform.SetParent(mc.transform,true);
        ZENNEMEXUtils.nodeIt(owl).runAction(new CCActions[] { 
            CCEaseInOut.act(CC3RotateTo.act(0.3f,new Vector3(0, -90,30)))
        });

        ZENNEMEXUtils.nodeIt(owl).runAction(new CCActions[] { 
            CCEaseInOut.act(CC3MoveTo.act(3,new Vector3(0,0,1.75f))),
            CCCallFunc.act(this,"fixOwlLoc")
        
        });
    }


    /// <summary>
    /// FixLoc is enabled only once the owl's 3 s move has finished.
    /// </summary>
    public void fixOwlLoc()
    {
        owl.GetComponent<FixLoc>().enabled = true;
    }

    /// <summary>
    /// Over 2 s, three parallel actions restore the saved angle, unit scale and saved position. The
    /// level then starts with the tutorial flag, the window fades out over 1 s, camera following
    /// resumes and the flying particles return.
    /// </summary>
    public void flyToCenter()
    {
        mc.setStay(false);
        CC3Node heroContainer = ZENNEMEXUtils.nodeIt(mc.characterFigContainer);
        heroContainer.runAction(new CCActions[] { 
            CCEaseInOut.act(CC3RotateTo.act(2,oriAngle))
            
        });
        heroContainer.runAction(new CCActions[] { 

           CC3ScaleTo.act(2,Vector3.one)
        
        });

        heroContainer.runAction(new CCActions[] { 
            CCEaseInOut.act(CC3MoveTo.act(2,oriLoc))
            
        });
        

        UIScene.INSTANCE.loadTotorial = true;
        UIScene.INSTANCE.beginGameLevel();
        ZENNEMEXUtils.nodeIt(window).runAction(new CCActions[] { CCFadeOut.act(1) });
        UIScene.INSTANCE.beginAniState = 1000;
        UIScene.INSTANCE.willFollowCamera = true;
        mc.aniHairType1 = false;
        mc.flyingPar.SetActive(true);
    }

    /// <summary>
    /// Re-enables the AutoAnimate components that Start disabled.
    /// </summary>
    public void beginToMove()
    {
        AutoAnimate[] ma = mc.characterMovementContainer.GetComponents<AutoAnimate>();
        foreach (AutoAnimate m in ma)
        {
            m.enabled = true;
        }
    }
}
