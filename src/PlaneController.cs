/*
 * Builds the vehicle at start by parenting the selected character and pet under their anchor
 * points and then collecting every SkinnedMeshRenderer beneath it. ShowSkin and HideSkin toggle
 * those renderers together with effectList. RunnerController calls Jump, Roll, TurnLeft and
 * TurnRight. Each of these sets the lock, starts a LeanTween and releases the lock in the last
 * completion callback; jump and roll chain an outward tween with a return to the local origin.
 * Run, Dead and Hurt set the PlaneAnimations state without checking the lock, and Dead and Hurt
 * also attach a timed effect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives the vehicle's own moves (jump, roll, lane tilt) with LeanTween and spawns the character,
/// pet and hit effects under it. Transforming is the single lock for all moves, so only one runs at
/// a time.
/// </summary>
public class PlaneController
	:
	MonoBehaviour
{
	/// <summary>
	/// A serializable pair of a clip and its playback speed that can be edited in the Inspector;
	/// speedAnimation defaults to normal speed (1).
	/// </summary>
	[Serializable]
	public class AnimationSet
	{
		public AnimationClip animation;
		public float speedAnimation = 1;
	}
	public Transform playerPoint;
	public Transform petPoint;
	PlaneAnimations animations;

	/// <summary>
	/// Set by Jump, Roll, TurnLeft and TurnRight and cleared only in their final tween callbacks,
	/// so a tween that never completes leaves every move blocked.
	/// </summary>
	bool Transforming = false;

	List<SkinnedMeshRenderer> skinList = new List<SkinnedMeshRenderer>();
	/// <summary>
	/// Public, so it is serialized and can be filled in the Inspector; these objects are switched
	/// on and off together with the skins.
	/// </summary>
	public List<GameObject> effectList = new List<GameObject>();

	void Start()
	{
		skinList.Clear();
		animations = GetComponent<PlaneAnimations>();

		LinkPlayer();
		LinkPet();


		// Collected after LinkPlayer and LinkPet so that the renderers of the newly parented
		// character and pet are included in the skin list.
		SkinnedMeshRenderer[] skinRendererArray = GetComponentsInChildren<SkinnedMeshRenderer>();

		foreach (SkinnedMeshRenderer skin in skinRendererArray)
		{
			skinList.Add(skin);			
		}
	}

	public void ShowSkin()
	{
		foreach (SkinnedMeshRenderer skin in skinList)
		{
			skin.enabled = true;
		}

		foreach (GameObject effect in effectList)
		{
			effect.SetActive(true);
		}
	}

	public void HideSkin()
	{
		foreach (SkinnedMeshRenderer skin in skinList)
		{
			skin.enabled = false;
		}

		foreach (GameObject effect in effectList)
		{
			effect.SetActive(false);
		}
	}

	public void LinkPlayer()
	{
		PlayerDataEntry dataEntry = DataManager.instance.playerData.GetData(DataManager.instance.SelectPlayer);

		// Returns early and leaves playerPoint empty when the selected player has no data entry or
		// the prefab does not instantiate as a GameObject.
		if (dataEntry == null)
		{
			return;
		}

		GameObject player = Instantiate(dataEntry.prefab) as GameObject;

		if (player == null)
		{
			return;
		}

		player.name = "Player";

		Animation anim = player.transform.GetComponent<Animation>();

		// Starts the clip named Run only when the instance has a legacy Animation component.
		if(anim != null)
		{
			anim.Play("Run");			
		}

		player.transform.parent = playerPoint;

		GameKitUtility.Normalize(player);
	}

	public void LinkPet()
	{
		PetDataEntry dataEntry = DataManager.instance.petData.GetData(DataManager.instance.SelectPet);

		if (dataEntry == null)
		{
			return;
		}

		GameObject pet = Instantiate(dataEntry.petPrefab) as GameObject;

		if (pet == null)
		{
			return;
		}

		pet.name = "Pet";

		pet.transform.parent = petPoint;

		GameKitUtility.Normalize(pet);
	}

	public void Run()
	{
		animations.animationState = animations.Run;
	}

	public void Jump()
	{
		if(Transforming)
		{
			return;
		}

		Transforming = true;

		// Holds the lock for jumpTime plus backTime, which is 0.4 + 0.6 = 1.0 s with the defaults;
		// further jumps, rolls and turns are ignored during that time.
		JumpStart();

		CameraRotate.instance.MoveUp();

		SoundManager.instance.PlayOnce (SoundTypes.ControlJump);

		animations.animationState = animations.Jump;
	}

	void JumpStart()
	{
		// Tweens the local position, so the offset is relative to the parent runner, which keeps
		// moving along the spline while the tween runs.
		LeanTween.moveLocal(gameObject, RunnerController.instance.jumpPoint, RunnerController.instance.jumpTime).setOnComplete(this.JumpStartFinished);
	}

	void JumpStartFinished()
	{
		JumpEnd();
	}

	void JumpEnd()
	{
		// Returns to the local origin, which is where InitPlane placed the plane.
		LeanTween.moveLocal(gameObject, Vector3.zero, RunnerController.instance.backTime).setOnComplete(this.JumpEndFinished);
	}

	void JumpEndFinished()
	{
		Transforming = false;
	}

	public bool TurnLeft()
	{
		if(Transforming)
		{
			return false;
		}

		Transforming = true;

		TurnLeftStart();

		animations.animationState = animations.TurnLeft;
		// Returning true tells RunnerController the turn was accepted so it may switch lanes;
		// false means another move holds the lock.
		return true;
	}

	void TurnLeftStart()
	{
		// Spins rotateAngle degrees about the local forward axis over rotateTime, and the right
		// turn uses the negated angle; with the defaults the lock lasts 0.2 s.
		LeanTween.rotateAroundLocal(gameObject, Vector3.forward, RunnerController.instance.rotateAngle, RunnerController.instance.rotateTime).setOnComplete(this.TurnLeftStartFinished);		
	}

	void TurnLeftStartFinished()
	{
		Transforming = false;
	}
		
	public bool TurnRight()
	{
		if(Transforming)
		{
			return false;
		}

		Transforming = true;

		TurnRightStart();

		animations.animationState = animations.TurnRight;
		return true;
	}

	void TurnRightStart()
	{
		LeanTween.rotateAroundLocal(gameObject, Vector3.forward, -RunnerController.instance.rotateAngle, RunnerController.instance.rotateTime).setOnComplete(this.TurnRightStartFinished);		
	}

	void TurnRightStartFinished()
	{
		Transforming = false;
	}

	public void Dead()
	{
		// Unlike the moves, Dead and Hurt ignore the lock and switch the animation state at once.
		animations.animationState = animations.Dead;

		PlayDeadEffect();
	}

	void PlayDeadEffect()
	{
		EffectDataEntry effectData = DataManager.instance.effectData.GetData(15);

		if (effectData == null)
		{
			return;
		}

		// Spawned at the runner's world position, then reparented and reset, so the effect ends up
		// at this plane's origin and orientation and follows it.
		GameObject effect = (GameObject)Instantiate(effectData.prefab, RunnerController.instance.transform.position, Quaternion.identity);
		effect.name = "DeadEffect";
		effect.transform.parent = this.transform;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localRotation = Quaternion.identity;

		StartCoroutine(DestroyDeadEffect(effect));
	}

	IEnumerator DestroyDeadEffect(GameObject effect)
	{
		yield return new WaitForSeconds(2.5f);

		if (effect == null)
		{
			yield return null;
		}
		DestroyImmediate(effect);
	}

	public void Hurt()
	{
		animations.animationState = animations.Hurt;

		PlayHurtEffect();
	}

	void PlayHurtEffect()
	{
		EffectDataEntry effectData = DataManager.instance.effectData.GetData(14);

		if (effectData == null)
		{
			return;
		}

		GameObject effect = (GameObject)Instantiate(effectData.prefab, RunnerController.instance.transform.position, Quaternion.identity);
		effect.name = "HurtEffect";
		effect.transform.parent = this.transform;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localRotation = Quaternion.identity;

		// The hurt effect is removed after 1 s, while the death effect lasts 2.5 s.
		StartCoroutine(DestroyHurtEffect(effect));
	}

	IEnumerator DestroyHurtEffect(GameObject effect)
	{
		yield return new WaitForSeconds(1f);

		if (effect == null)
		{
			yield return null;
		}
		DestroyImmediate(effect);
	}

	public void Roll()
	{
		if(Transforming)
		{
			return;
		}

		Transforming = true;

		RollStart();

		CameraRotate.instance.MoveUp();

		SoundManager.instance.PlayOnce (SoundTypes.ControlRoll);

		animations.animationState = animations.Roll;
	}

	void RollStart()
	{
		// Same two-stage pattern as the jump: it moves to rollPoint over rollTime and then back to
		// the origin over backTime.
		LeanTween.moveLocal(gameObject, RunnerController.instance.rollPoint, RunnerController.instance.rollTime).setOnComplete(this.RollStartFinished);
	}

	void RollStartFinished()
	{
		RollEnd();
	}

	void RollEnd()
	{
		LeanTween.moveLocal(gameObject, Vector3.zero, RunnerController.instance.backTime).setOnComplete(this.RollEndFinished);
	}

	void RollEndFinished()
	{
		Transforming = false;
	}
}
