/*
 * Runs a nine-part train along one of two waypoint paths, picked at random in Start, and shows
 * only the matching rail. After a random delay the parts start in three groups of three, aniDur/3
 * apart. Each part loops its path forever. Every frame Update turns each part toward the way it
 * moved since the last frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Train : MonoBehaviour {
	public List<GameObject> trainParts;
	public List<GameObject> rails;
	public List<Vector3> path1=new List<Vector3>();
	public List<Vector3> path2=new List<Vector3>();
	private int pathType;
	private float aniDur=8;
	public Vector2 randomDelay;
	private List<Vector3> pathChosen;
	/// <summary>
	/// Previous local position of parts 0..8, read and rewritten every frame, so trainParts needs
	/// at least nine entries.
	/// </summary>
	private Vector3[] lastPartPosition=new Vector3[9];
	void Start () {
		pathType=this.arc4random()%2;
		if(pathType==0){
			pathChosen=path1;
		}else{
			pathChosen=path2;
		}
		// One pass takes 20 s on path1, so its groups start 0, about 6.67 and 13.33 s after the
		// delay; path2 uses 15 s.
		if(pathType==0){
			aniDur=20;
		}else{
			aniDur=15;
		}

		rails[0].SetActive(true);
		rails[1].SetActive(true);

		if(pathType==0){
			rails[1].SetActive(false);
		}else{
			rails[0].SetActive(false);
		}

		foreach (var item in trainParts) {
			item.SetActive(false);
		}
		ZENNEMEXUtils.nodeIt(gameObject).runAction(
			CCDelayTime.act(Random.Range(randomDelay.x,randomDelay.y)),
			CCCallFunc.act(this,"beginAni1"),CCDelayTime.act(aniDur/3f),
			CCCallFunc.act(this,"beginAni2"),CCDelayTime.act(aniDur/3f),
			CCCallFunc.act(this,"beginAni3"));
	}
	public void beginAni1(){
		moveTrainPart(0,2);
		moveTrainPart(1,1);
		moveTrainPart(2,0);
	}
	public void beginAni2(){
		moveTrainPart(3,2);
		moveTrainPart(4,1);
		moveTrainPart(5,0);
	}
	public void beginAni3(){
		moveTrainPart(6,2);
		moveTrainPart(7,1);
		moveTrainPart(8,0);
	}
	/// <summary>
	/// Copies count-2 waypoints starting at beginIndex. With 10 points, beginIndex 2 takes points
	/// 2..9 and 0 takes 0..7, so each group's first part leads its third by two points.
	/// </summary>
	private void moveTrainPart(int partIndex,int beginIndex){
		trainParts[partIndex].SetActive(true);
		int count=pathChosen.Count;
		Vector3[] path=new Vector3[count-2];
		pathChosen.CopyTo(beginIndex,path,0,path.Length);
		ZENNEMEXUtils.nodeIt(trainParts[partIndex]).runAction(
				CC3MoveOnPath.act(aniDur,path,false).repeatForever());
		lastPartPosition[partIndex]=path[0];
	}
	void Update () {
		rotatPartToPath(0);
		rotatPartToPath(1);
		rotatPartToPath(2);
		rotatPartToPath(3);
		rotatPartToPath(4);
		rotatPartToPath(5);
		rotatPartToPath(6);
		rotatPartToPath(7);
		rotatPartToPath(8);
	}
	private void rotatPartToPath(int pi){
		GameObject Current=trainParts[pi];
		Vector2 vectorFirst;
		vectorFirst= (Vector2)Current.transform.localPosition-(Vector2)lastPartPosition[pi];
		float aniAngle=ZENNEMEXUtils.caculateAngleFromVector(vectorFirst);
		if(pathType==0){
			Current.transform.localEulerAngles=new Vector3(0,0,-90-aniAngle);
			Current.transform.localScale=new Vector3(1,1,1);
		}
		else{
			// On path2 the part is mirrored on x and turned a further 180 degrees.
			Current.transform.localEulerAngles=new Vector3(0,0,-90-aniAngle+180);
			Current.transform.localScale=new Vector3(-1, 1, 1);
		}
		lastPartPosition[pi]=Current.transform.localPosition;
	}
}
