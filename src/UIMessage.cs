/*
 * Shows timed pop-up message boxes, each cloned from a prefab chosen by window type and placed
 * under a shared container. Every showMessageWithLanguge overload ends in the seven-argument form,
 * which waits for the given delay and then calls realShow. realShow fills in the text, scale and
 * position and fades the box in. For the yesOrNo and quitGame types it disables user input, and
 * the box stays until yesPressed or noPressed. Every other type schedules hideMessage, which fades
 * the box out and then destroys it through realhideMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


using System.IO.Compression;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using LitJson;

public class UIMessage : CC3Node {

	/// <summary>
	/// Templates indexed by the integer value of EUIMessageWindowType; Awake deactivates them, and
	/// each needs children named by bgImageGoName and mesTextGoName.
	/// </summary>
	public List<GameObject> typePrefabs;

	public static UIMessage INSTANCE;
	public GameObject mesContainer;
	public string bgImageGoName = "MesBgImage";
	public string mesTextGoName = "MesText";
	/// <summary>
	/// Receives the answer from a choice box; when null, the buttons only close the boxes.
	/// </summary>
	public IUImessage chooseBoxDelegate;
	bool oriControl;
	/// <summary>
	/// Last box created by realShow; forceHideMessage removes only this one and leaves older boxes
	/// in place.
	/// </summary>
	GameObject newestMesBos;

	void Awake(){
		INSTANCE = this;

		foreach(GameObject go in typePrefabs){
			go.SetActive(false);
		}
	}

	public void showMessageWithLanguge(string mes){

		// Defaults to 1.3 s on screen, normal type and unit scale; the next overload adds no
		// delay, a 0.5 s fade and position (0,0).
		showMessageWithLanguge(mes,1.3f,EUIMessageWindowType.nomal,new Vector2(1,1));
	}
	public void showMessageWithLanguge(string mes,float tt){

		showMessageWithLanguge(mes,tt,EUIMessageWindowType.nomal,new Vector2(1,1));
	}
	public void showMessageWithLanguge(string message,float showTime,	EUIMessageWindowType type,Vector2 scale){

		showMessageWithLanguge(message,showTime,0,0.5f,type,scale,new Vector2(0,0));
	}
	public void showMessageWithLanguge(string message,float showTime,float withDelay,float fadeTime,	EUIMessageWindowType type,Vector2 scale,Vector2 loc){

		gameObject.SetActive(true);

		// The enum value becomes a list index, so every window type needs a matching prefab at
		// that position.
		int index =((int)(type));

		// The callback names realShow by string, so its name and parameter order must stay in step
		// with this call.
		runAction(true, CCDelayTime.act(withDelay),CCCallFunc.act(this,"realShow",showTime,fadeTime,index,message,scale,loc ));


	}
	public void realShow(float showTime,float fadeTime,int index,string message,Vector2 scale,Vector2 loc){
		
		GameObject newCreat = GameObject.Instantiate(typePrefabs[index]);
		newestMesBos=newCreat;
		newCreat.SetActive(true);
		newCreat.transform.SetParent(mesContainer.transform,false);
		
		Text ContentText = newCreat.transform.Find(mesTextGoName).GetComponent<Text>();
		ContentText.text = message;
		
		Transform bgImage =newCreat.transform.Find(bgImageGoName);
		GameObject bgBG = bgImage.gameObject;
		
		bgBG.transform.localScale = new Vector3(scale.x,scale.y,1);
		
		// Keeps the z of the background's local position so the box stays at the template's depth.
		newCreat.transform.localPosition = new Vector3(loc.x,loc.y,bgBG.transform.localPosition.z);
		
		ZENNEMEXUtils.fadeInThings_dur(ZENNEMEXUtils.nodeIt(newCreat),fadeTime,false);
		if(index==(int)EUIMessageWindowType.yesOrNo||index==(int)EUIMessageWindowType.quitGame){
			// Input stays off until yesPressed or noPressed turns it back on.
			UserInteractionHandler.getInstance().isUserInterfaceEnabled =false;
		}else{
			// With the defaults (show 1.3, fade 0.5), hiding starts 1.9 s after the fade-in
			// begins, and the box is destroyed 0.5 s later.
			ZENNEMEXUtils.nodeIt(newCreat).runAction(true, CCDelayTime.actionWithDuration(showTime+fadeTime+0.1f),CCCallFunc.act(this,"hideMessage",newCreat,fadeTime));
		}
	}
	
	public void hideMessage(GameObject mesBox,float fadeTime){

		ZENNEMEXUtils.fadeOutThings_dur(ZENNEMEXUtils.nodeIt(mesBox),fadeTime,false);
		
		ZENNEMEXUtils.nodeIt(mesBox).runAction(true, CCDelayTime.actionWithDuration(fadeTime),CCCallFunc.act(this,"realhideMessage",mesBox));
	}
	public void realhideMessage(GameObject mesBox){

		Destroy(mesBox);

	}
	public void forceHideMessage(){
		Destroy(newestMesBos);
	}
	public void  hideAllMessage(){
		// Unity delays Destroy until the end of the frame, so the children stay in place while
		// this loop runs.
		foreach(Transform child in mesContainer.transform){
			Destroy(child.gameObject);
		}
	}
	/// <summary>
	/// Also counts boxes that are still fading out.
	/// </summary>
	public bool isMessegeShowing(){
		return mesContainer.transform.childCount >0;
	}
	public void  hideAllMessageWithAni(float fadeTime){
		foreach(Transform child in mesContainer.transform){
			hideMessage(child.gameObject,fadeTime);
		}
	}
	public void yesPressed(){
		
		// Input is turned back on before the boxes close with a 0.2 s fade, and only then is the
		// delegate told.
		UserInteractionHandler.getInstance().isUserInterfaceEnabled =true;
		
		hideAllMessageWithAni(0.2f);
		
		if(chooseBoxDelegate!=null){
			chooseBoxDelegate.yesPressed();
		}
	}
	public void noPressed(){
		
		UserInteractionHandler.getInstance().isUserInterfaceEnabled =true;
		
		hideAllMessageWithAni(0.2f);
		
		if(chooseBoxDelegate!=null){
			chooseBoxDelegate.noPressed();
		}
	}
}
