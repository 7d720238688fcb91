/*
 * Base of all actions: each one holds a type code plus timing, easing and target fields, and
 * runActionWith dispatches on that code. Sequences and repeats start their first child and link
 * the children back to themselves. Leaf actions either complete at once or hand a key/value hash
 * to ObdaVaniTween, naming CCActionactionComplete_F98sfFoisjfi9 on this object as oncomplete. That
 * completion method removes the action from its CC3Node and advances the parent sequence, repeat
 * or animation, so a chain runs one action at a time. runActionWith must come first, because it
 * sets cc3Node and isUnityTime, which completion, pause and resume then use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;


public class CCActions
{
	//Animation
	public const int CCActionType_MoveTo3D = 0;
	public const int CCActionType_ScaleBy = 1;
	public const int CCActionType_ScaleTo = 2;
	public const int CCActionType_RotateBy = 3;
	public const int CCActionType_RotateTo = 4;
	
	public const int CCActionType_CCSequence = 5;
	public const int CCActionType_Repeat = 6;
	
	public const int CCActionType_CallFunc = 7;
	public const int CCActionType_DelayTime = 8;
	public const int CCActionType_Animate = 9;
	
	public const int CCActionType_TintTo = 11;
	
	/// <summary>
	/// Type codes are only compared for equality in actualRunAction, so a new type needs a unique
	/// number and its own branch there.
	/// </summary>
	public const int CCActionType_MoveBy3D = 100;
	
	public const int CCActionType_MoveBy2D = 101;//corespoding to x,y in cocos2d
	public const int CCActionType_MoveTo2D = 102;//corespoding to x,y in cocos2d
	
	public const int CCActionType_MoveOnPath = 200;
	

	
	public const float	CCActionAnimationGlobalSpeed = 0.75f;
	
	/// <summary>
	/// Shared by all actions: the material property a tint tries when the material has no "_Color";
	/// if it is null, such a renderer gets no tint.
	/// </summary>
	public static string fallbackColorPropertyName = null;
	
	
	/// <summary>
	/// Seconds, passed to the tween as "time"; for delays it is the whole wait.
	/// </summary>
	protected float dur = 0;
	protected float delay = 0;
	public int actionType = 0;
	/// <summary>
	/// Material color property, filled on a tint's first run so later runs read it directly, and
	/// passed to the tween as "namedcolorvalue".
	/// </summary>
	public string matPara = null;
	/// <summary>
	/// Copied down to child actions when a sequence or repeat starts, and passed to the tween as
	/// "name".
	/// </summary>
	public string tag = null;
	
	public CC3Node cc3Node = null;
	
	/// <summary>
	/// Parent links read by the completion method, checked in this order: sequence, then repeat,
	/// then animation.
	/// </summary>
	public CCSequence withinSequence = null;
	public CCRepeatForever withinRepeat = null;
	public CC3Animate withAnimation = null;
	
	public bool isUnityTime = false;
	
	public bool isWorldSpace = false;
	
	protected Vector3 amount = new Vector3 (0, 0, 0);//amount is not used by all actions
	
	/// <summary>
	/// A channel of -1 means a tint keeps the object's current value for that channel.
	/// </summary>
	protected Color colorChange = new Color (-1,-1,-1,-1);
	
	public string easeType = "linear";
	
	protected string loopType = "none";
	
    /// <summary>
    /// A positive value fixes the animate wait in seconds and derives the clip speed from it; -1
    /// keeps the speed field.
    /// </summary>
    public float boneAniDur  = -1 ;
	

	/// <summary>
	/// Removes this action from its node, then advances whatever contains it; prepare names this
	/// method as the tween's oncomplete, and instant actions call it directly.
	/// </summary>
	public void  CCActionactionComplete_F98sfFoisjfi9()
	{
		
		cc3Node.removeOneAction(this);
		
		if(withinSequence != null)
		{
			withinSequence.curentActionIndex++;
			
			// Past the last sub-action the index resets so the sequence can run again, and the
			// sequence completes itself, which moves its own parent on; otherwise the next
			// sub-action starts on the same node.
			if(withinSequence.curentActionIndex >= withinSequence.subActions.Count)
			{
				withinSequence.curentActionIndex = 0;
				withinSequence.  CCActionactionComplete_F98sfFoisjfi9(); 
			}
			else 
			{
				((CCActions)withinSequence.subActions[withinSequence.curentActionIndex]).runActionWith(cc3Node,isUnityTime);
			}
		}
		else if(withinRepeat != null)
		{
			// -100 marks an endless repeat; a count of 3 runs the action three times: after each
			// run it drops to 2, then 1, then 0, where it is restored from leftTimeOriPara and the
			// repeat completes.
			if(withinRepeat.leftTime == -100){
				runActionWith(cc3Node,isUnityTime);
			}else {
				withinRepeat.leftTime--;
				if(withinRepeat.leftTime >0){
					runActionWith(cc3Node,isUnityTime);
				}else {
					withinRepeat.leftTime = withinRepeat.leftTimeOriPara;
					withinRepeat.  CCActionactionComplete_F98sfFoisjfi9();
				}
			}
			
		}
		else if(withAnimation != null)
		{
			// This is the CCDelayTime started by an animate action, so finishing the wait finishes
			// the animate.
			withAnimation.CCActionactionComplete_F98sfFoisjfi9();
		}

	}
	
	
	/// <summary>
	/// Node and time mode are stored before running, because the completion path reuses both to
	/// start the following actions.
	/// </summary>
	public void runActionWith(CC3Node node,bool isUnityTime_L)
	{
		isUnityTime = isUnityTime_L;
		cc3Node = node;
		
		actualRunAction();
	}
	
	private void actualRunAction()
	{
		if(actionType == CCActionType_CCSequence)
		{
			CCSequence cs = (CCSequence)this;
			
			// Resetting to 0 lets a sequence run again, including when a repeat reruns it. Needs
			// at least one sub-action, since subActions[0] is read next.
			cs.curentActionIndex = 0;
			
			//a sequence of one action has no pair in the loop below
			((CCActions)cs.subActions[0]).withinSequence = cs;
			if(tag != null)
			{
				((CCActions)cs.subActions[0]).tag = tag;
			}
			
			//set the sequence property for every action insde
			for(int i =0;i < cs.subActions.Count-1 ;i++)
			{
				CCActions action = (CCActions)cs.subActions[i];
				CCActions nextAction = (CCActions)cs.subActions[i+1];
				
				action.withinSequence = cs;
				nextAction.withinSequence = cs;

				if(tag != null)
				{
					action.tag = tag;
					nextAction.tag = tag;
				}
			}
			
			((CCActions)cs.subActions[0]).runActionWith(cc3Node,isUnityTime);
			
		}
		else if(actionType == CCActionType_Repeat)
		{
			// The child gets withinRepeat so its own completion reruns it; the repeat object is
			// started only once, here.
			CCRepeatForever cs = (CCRepeatForever)this;
			
			//set the sequence property for actions insde
			cs.repeatedOne.withinRepeat = cs;
			
			if(tag != null)
			{
				cs.repeatedOne.tag = tag;
			}
			
			cs.repeatedOne.runActionWith(cc3Node,isUnityTime);
			
		}
		else
		{
			GameObject go = cc3Node.go;
			
			// Every tween hash starts with the "jwisunitytime" flag, followed by key and value
			// entries in alternating order.
			List<object> para = new List<object>();
			
			para.Add("jwisunitytime");
			para.Add(isUnityTime);
			
			if(actionType == CCActionType_CallFunc)
			{
				// A call completes right away, even when the target is null or the call throws, so
				// an enclosing sequence keeps moving.
				CCCallFunc calF = (CCCallFunc)this;
				
				if(calF.target != null)
				{
					try
					{
						Type inT = calF.target.GetType();
						
						// An unknown name gives null here, so the Invoke that follows throws; that
						// case and an ambiguous overloaded name both end in the catch and are
						// logged.
						MethodInfo info = inT.GetMethod(calF.methodName);
						info.Invoke(calF.target,calF.paras);
					}catch(Exception e){
						Debug.LogError(calF.methodName);
						Debug.LogError(e);
					}
					
				}
				
				
				CCActionactionComplete_F98sfFoisjfi9();
				
				return ;
			}
			else if(actionType == CCActionType_MoveTo3D)
			{
				para.Add ("position");para.Add (amount);
				prepare(para);
				
				ObdaVaniTween.MoveTo(go,ObdaVaniTween.Hash(para.ToArray()));
			}
			else if(actionType == CCActionType_MoveOnPath)
			{
				CC3MoveOnPath path = (CC3MoveOnPath) (this);
				
				para.Add ("path");para.Add (path.path);
				para.Add ("orienttopath");para.Add (path.willOrientToPath);
				para.Add ("movetopath");para.Add (false);
				
				prepare(para);
				
				ObdaVaniTween.MoveTo(go,ObdaVaniTween.Hash(para.ToArray()));
			}
			else if(actionType == CCActionType_MoveBy3D)
			{
				para.Add ("amount");para.Add (amount);
				prepare(para);
				
				ObdaVaniTween.MoveBy(go,ObdaVaniTween.Hash(para.ToArray()));
			}
			else if(actionType == CCActionType_MoveTo2D)
			{
				// The target is in anchored coordinates: setting it briefly and reading
				// localPosition converts it to the local position the tween needs, then the
				// original anchor is put back.
				RectTransform transC = go.GetComponent<RectTransform>();
				
				Vector2 ori = transC.anchoredPosition;
				
				transC.anchoredPosition = new Vector2(amount.x,amount.y);
				
				para.Add ("position");para.Add (new Vector3(transC.localPosition.x,transC.localPosition.y,transC.localPosition.z));
				
				transC.anchoredPosition = ori;
				
				prepare(para);
				
				ObdaVaniTween.MoveTo(go,ObdaVaniTween.Hash(para.ToArray()));
			}
			else if(actionType == CCActionType_MoveBy2D)
			{
				// For a relative move, the local offset is the change in localPosition caused by
				// shifting the anchor by amount; the anchor is then restored.
				RectTransform transC = go.GetComponent<RectTransform>();
				
				Vector2 ori = transC.anchoredPosition;
				
				Vector3 ori3 = transC.localPosition;
				
				transC.anchoredPosition = transC.anchoredPosition+new Vector2(amount.x,amount.y);
				
				Vector3 amou = transC.localPosition - ori3;
				
				para.Add ("amount");para.Add (amou);
				
				transC.anchoredPosition = ori;
				
				prepare(para);
				
				ObdaVaniTween.MoveBy(go,ObdaVaniTween.Hash(para.ToArray()));
			}
			else if(actionType == CCActionType_ScaleBy)
			{
				para.Add ("amount");para.Add (amount);
				prepare(para);
				
				ObdaVaniTween.ScaleBy(go,ObdaVaniTween.Hash(para.ToArray()));
			}
			else if(actionType == CCActionType_ScaleTo)
			{
				para.Add ("scale");para.Add (amount);
				prepare(para);
				ObdaVaniTween.ScaleTo(go,ObdaVaniTween.Hash(para.ToArray()));
			}
			else if(actionType == CCActionType_RotateBy)
			{
				para.Add ("amount");para.Add (amount);
				prepare(para);

				ObdaVaniTween.RotateBy(go,ObdaVaniTween.Hash(para.ToArray()));
			}
			else if(actionType == CCActionType_RotateTo)
			{
				para.Add ("rotation");para.Add (amount);
				prepare(para);
				ObdaVaniTween.RotateTo(go,ObdaVaniTween.Hash(para.ToArray()));
			}
			else if(actionType == CCActionType_DelayTime)
			{
				// A delay runs as RotateAdd with its all-zero amount, so the tween's oncomplete
				// ends it; a dur of 0 or less completes at once without a tween.
				if(dur > 0)
				{
					para.Add ("amount");para.Add (amount);
					prepare(para);
					ObdaVaniTween.RotateAdd(go,ObdaVaniTween.Hash(para.ToArray()));
				}
				else 
				{
					CCActionactionComplete_F98sfFoisjfi9();
				}
				
				
			}
			else if(actionType == CCActionType_TintTo)
			{
				
				// The starting color is read from the first of Image, Text, Light or Renderer that
				// is found, and any channel still -1 in colorChange keeps that value.
				UnityEngine.UI.Image image = go.GetComponent<UnityEngine.UI.Image>();
				
				Color colorRan = new Color(1,1,1,amount.x);
				
				if(image != null)
				{
					colorRan = image.color;
				}else {
					UnityEngine.UI.Text text = go.GetComponent<UnityEngine.UI.Text>();
					if(text != null){
						colorRan = text.color;
					}else{
						Light light = go.GetComponent<Light>();
						if(light != null){
							colorRan = light.color;
						}else
						{
							//Backup Method = May be incorrect=
							Renderer renderer = go.GetComponent<Renderer>();
							if(renderer != null)
							{
								// The first run looks for "_Color", then
								// fallbackColorPropertyName, and caches the one it finds in
								// matPara; later runs, and runs given a matPara, read that
								// property directly.
								if(matPara == null)
								{
									if(renderer.material.HasProperty("_Color"))
									{
										colorRan = renderer.material.GetColor("_Color");
										matPara = "_Color";
									}
									else 
									{
										if( fallbackColorPropertyName != null)
										{
											if(renderer.material.HasProperty(fallbackColorPropertyName))
											{
												colorRan = renderer.material.GetColor(fallbackColorPropertyName);
												matPara = fallbackColorPropertyName;
											}
											else
											{
												// With no usable color property, or with no Renderer
												// at all, the action is removed and returns without
												// calling the completion method.
												ZENNEMEXUtils.nodeIt(go).removeOneAction(this);
												
												return;
											}
											
										}
										else
										{
											ZENNEMEXUtils.nodeIt(go).removeOneAction(this);
											
											return;
										}
										
									}
								}
								else
								{
									colorRan = renderer.material.GetColor(matPara);
								}
							}
						else
							{
								ZENNEMEXUtils.nodeIt(go).removeOneAction(this);
								
								return;
							}
							
						}
					}
				}
				
				
				
				
				// Alpha comes from amount.x, then each colorChange channel above -1 overrides;
				// e.g. CCFadeTo 0.5 on a white Image tweens to (1,1,1,0.5), while CCTintTo
				// replaces every channel it sets to 0 or more.
				colorRan.a = amount.x;
				
				if(colorChange.r >-1)
					colorRan.r = colorChange.r;
				
				if(colorChange.g >-1)
					colorRan.g = colorChange.g;
				
				if(colorChange.b >-1)
					colorRan.b = colorChange.b;
				
				if(colorChange.a >-1)
					colorRan.a = colorChange.a;
				
				para.Add ("color");para.Add (colorRan);
				prepare(para);
				ObdaVaniTween.ColorTo(go,ObdaVaniTween.Hash(para.ToArray()));
			}
			else if(actionType == CCActionType_Animate)
			{
				CC3Animate aniC = (CC3Animate)this;
				
				Animation ani = go.GetComponent<Animation>();
				
				if(ani == null)
				{
					// With no Animation, a repeat would rerun this at once; taking the repeat's
					// sequence and dropping the repeat link lets the enclosing sequence move on
					// after this single completion.
					if(withinRepeat != null)
					{
						withinSequence = withinRepeat.withinSequence;
						withinRepeat = null;
					}
					
					CCActionactionComplete_F98sfFoisjfi9();
					
					
					return;
				}
				
				AnimationClip aniClip = ani.GetClip(aniC.aniName);
				
				if(aniClip == null)
				{
					if(withinRepeat != null)
					{
						withinSequence = withinRepeat.withinSequence;
						withinRepeat = null;
					}
					
					CCActionactionComplete_F98sfFoisjfi9();
					
					return;
				}
				
				float speed = aniC.speed;
				
				// Example: a 2 s clip at speed 0.5 waits 4 s; with boneAniDur 1 the wait is 1 s
				// and the speed becomes 2.
				float duration = Mathf.Abs(aniClip.length/aniC.speed);
				
				if(boneAniDur >0)
				{
					duration = aniC.boneAniDur;
					speed = Mathf.Abs(aniClip.length/duration);

				}
				
				
				// The wait is a CCDelayTime linked back through withAnimation, so its completion
				// finishes this animate; it carries the same tag.
				CCDelayTime delayTime = CCDelayTime.actionWithDuration(duration);
				delayTime.withAnimation = (CC3Animate)this;
				
				if(tag != null)
				{
					delayTime.tag = tag;
				}
				
				delayTime.runActionWith(cc3Node,isUnityTime);
				
				AnimationState aniS = ani[aniC.aniName];
				
				aniS.speed=speed;
				
				// The default fromTime of -1 keeps the state's current time.
				if(aniC.fromTime >= 0){
					aniS.time = aniC.fromTime;
				}
				
				ani.Play(aniC.aniName);
			}
		}
	}
	
	
	/// <summary>
	/// Appends the keys shared by every tween and names the completion method on this object as
	/// oncomplete, so timing, easing and chaining all come from the action's fields.
	/// </summary>
	public  void prepare(List<object> para)
	{
		if(tag != null){
			para.Add ("name");para.Add (tag);
		}
		para.Add ("easeType");para.Add (easeType);
		para.Add ("loopType");para.Add (loopType);
		para.Add ("delay");para.Add (delay);
		para.Add ("time");para.Add (dur);
		
		if(matPara != null)
		{
			para.Add ("namedcolorvalue");para.Add (matPara);
		}
		
		// Tweens work in local space unless isWorldSpace is set, and children are never included.
		para.Add("islocal");para.Add(!isWorldSpace);
		para.Add("includechildren");para.Add(false);
		
		para.Add ("oncomplete");para.Add ("CCActionactionComplete_F98sfFoisjfi9");
		para.Add ("oncompletetarget");para.Add (this);
		para.Add ("oncompleteparams");para.Add (this);
	}
	
	public CCRepeatForever repeatForever()
	{
		// Wraps this action in a repeat whose leftTime stays at -100, so it reruns without end.
		return CCRepeatForever.actionWithAction(this);
	}
	
	public static CCActions cs(params CCActions[] pas)
	{
		return CCSequence.actions(pas);
	}
	
	/// <summary>
	/// Needs cc3Node, so it only works after runActionWith; for an animate action it also freezes
	/// the clip by setting its speed to 0.
	/// </summary>
	public void pause()
	{
		ObdaVaniTween.Pause (cc3Node.go);
		
		if(actionType == CCActionType_Animate && cc3Node.go.GetComponent<Animation>() != null)
		{
			CC3Animate aniC = (CC3Animate)this;
			
			Animation ani = cc3Node.go.GetComponent<Animation>();
			
			AnimationState aniS = ani[aniC.aniName];
			
			aniS.speed=0;
		}
	}
	
	
	public void resume()
	{
		ObdaVaniTween.Resume(cc3Node.go);
		
		if(actionType == CCActionType_Animate && cc3Node.go.GetComponent<Animation>() != null)
		{
			CC3Animate aniC = (CC3Animate)this;
			
			Animation ani = cc3Node.go.GetComponent<Animation>();
			
			AnimationState aniS = ani[aniC.aniName];
			
			// Restores the speed used at start: derived from boneAniDur when that is positive,
			// otherwise the speed field.
			aniS.speed = aniC.boneAniDur > 0 ? Mathf.Abs(aniS.length/aniC.boneAniDur) : aniC.speed;
		}
	}
}
