/*
 * Cycles a legacy Animation component between an idle clip and randomly chosen show clips. Idle
 * crossfades to the idle clip, clears the current show name and starts a coroutine that waits
 * three seconds, then crossfades to a random show clip. Update calls Idle again once that clip
 * stops playing.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

public class DriverAnimation : MonoBehaviour
{
	public string idleAnimationName;
	public List<string>showAnimationNames = new List<string>();

	private float idleAnimationTime = 3f;
	private string curShowAnimationName = string.Empty;

	void Start()
	{
		Idle();
	}
	
	public void Idle()
	{
		animation.CrossFade(idleAnimationName);
		curShowAnimationName = string.Empty;
		StartCoroutine(Show());
	}

	public void PlayShowAction()
	{
		// The int overload of Random.Range excludes its upper bound, so the index is 0 to Count-1.
		int rand = UnityEngine.Random.Range(0, showAnimationNames.Count());
		string animationName = showAnimationNames[rand];
		animation.CrossFade(animationName);
		curShowAnimationName = animationName;
	}

	IEnumerator Show()
	{
		yield return new WaitForSeconds (idleAnimationTime);
		PlayShowAction ();
	}

	void Update()
	{
		if (curShowAnimationName == string.Empty)
		{
			return;
		}

		if (!animation.IsPlaying(curShowAnimationName))
		{
			Idle();
		}
	}
}
