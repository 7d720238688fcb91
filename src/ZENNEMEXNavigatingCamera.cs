/*
 * Eases a camera rig each frame toward a target pose, orthographic size and field of view. Awake
 * seeds the targets from the current transform and the child Camera, and Start reads that camera,
 * so Awake must run first. Update works out a per-axis speed, smooths it against the previous
 * frame's speed, and passes it to refreshCameraMove. Rotation steps by its shortest angle to the
 * target and size by its raw gap, times a factor and UIScene.gamePlayDeltaTime.
 */
using UnityEngine;


public class ZENNEMEXNavigatingCamera :CC3Node
{
		[HideInInspector]
		public Vector3 cameraSpeed;
		[HideInInspector]
		public Vector3 cameraDirectionSpeed;
		public Vector3 cameraMoveSpeedFactor = new Vector3 (1, 1, 1);
		public Vector3 desCameraDirectionSpeedFactor = new Vector3 (1, 1, 1);
		public float desUniformScaleSpeedFactor = 1;
		public Vector3 constantSpeed = new Vector3 (0, 0, 0);
		/// <summary>
		/// Per-axis weight for the speed: 1 chases desCameraLocation, 0 uses constantSpeed, and
		/// values in between blend the two.
		/// </summary>
		public Vector3 desCameraLocationMask = new Vector3 (1, 1, 1);

		[HideInInspector]
		private
		Vector3 _desCameraLocation;

		public Vector3 desCameraLocation {
				get {
						return _desCameraLocation;
				}
				set {
						_desCameraLocation = value;
						if (
				_desCameraLocation.z > 20) {
				}
				}
		}
		/// <summary>
		/// Outside these bounds the overshoot times limitForce is added to the speed, so the camera
		/// is pulled back over several frames rather than clamped.
		/// </summary>
		public Vector3 limitMin = new Vector3 (-999999, -999999, -999999);
		public Vector3 limitMax = new Vector3 (999999, 999999, 999999);
		public float limitForce = 1;
		public float speedLimit = 9999;
		public Camera  realCamera;
		public float desFiledOfView;
		[HideInInspector]
		public Vector3 desCameraDirection;
		[HideInInspector]
		public float uniformScaleSpeed;
		[HideInInspector]
		public float desUniformScale;
		[HideInInspector]
		public float uniformScale {
				get {
						return realCamera.gameObject.GetComponent<Camera> ().orthographicSize;
				}
				set {
						realCamera.gameObject.GetComponent<Camera> ().orthographicSize = value;
				}
		}

		// Use this for initialization

		void Awake ()
		{
				desCameraDirection = gameObject.transform.localEulerAngles;
				// Starting the targets at the current pose keeps the camera still until a target
				// is changed.
				desCameraLocation = this.transform.localPosition;
				realCamera = this.GetComponentInChildren<Camera> ();
				desUniformScale = realCamera.gameObject.GetComponent<Camera> ().orthographicSize;
		}
		// Use this for initialization
		void Start ()
		{
				go = this.gameObject;
				desFiledOfView = realCamera.fieldOfView;
		}

		

