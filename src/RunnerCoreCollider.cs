/*
 * Calls Hit on any TriggerObject that enters this trigger.
 */
using UnityEngine;

public class RunnerCoreCollider
	:
	MonoBehaviour
{
	void OnTriggerEnter(Collider col)
	{
		TriggerObject triggerObject = col.transform.GetComponent<TriggerObject>();

		if(triggerObject == null)
		{
			return;
		}

		triggerObject.Hit();
	}
}
