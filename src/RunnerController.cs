/*
 * Moves the runner along the current lane's spline each frame and reads keyboard and drag input
 * into a single direction. That direction becomes a lane switch, jump or roll on the child
 * PlaneController, or an action of the motion trigger. Update handles the motion trigger first,
 * then movement, then clicks. Movement happens only while running is true, which Begin and Relive
 * set, and only after ResetSpline, InsertSpline or a lane switch has supplied a spline. Clicks on
 * attackable moving obstacles launch a missile, and Dead and Hurt send hits to the plane, sound
 * and game status.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RunnerController
	:
	MonoBehaviour
{
	Camera gameCamera;

	CurvySplineBase mSpline;
	/// <summary>
	/// Position parameter along mSpline; UpdateAction treats the value 1 as the end of the current
	/// spline.
	/// </summary>
	float mTotalFragment;
	Transform mTransform;
	/// <summary>
	/// Sideways speed, in units per second, at which the runner closes the gap to a new lane's
	/// spline.
	/// </summary>
	public float SwitchSpeed = 2;
	/// <summary>
	/// Spline point reached last frame. UpdateAction moves the transform by the change from this
	/// point rather than onto the point, so a lane-switch offset is kept and closed gradually.
	/// </summary>
	Vector3 mLastPosOnSpline;
	public static RunnerController instance;

	InputDirections directInput;

	LanePositions positionStand;
		
	/// <summary>
	/// Set when a key or press begins and cleared once a direction is recognized, so one press
	/// yields at most one direction.
	/// </summary>
	bool activeInput;
	Vector2 touchStartPos;

	Transform playerDeadPos;

	/// <summary>
	/// Local offsets and durations read by PlaneController's tweens; rotateAngle is in degrees.
	/// </summary>
	public Vector3 jumpPoint = new Vector3(0, 4, 10);

	public float jumpTime = 0.4f;

	public Vector3 rollPoint = new Vector3(0, -4, 10);
	public float rollTime = 0.4f;

	public float backTime = 0.6f;

	public float rotateTime = 0.2f;

	public float rotateAngle = 750;

	Vector3 initCameraPos = Vector3.zero;

	public BuffList buffList { get; set; }
	public PlaneController plane { get; set; }

	public MotionMovieTrigger motionMovieTrigger { get; set; }
	public bool running { get; set; }

	public RunnerAbsorbCollider AbsorbCollider { get; set; }
	public RunnerFiringCollider FiringCollider { get; set; }

	void Awake()
	{		
		instance = this;

		mTransform = transform;
		mTotalFragment = 0;

		// Each tagged object must exist when Awake runs, because the lookup results are
		// dereferenced directly.
		buffList = GameObject.FindWithTag(GlobalDefine.Tag_BuffList).GetComponent<BuffList>();

		gameCamera = GameObject.FindWithTag(GlobalDefine.Tag_GameCamera).camera;

		AbsorbCollider = GameObject.FindWithTag(GlobalDefine.Tag_RunnerAbsorbCollider).GetComponent<RunnerAbsorbCollider>();
		FiringCollider = GameObject.FindWithTag(GlobalDefine.Tag_RunnerFiringCollider).GetComponent<RunnerFiringCollider>();

		playerDeadPos = GameObject.FindWithTag(GlobalDefine.Tag_PlayerDeadPos).transform;

		directInput = InputDirections.Null;
		positionStand = LanePositions.Middle;
		activeInput = false;
		touchStartPos = Vector3.zero;

		AbsorbCollider.gameObject.SetActive(false);

		// Saved so that Begin can restore the camera's starting local position.
		initCameraPos = gameCamera.transform.localPosition;
	}

	public void InitPlane()
	{
		RunnerDataEntry data = DataManager.instance.runnerData.GetData(1);

		if (data == null)
		{
			return;
		}

		// Removes a previous plane so that repeated calls keep a single child named Plane.
		Transform planeTransform = transform.FindChild("Plane");
		
		if (planeTransform != null) 
		{
			Destroy(planeTransform.gameObject);
		}

		GameObject player = Instantiate(data.prefab) as GameObject;

		if (player == null)
		{
			return;
		}

		player.name = "Plane";

		player.transform.parent = transform;
		player.transform.localPosition = Vector3.zero;
		player.transform.localRotation = Quaternion.identity;

		plane = player.GetComponent<PlaneController>();
	}

	public void ResetSpline()
	{
		// Reads positionStand, so calling this after Begin selects the middle lane's spline.
		mSpline = PlatformManager.CurPlatformManager.GetSpline(positionStand);	
		mTotalFragment = 0;
	}

	public void Begin()
	{
		AbsorbCollider.gameObject.SetActive(false);

		mTotalFragment = 0;
		// If no InsertSpline call follows, the first UpdateAction puts the transform exactly on
		// the spline point, since position += pos - position.
		mLastPosOnSpline = mTransform.position;

		gameCamera.transform.localPosition = initCameraPos;
		gameCamera.transform.localRotation = Quaternion.identity;

		positionStand = LanePositions.Middle;

		running = true;
	}

	public void Relive()
	{
		running = true;

		// Resumes without resetting the lane, spline or position.
		plane.Run();
	}

	public void Stop()
	{
		running = false;
	}
		
	void Update()
	{				
		// UpdateMotion runs first so that, while a motion trigger is set, input is read there once
		// instead of in UpdateAction.
		UpdateMotion();
		UpdateAction();
		UpdateMouseClick();
	}

	void UpdateMotion()
	{
		if (motionMovieTrigger == null)
		{
			return;
		}
			
		CheckKeyInput();
		CheckTouchInput();

		if (directInput != InputDirections.Null && directInput == motionMovieTrigger.qteDir)
		{
			// A matching direction fires the trigger and halts spline movement until running is
			// set again, for example by Relive or Begin.
			motionMovieTrigger.DoMotion();

			running = false;
		}
	}

	void UpdateAction()
	{
		if (!running)
		{
			return;
		}

		if (mSpline == null)
		{
			return;
		}

		if (!mSpline.IsInitialized)
		{
			return;
		}

		int modeDirection = 1;

		

		// The exact comparison works because clamped movement stops the parameter at 1; the next
		// spline is requested before this frame's MoveBy.
		if (mTotalFragment == 1) 
		{
			PlatformManager.CurPlatformManager.SwitchNextSpline();
		}

		float speed = DataManager.instance.GetSpeed();
		Vector3 pos = mSpline.MoveBy(ref mTotalFragment, ref modeDirection, speed * Time.deltaTime, CurvyClamping.Clamp);
		Vector3 tan = mSpline.GetTangent(mTotalFragment);

		// Adds only the spline's advance since last frame, so a sideways offset left by a lane
		// switch stays here and is reduced below at SwitchSpeed.
		mTransform.position += pos - mLastPosOnSpline;

		//for input; with a motion trigger, UpdateMotion has already read this frame's input
		if (motionMovieTrigger == null)
		{
			CheckKeyInput();
			CheckTouchInput();
		}

		// After a lane switch, mSpline and mTotalFragment refer to the new lane, so the target
		// point is read again from it.
		if (CheckLane())
		{
			pos = mSpline.Interpolate(mTotalFragment);
		}

		mTransform.forward = tan;

		Vector3 dif = mTransform.position - pos;
		// Gaps under about 0.71 units (0.5 squared distance) are left alone. Larger gaps shrink by
		// SwitchSpeed * deltaTime, for example 2 * 1/60 ≈ 0.033 units per frame at 60 fps.
		if (dif.sqrMagnitude > 0.5f)
		{
			mTransform.position -= dif.normalized * SwitchSpeed * Time.deltaTime;
		}

		// Stores the lane's target point so that next frame's delta is measured along the new
		// spline.
		mLastPosOnSpline = pos;
	}

	void CheckKeyInput()
	{
		//for test
		if(Input.anyKeyDown)
		{
			activeInput = true;
		}

		if(activeInput)
		{
			// Held keys are checked in the order A, D, W, S, so the first held key in that order
			// wins.
			if(Input.GetKey(KeyCode.A))
			{
				directInput = InputDirections.Left;

				activeInput = false;
			}
			else if(Input.GetKey(KeyCode.D))
			{
				directInput = InputDirections.Right;

				activeInput = false;
			}
			else if(Input.GetKey(KeyCode.W)) 
			{
				directInput = InputDirections.Up;

				activeInput = false;
			}
			else if(Input.GetKey(KeyCode.S)) 
			{
				directInput = InputDirections.Down;

				activeInput = false;
			}
		}
		else
		{
			// Recognizing a direction clears activeInput, and this method runs before
			// CheckTouchInput. As a result, the next frame resets the direction here, so each
			// direction lasts a single frame.
			directInput = InputDirections.Null;
		}
	}

	void CheckTouchInput()
	{
		if(Input.GetMouseButtonDown(0))
		{
			touchStartPos = Input.mousePosition;
			activeInput = true;
		}

		// Drags shorter than 20 pixels on both axes give no direction. The horizontal tests run
		// first, so a drag 25 right and 30 up is classified by the horizontal branch.
		if(Input.GetMouseButton(0) && activeInput)
		{
			float angle = GameKitUtility.GetAngle(touchStartPos, Input.mousePosition);

			if(Input.mousePosition.x - touchStartPos.x > 20)
			{
				if(angle < 45 && angle > -45)
				{
					directInput = InputDirections.Right;

					activeInput = false;
				}
				else if(angle >= 45)
				{
					directInput = InputDirections.Up;

					activeInput = false;
				}
				else if(angle <= -45)
				{
					directInput = InputDirections.Down;

					activeInput = false;
				}
			}
			else if(Input.mousePosition.x - touchStartPos.x < -20)
			{
				if(angle < 45 && angle > -45)
				{
					directInput = InputDirections.Left;
					activeInput = false;
				}
				else if(angle >= 45)
				{
					directInput = InputDirections.Down;
					activeInput = false;
				}
				else if(angle <= -45)
				{
					directInput = InputDirections.Up;
					activeInput = false;
				}
			}
			else if(Input.mousePosition.y - touchStartPos.y > 20)
			{				
				if(Input.mousePosition.x - touchStartPos.x > 0)
				{
					if(angle > 45 && angle <= 90)
					{
						directInput = InputDirections.Up;
						activeInput = false;
					}
					else if(angle <= 45 && angle >= -45)
					{
						directInput = InputDirections.Right;
						activeInput = false;
					}
				}
				else if(Input.mousePosition.x - touchStartPos.x < 0)
				{
					if(angle < -45 && angle >= -89)
					{
						directInput = InputDirections.Up;
						activeInput = false;
					}
					else if(angle >= -45)
					{
						directInput = InputDirections.Left;
						activeInput = false;
					}
				}
			}
			else if(Input.mousePosition.y - touchStartPos.y < -20)
			{
				if(Input.mousePosition.x - touchStartPos.x > 0)
				{
					if(angle > -89 && angle < -45)
					{
						directInput = InputDirections.Down;
						activeInput = false;
					}
					else if(angle >= -45)
					{
						directInput = InputDirections.Right;
						activeInput = false;
					}				
				}
				else if(Input.mousePosition.x - touchStartPos.x < 0)
				{
					if(angle > 45 && angle < 89)
					{
						directInput = InputDirections.Down;
						activeInput = false;
					}
					else if(angle <= 45)
					{
						directInput = InputDirections.Left;
						activeInput = false;
					}					
				}
			}
		}

		// Releasing the button clears both the direction and the press state.
		if(Input.GetMouseButtonUp(0))
		{
			directInput = InputDirections.Null;
			activeInput = false;
		}
	}

	/// <summary>
	/// Lanes change from Middle to Left or Right, and from Left or Right back to Middle; a turn
	/// outward from an edge lane is ignored. Returns true only when the plane accepted the turn and
	/// the lane changed.
	/// </summary>
	bool CheckLane()
	{		
		if (positionStand == LanePositions.Middle)
		{
			if (directInput == InputDirections.Right)
			{
				if(plane.TurnRight())
				{
					SwitchLane(LanePositions.Right);					

					CameraRotate.instance.MoveRight();
					SoundManager.instance.PlayOnce (SoundTypes.ControlSwitchLane);

					return true;
				}				
			}
			else if (directInput == InputDirections.Left)
			{
				if(plane.TurnLeft())
				{
					SwitchLane(LanePositions.Left);

					CameraRotate.instance.MoveLeft();
					SoundManager.instance.PlayOnce (SoundTypes.ControlSwitchLane);

					return true;
				}	
				
			}
		}
		else if (positionStand == LanePositions.Left)
		{
			if (directInput == InputDirections.Right)
			{
				if(plane.TurnRight())
				{
					SwitchLane(LanePositions.Middle);

					CameraRotate.instance.MoveMiddle();
					SoundManager.instance.PlayOnce (SoundTypes.ControlSwitchLane);

					return true;
				}	
				
			}
		}
		else if (positionStand == LanePositions.Right)
		{
			if (directInput == InputDirections.Left)
			{
				if(plane.TurnLeft())
				{
					SwitchLane(LanePositions.Middle);

					CameraRotate.instance.MoveMiddle();
					SoundManager.instance.PlayOnce (SoundTypes.ControlSwitchLane);

					return true;
				}
			}
		}

		// Down and Up still reach this point after a rejected turn; Roll and Jump ignore them
		// while another move holds the plane's lock.
		if (directInput == InputDirections.Down)
		{
			plane.Roll();
		}
		else if (directInput == InputDirections.Up)
		{
			plane.Jump();
		}

		return false;
	}

	void SwitchLane(LanePositions lane)
	{
		positionStand = lane;

		mSpline = PlatformManager.CurPlatformManager.GetSpline(positionStand);
		// Continues from the nearest point on the new lane's spline, so forward progress carries
		// over.
		mTotalFragment = mSpline.GetNearestPointTF(mTransform.position);
	}

	/// <summary>
	/// Takes over a new spline at the point nearest the runner and advances one frame's step. It
	/// stores that point so the next UpdateAction measures its delta from there.
	/// </summary>
	public void InsertSpline(CurvySplineBase spline)
	{
		mSpline = spline;
		mTotalFragment = mSpline.GetNearestPointTF(mTransform.position);

		int modeDirection = 1;

		float speed = DataManager.instance.GetSpeed();
		Vector3 pos = mSpline.MoveBy(ref mTotalFragment, ref modeDirection, speed * Time.deltaTime, CurvyClamping.Clamp);

		mLastPosOnSpline = pos;
	}

	public void ShowCamera()
	{
		gameCamera.enabled = true;
	}

	public void HideCamera()
	{
		gameCamera.enabled = false;
	}

	public void Dead()
	{
		instance.running = false;

		plane.Dead();

		PlayDeadOnPos();

		SoundManager.instance.PlayOnce (SoundTypes.BackgroundDead);

		GameMain.SetStatus(GameStatuses.Dead);
	}

	void PlayDeadOnPos()
	{
		PlayerDataEntry dataEntry = DataManager.instance.playerData.GetData(DataManager.instance.SelectPlayer);

		if(dataEntry == null)
		{
			return;
		}

		// The dead character is parented to the tagged playerDeadPos object rather than to the
		// plane, and it is destroyed after 2.5 s.
		GameObject player = (GameObject)Instantiate(dataEntry.deadPrefab);
		player.name = "DeadPlayer";
		player.transform.parent = playerDeadPos;
		player.transform.localPosition = Vector3.zero;
		player.transform.localRotation = Quaternion.identity;

		StartCoroutine(DestroyDeadPlayer(player));
	}

	IEnumerator DestroyDeadPlayer(GameObject deadPlayer)
	{
		yield return new WaitForSeconds(2.5f);

		if(deadPlayer == null)
		{
			yield return null;
		}
		DestroyImmediate(deadPlayer);
	}

	public void Hurt()
	{
		plane.Hurt();

		buffList.AddBuff<InvincibleExBuff>();
		SoundManager.instance.PlayOnce (SoundTypes.Hurt);
	}

	void UpdateMouseClick()
	{
		if(GUIManager.instance == null)
		{
			return;
		}

		if(GUIManager.instance.IsOverUI())
		{
			return;
		}

		// Acts on a left-button release only when a GUIManager exists and the pointer is not over
		// UI.
		if(!Input.GetMouseButtonUp(0))
		{
			return;
		}

		if (gameCamera == null)
		{
			return;
		}

		Ray ray = gameCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo;
		// The raycast hits only the layer named Trigger_MovingObstacle, up to 150 units from the
		// camera.
		int mask = 1 << LayerMask.NameToLayer("Trigger_MovingObstacle");
		
		if(Physics.Raycast(ray, out hitInfo, 150, mask))
		{
			// The hit collider may belong to a child object, so the MovingObstacle is looked up
			// through its parents.
			MovingObstacle movingObstacle = GameKitUtility.GetParent<MovingObstacle> (hitInfo.transform);

			if(movingObstacle != null)
			{
				if (movingObstacle.CanBeAttack)
				{
					SpawnObject missile = SpawnManager.instance.Spawn(SpawnTypes.Trigger, "plane_missile", null, Vector3.zero, Quaternion.identity, Vector3.one);

					Missile missileController = missile.transform.GetComponentInChildren<Missile>();

					if (missileController != null)
					{
						// The missile starts at the runner's local position and receives the
						// obstacle as its target through Absorb.
						missileController.transform.localPosition = transform.localPosition;

						missileController.Absorb(movingObstacle.transform);
					}
				}				
			}
		}
	}
}
