/*
 * Obstacle that plays readyAnimName when reopened. After PlayAnimation is called, it waits
 * WaitSecond seconds and then plays activeAnimName; hits go to Obstacle's handling.
 */
using UnityEngine;
using System.Collections;


public class AnimationObstacle : Obstacle
{
    public string readyAnimName;
    public string activeAnimName;

    private Animation ani;
    public float WaitSecond;

    void Awake()
    {
        // The first Animation found in the children plays both clips.
        ani = GetComponentInChildren<Animation>();
    }

    protected override void OnHit()
    {
        base.OnHit();
    }

    public override void OnOpen()
    {
        ReloadSelf();
        ani.Play(readyAnimName);
    }

    public void PlayAnimation()
    {
        StartCoroutine(DoWait());
    }

    IEnumerator DoWait()
    {
        yield return new WaitForSeconds(WaitSecond);

        ani.Play(activeAnimName);
    }

}
