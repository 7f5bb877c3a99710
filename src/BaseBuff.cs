using UnityEngine;
using System.Collections;
public abstract class BaseBuff :MonoBehaviour
{
    public float duration;//秒

    public int effectID;
    GameObject effect;

    protected  abstract void OnBegin();
    protected  abstract void OnEnd();

    protected void initEffect()
    {
        if(effect == null)
        {
            var data = DataManager.instance.effectData.GetData(effectID);
            if(data == null)
            {
                return;
            }
            effect = Instantiate(data.prefab, RunnerController.instance.transform.position, Quaternion.identity) as GameObject;
            effect.name = "Effect";
            //将特效对象设置为道具对象的子对象
            effect.transform.parent = transform;
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localRotation = Quaternion.identity;
        }
        if(effect != null)
        {
            effect.SetActive(true);
        }
    }

    public void Play()
    {
        // OnBegin must run first. Subclasses set effectID and duration there, and initEffect and
        // Cancel then read them. A countdown left from an earlier Play is stopped first, so a buff
        // added again runs its full duration once.
        StopAllCoroutines();
        OnBegin();
        initEffect();

        StartCoroutine(Cancel());
    }

    protected virtual void UpdateTime()
    {

    }

    /// <summary>
    /// Counts duration down each frame. Setting it to 0 elsewhere ends the buff on the next frame,
    /// which hides the effect and calls OnEnd.
    /// </summary>
    IEnumerator Cancel()
    {
        //过几秒后
        while( duration > 0)
        {
            duration -= Time.deltaTime;
            UpdateTime();
            yield return 0;
        }
	    //隐藏特效
	    if(effect != null)
	    {
		    effect.SetActive(false);
	    }
        OnEnd();
        StopAllCoroutines();
    }
};
