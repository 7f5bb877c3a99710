/*
 * Pulls any Coin entering this trigger toward the runner's current plane.
 */
using UnityEngine;

public class RunnerAbsorbCollider
	:
	MonoBehaviour
{
	void OnTriggerEnter(Collider col)
	{
		Coin coin = col.transform.GetComponent<Coin>();

		if(coin == null)
		{
			return;
		}

		coin.Absorb(RunnerController.instance.plane.transform);
	}
}
