/*
 * Missile that acts only on a MovingObstacle marked CanBeAttack. It hides that obstacle, plays the
 * inherited hit effect at its own position and returns its parent SpawnObject to the pool. Absorb
 * flies it toward a target over five seconds, and OnClose removes that tween.
 */
using UnityEngine;

// 导弹
public class Missile : TriggerObject
{
    public void OnTriggerEnter(Collider col)
    {
        // 仅当碰到可移动障碍物时，才处理碰撞
        MovingObstacle obstacle = col.transform.GetComponent<MovingObstacle>();
        if (obstacle == null)
        {
            return;
        }

        if (obstacle.CanBeAttack == false)
        {
            return;
        }

        // 将碰撞物体隐藏
        obstacle.gameObject.SetActive(false);

        // effectPos is set before initEffect so the effect is placed at the missile.
        effectPos = transform;
        initEffect();

        // 回收物体
        SpawnManager.instance.Recover(transform.parent.GetComponent<SpawnObject>());
    }

    protected override void OnHit()
    {
      
    }

    public override void OnOpen()
    {
        ReloadSelf();
    }

    public override void OnClose()
    {
        ReloadSelf();

        TweenTransform tween = GetComponent<TweenTransform>();
        if (tween != null)
        {
            Destroy(tween);
        }
    }

    // 被收集
    public void Absorb(Transform target)
    {
        TweenTransform.Begin(gameObject, 5.0f, transform, target);

        transform.forward = target.forward;
    }

}