		/// <summary>
		/// Previous frame's smoothed speed, which carries momentum into the next frame.
		/// </summary>
		Vector3 lastSpeed = new Vector3 (0, 0, 0);
		// Update is called once per frame
		void Update ()
		{
				tempSpeed = desCameraLocation - this.transform.localPosition;
				// With mask 1 and a gap of 6, the speed is 6; with mask 0 it is constantSpeed.x.
				cameraSpeed.x = Mathf.Lerp (constantSpeed.x, tempSpeed.x, desCameraLocationMask.x);
				cameraSpeed.y = Mathf.Lerp (constantSpeed.y, tempSpeed.y, desCameraLocationMask.y);
				cameraSpeed.z = Mathf.Lerp (constantSpeed.z, tempSpeed.z, desCameraLocationMask.z);
				// Keeps 20% of the new speed each frame: a constant gap of 10 from rest gives 2,
				// then 3.6, then 4.88.
				cameraSpeed = 0.20f * cameraSpeed + 0.8f * lastSpeed;
				lastSpeed = cameraSpeed;
				refreshCameraMove (UIScene.gamePlayDeltaTime);


				Vector3 nowAngles = gameObject.transform.localEulerAngles;
				cameraDirectionSpeed = new Vector3 (Mathf.DeltaAngle (nowAngles.x, desCameraDirection.x), Mathf.DeltaAngle (nowAngles.y, desCameraDirection.y), Mathf.DeltaAngle (nowAngles.z, desCameraDirection.z));
				refreshCameraRotation (UIScene.gamePlayDeltaTime);

				uniformScaleSpeed = desUniformScale - uniformScale;
				refreshCameraScale (UIScene.gamePlayDeltaTime);


				if (desFiledOfView != realCamera.fieldOfView) {
						// Closes 5% of the remaining gap per frame: 60 toward 40 gives 59, then
						// 58.05.
						realCamera.fieldOfView += (desFiledOfView - realCamera.fieldOfView) * 0.05f;
				}
		
		}

		private Vector3 tempLoc;
		private Vector3 moveDelta;
		private Vector3 tempSpeed;
		/// <summary>
		/// 刷新摄像机的位置
		/// </summary>
		private void refreshCameraMove (float time)
		{
				if (!this.cameraSpeed.Equals (Vector3.zero)) {
						tempLoc = transform.localPosition;
						//限制速度不要超过speedLimit
						tempSpeed = Vector3.ClampMagnitude (cameraSpeed, speedLimit);

						//机制运动范围
						if (tempLoc.x > limitMax.x) {
								// Example: limitMax.x 10, x 12, limitForce 1 adds -2.
								tempSpeed.x += (limitMax.x - tempLoc.x) * limitForce;
						}
						if (tempLoc.y > limitMax.y) {
								tempSpeed.y += (limitMax.y - tempLoc.y) * limitForce;
						}
						if (tempLoc.z > limitMax.z) {
								tempSpeed.z += (limitMax.z - tempLoc.z) * limitForce;
						}
						if (tempLoc.x < limitMin.x) {
								tempSpeed.x += (limitMin.x - tempLoc.x) * limitForce;
						}
						if (tempLoc.y < limitMin.y) {
								tempSpeed.y += (limitMin.y - tempLoc.y) * limitForce;
						}
						if (tempLoc.z < limitMin.z) {
								tempSpeed.z += (limitMin.z - tempLoc.z) * limitForce;
						}

						//计算移动向量
						 moveDelta = Vector3.Scale (tempSpeed, cameraMoveSpeedFactor) * time;
						//应用移动向量
						 tempLoc = transform.localPosition + moveDelta;
						transform.localPosition = tempLoc;
				}
		}

		public void stopMoveInstantly ()
		{
				cameraSpeed = Vector3.zero;
				// lastSpeed must be cleared too, or the smoothing in Update would bring back the
				// old speed; axes with a nonzero mask still move if a gap to the target remains.
				lastSpeed = Vector3.zero;
				constantSpeed = Vector3.zero;
		}

		/// <summary>
		/// 刷新摄像机的方向
		/// </summary>
		private void refreshCameraRotation (float time)
		{
				if (!this.cameraDirectionSpeed.Equals (Vector3.zero)) {
						//应用移动向量
						transform.localEulerAngles += Vector3.Scale (cameraDirectionSpeed, desCameraDirectionSpeedFactor) * time;
				}
		}

		private void refreshCameraScale (float time)
		{
				if (uniformScaleSpeed != 0) {
						uniformScale += ((uniformScaleSpeed) * time) * desUniformScaleSpeedFactor;
				}
		}

		//立刻将摄像机移动到指定地方
		private void moveToDesInstantly ()
		{
				// Leaves lastSpeed and field of view as they were.
				this.transform.localEulerAngles = desCameraDirection;
				this.transform.localPosition = desCameraLocation;
				uniformScale = desUniformScale;
		}

}
