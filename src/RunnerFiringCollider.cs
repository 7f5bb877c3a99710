/*
 * Starts any entering MovingObstacle and plays any entering AnimationObstacle's animation; a
 * single object may trigger both.
 */
using UnityEngine;

public class RunnerFiringCollider
	:
	MonoBehaviour
{
	void OnTriggerEnter(Collider col)
	{
		MovingObstacle movingObstacle = col.transform.GetComponent<MovingObstacle>();

		if(movingObstacle != null)
		{
			movingObstacle.Move();
		}

		AnimationObstacle animationObstacle = col.transform.GetComponent<AnimationObstacle>();

		if(animationObstacle != null)
		{
			animationObstacle.PlayAnimation();
		}
	}
}
