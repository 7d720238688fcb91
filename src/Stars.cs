/*
 * Turns a placed star into either a bonus item or a collectible that the main character pulls in.
 * Update moves it through eatState 0 (idle), 1 (flying to the character, entered through
 * collision) and 2 (eaten). eaten pays out stars and replays the burst, and finishEating, run 1.5
 * s later, notifies any registered delegate and destroys the object.
 */
using UnityEngine;

public class Stars : CC3Node, ICollisionWithPlayer {
	GameObject mainC;
	public bool isBalloonStar = false;
	public GameObject eatPar;
	public bool canChangeToBigStar = true;
	public bool willForceToChangeToBigStar = false;

	public bool willRandomPosition = false;
	private int frameNum = 10;

	void Start () {
		if(UIScene.INSTANCE==null){
			return;
		}

		int sugarLevel = ZENNEMEXGameModel.INSTANCE.getIntData("jf9e89jj834fj^&Y87f9oi_"+(int)ESkillType.BigStarBaseShowChance);
		// && binds tighter than ||, so the random check applies only to a non-balloon star, while
		// willForceToChangeToBigStar alone is enough; canChangeToBigStar gates both. The chance is
		// 5+2×level percent, so level 3 gives 11.
		if(canChangeToBigStar && ( ((JWExtensions.arc4random(this) % 100) < (5f+sugarLevel*2f)) && isBalloonStar==false || willForceToChangeToBigStar)){
			changeToBigStar();
			return;
		}

		fp = GetComponentInParent<FakePerspectiveScalor> ();
		mainC = UIScene.INSTANCE.mainCharacter;

		Vector2 p = new Vector2();
		{
			Vector3 tep = this.transform.localPosition;
			p.x = tep.x;
			p.y = tep.y;
		}
		// The angle is a random whole degree from 0 to 359, and the rotated point is used only
		// when willRandomPosition is set.
		p = ZENNEMEXUtils.roatatX_Y_byAngle(p.x, p.y, JWExtensions.arc4random(this)%360);
		if(willRandomPosition){
			this.transform.localPosition = new Vector3(p.x, p.y, this.transform.localPosition.z);
		}
		SceneContainer sce = GetComponentInParent<SceneContainer>();
		inCharpIndex = (int)sce.gameLevelParams.x;
		if(this.GetComponent<MeshRenderer>().sharedMaterial!=UIScene.INSTANCE.starMat[inCharpIndex]){
			this.GetComponent<MeshRenderer>().sharedMaterial = UIScene.INSTANCE.starMat[inCharpIndex];
		}
	}

	/// <summary>
	/// Hands the object over to an ItemContainer forced to BigStar. mainC is never set on this
	/// path, so Update stays idle until the deferred Destroy removes this script.
	/// </summary>
	public void changeToBigStar () {
		GameObject.Destroy(this.GetComponent<MeshRenderer>());
		GameObject.Destroy(this.GetComponent<MeshFilter>());
		GameObject.Destroy(this.GetComponent<BoxCollider>());
		foreach(Transform t in this.transform){
			GameObject.Destroy(t.gameObject);
		}
		this.transform.localScale = new Vector3(1,1,1);
		ItemContainer i = this.gameObject.AddComponent<ItemContainer>();
		i.willForceItem = true;
		i.forceItemType = EItemType.BigStar;
		i.willItemAddSpeed = false;
		i.willDisablePar = true;
		GameObject.Destroy(this);
	}

	private MonoBehaviour dele;
	private string callback;
	public void forceBeginEatingWithFinishDele(MonoBehaviour dele, string callback){
		// Cleared so that collision does not return early. The delegate is stored afterwards,
		// which works because it is read only in finishEating.
		isBalloonStar = false;
		collision(null,EColiNodeType.star);
		this.dele = dele;
		this.callback = callback;
	}
    public bool collision(GameObject go, EColiNodeType type)
    {
		if(isBalloonStar){
			return true;
		}

		// Only the first hit starts the flight; later calls just return true.
		if(eatState==0){
			eatState=1;
			this.transform.SetParent( UIScene.INSTANCE.eatingStarContainer.transform ,true);
			beginEatLocZ = this.transform.position.z;

			ZENNEMEXUtils.nodeIt(this.gameObject).stopAllActions();
		}
		return true;
	}

	private int eatState = 0;
	private Vector3 te = new Vector3();

	private FakePerspectiveScalor fp;
	private float beginEatLocZ;
	private int inCharpIndex;

	void Update () {
		if(UIScene.INSTANCE==null||mainC==null){
			return;
		}

		float distance2d = Vector2.Distance(this.transform.position, UIScene.INSTANCE.mainCharacter.transform.position);

		if(fp!=null){
			// The distance is divided by the scaler's x scale, and z must also match within 0.1.
			if(Mathf.Abs(distance2d / fp.gameObject.transform.localScale.x) < UIScene.INSTANCE.suckStarDistance){
				if(Mathf.Abs(this.transform.position.z - UIScene.INSTANCE.mainCharacter.transform.position.z)<0.1f){
					collision(null,EColiNodeType.star);
				}
			}
		}

		if(eatState==1){
			te = this.transform.position;
			float v = Vector3.Magnitude(mainC.transform.position - te);
			float re = ((float)Application.targetFrameRate)/60;
			// A targetFrameRate of zero or below, such as Unity's default of -1, stops the flight.
			if(re<=0){
				return;
			}
			// The step is eatingSpeed×frameNum/re, capped at v+0.1 and at 0.3. frameNum starts at
			// 10 and grows each frame, so the star speeds up as it flies.
			te += (mainC.transform.position - te)/v*
				Mathf.Min(UIScene.INSTANCE.eatingSpeed*frameNum/re,Mathf.Min(v+0.1f,0.3f));

			te.z = mainC.transform.position.z;
			this.transform.position=te;

			if(v<=0.1f){
				eaten();
			}else{
				frameNum++;
			}
		}
	}
	
	void eaten () {
		eatState = 2;
		UIScene.INSTANCE.starChangeSpeed (beginEatLocZ, 0);
		eatPar.transform.SetParent(UIScene.INSTANCE.mainCharacter.transform,true);
		eatPar.transform.localPosition = Vector3.zero;
		eatPar.transform.localScale = new Vector3( eatPar.transform.localScale.x, eatPar.transform.localScale.x, eatPar.transform.localScale.x );
		ZENNEMEXUtils.particleReplay (eatPar.GetComponent<ParticleSystem>());
		
		// An alpha of 0 hides the star while the particles play.
		this.GetComponent<MeshRenderer>().material.SetColor("_ColorMultiply", new Color (1f,1f,1f,0)); 
		ZENNEMEXUtils.nodeIt (this.gameObject).runAction (new CCActions[] { CCDelayTime.actionWithDuration (1.5f), CCCallFunc.act (this, "finishEating") });
		UIPlaying.INSTANCE.addStarNum(getStarPerEaten(), false);
	}

	int getStarPerEaten () {
		return UIScene.INSTANCE.starItemIncreaseNumber + 1;
	}

	public void finishEating(){
		if(dele!=null){
			ZENNEMEXUtils.nodeIt(dele.gameObject).runAction(new CCActions[] { CCCallFunc.act(dele,callback) });
		}

		Destroy(eatPar);
		Destroy(this.gameObject);
	}
}
