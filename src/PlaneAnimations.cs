/*
 * Runs a legacy Animation component as a per-frame state machine: Update calls whatever method
 * animationState points at, starting with Run. Each one-shot method calls Play on its clip every
 * frame and, once normalizedTime passes 0.95, sets the state back to Run. Dead clears the state
 * instead, so nothing more is called.
 */
using UnityEngine;

public class PlaneAnimations : MonoBehaviour {

	[System.Serializable]
	public class AnimationSet
	{
		public AnimationClip animation;
		public float speedAnimation = 1;
	}
	
	public AnimationSet run;

	private float speed_Run;
	private float default_Speed_Run;

	public AnimationSet turnLeft;
	public AnimationSet turnRight;
	public AnimationSet jump;
	public AnimationSet roll;
	public AnimationSet dead;
	public AnimationSet hurt;
	
	public delegate void AnimationHandle();


	public AnimationHandle animationState;
	
	void Start () 
	{
		default_Speed_Run = 5f;
		animationState = Run;
	}
	
	void Update () 
	{
		if(animationState != null)
		{
			animationState();
		}
	}

	public void Run()
	{
		// Update calls Run every frame, so this early return keeps it from starting the run clip
		// again while it is already playing.
		if(animation.IsPlaying(run.animation.name)) return;
		
		animation.Play(run.animation.name);
		
		// default_Speed_Run is fixed at 5 in Start, so the factor 5/5 is 1 and the clip speed
		// equals run.speedAnimation; for example, 1.5 gives 1.5.
		speed_Run = (5 / default_Speed_Run) * run.speedAnimation;
		
		animation[run.animation.name].speed = speed_Run;
	}

	public void Jump()
	{
		animation.Play(jump.animation.name);
		if( animation[jump.animation.name].normalizedTime > 0.95f)
			animationState = Run;
	}

	public void TurnLeft()
	{
		animation.Play(turnLeft.animation.name);
		if( animation[turnLeft.animation.name].normalizedTime > 0.95f)
			animationState = Run;
	}

	public void TurnRight()
	{
		animation.Play(turnRight.animation.name);
		if( animation[turnRight.animation.name].normalizedTime > 0.95f)
			animationState = Run;
	}

	public void Roll()
	{
		animation.Play(roll.animation.name);
		if( animation[roll.animation.name].normalizedTime > 0.95f)
			animationState = Run;
	}

	public void Dead()
	{
		animation[dead.animation.name].speed = dead.speedAnimation;
		animation.Play(dead.animation.name);
		// With a null state, Update skips the call on every later frame.
		if(animation[dead.animation.name].normalizedTime > 0.95f)
			animationState = null;
	}

	public void Hurt()
	{
		animation.Play(hurt.animation.name);
		if( animation[hurt.animation.name].normalizedTime > 0.95f)
			animationState = Run;
	}
}
