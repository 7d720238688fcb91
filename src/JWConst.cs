/*
 * Distances along the camera's forward travel that decide when obstacles are destroyed and when
 * new blocks and levels are spawned.
 */
using UnityEngine;

public class JWConst {
	/**
	 * 销毁距离摄像头后面的30.01，即更远的障碍物将被销毁(可撤销)  -30.01f
	 */
	public const float CDestroyLevelDistanceBack = -30.01f;
	/**
	 * 摄像头向前移动固定距离后，将生成一个新的图块 2f
	 */
	public const float CAddBlockDistance = 2f;
	/**
	 * 摄像头向前移动固定距离后，将生成一个新的level 9f
	 */
	public const float CAddNewLevelDistance = 9f;
	public const float CAddNewChapterDistance = 0f;
}
