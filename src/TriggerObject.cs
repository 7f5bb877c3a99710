/*
 * Base for hittable track objects. Hit first spawns the configured effect on the runner, then runs
 * the subclass's OnHit. DestroySelf and ReloadSelf deactivate and reactivate the object, and
 * OnOpen and OnClose are optional hooks.
 */
using UnityEngine;

public abstract class TriggerObject : MonoBehaviour 
{
    public int hitEffect;
    protected Transform effectPos;

    private GameObject effect;

    protected void initEffect()
    {
        EffectDataEntry data = DataManager.instance.effectData.GetData(hitEffect);
        if (data == null)   return;

        effect =(GameObject)Instantiate(data.prefab, RunnerController.instance.transform.position, Quaternion.identity);
        effect.name = "Effect";
        // With no effectPos set, the effect is parented to the runner and follows it; its local
        // position is then raised by 0.5 on y.
        effect.transform.parent = (effectPos == null) ? RunnerController.instance.transform : effectPos;
        effect.transform.localPosition = new Vector3(effect.transform.localPosition.x,
            effect.transform.localPosition.y+0.5f,
            effect.transform.localPosition.z);
        effect.transform.localRotation = Quaternion.identity;

        Invoke("DestroyEffect", 2.0f);
    }

    private void DestroyEffect()
    {
        DestroyImmediate(effect);
    }

    protected void DestroySelf()
    {
        this.gameObject.SetActive(false);
    }

    protected void ReloadSelf()
    {
        this.gameObject.SetActive(true);
    }

    protected abstract void OnHit();

    public void Hit()
    {
        initEffect();
        OnHit();
    }

    public virtual void OnOpen() { }

    public virtual void OnClose() { }
}
