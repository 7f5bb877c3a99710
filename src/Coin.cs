/*
 * Collectible coin that spins in place and credits gold to the running player when hit. Awake
 * records the local transform, so each hit and each reopen from the pool can restore it. OnHit
 * stops the spin, pays out, hides the coin and resets it. OnOpen shows it again, restarts the spin
 * and sets the doubling effect to match the current MultiplyBuff. Absorb tweens the coin toward a
 * target, and OnClose removes that tween so a recycled coin does not keep moving.
 */
using UnityEngine;
using System.Collections;

public class Coin : TriggerObject
{
    // 触发的金额
    public int gold = 0;

    // 初始化信息
    Vector3 initPos;
    Quaternion initRotation;
    Vector3 initScale;

    // 旋转速度
    float rotateSpeed = 2.0f;

    public GameObject MultiplyEffect;

    void Awake()
    {
        initPos = transform.localPosition;
        initRotation = transform.localRotation;
        initScale = transform.localScale;
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(Rotate());
    }

    // 旋转
    IEnumerator Rotate()
    {
        // The random delay of 0.1 to 1.9 seconds staggers coins so they don't all turn in step.
        float time = Random.Range(0.1f, 1.9f);
        yield return new WaitForSeconds(time);

        while (true)
        {
            // Turns 2 degrees about Y per frame, so the spin speed follows the frame rate.
            transform.Rotate(0, rotateSpeed, 0);
            yield return null;
        }
    }

    // 被撞击
    protected override void OnHit()
    {
        StopAllCoroutines();

        // A coin with gold 5 credits 10 while MultiplyBuff is active and 5 otherwise.
        SoundManager.instance.PlayOnce(SoundTypes.HitCoin);

        // 玩家加钱
        DataManager.instance.RunningGamer.AddGold(RunnerController.instance.buffList.IsAffect<MultiplyBuff>() ? gold * 2 : gold);

        CoinGUICollection.instance.coinCollected(gold);

        // 销毁自己
        DestroySelf();

        // 回复初始化
        ResetTransform();
    }

    // 重载
    public override void OnOpen()
    {
        ReloadSelf();

        ResetTransform();

        // 开始旋转
        StartCoroutine(Rotate());

        // The effect reflects the buff at reopen time only; coins that are already open are not
        // updated here.
        if (RunnerController.instance.buffList.IsAffect<MultiplyBuff>())
        {
            ShowMultiplyEffect();
        }
        else
        {
            HideMultiplyEffect();
        }
    }

    // 回收
    public override void OnClose()
    {
        ReloadSelf();
        StopAllCoroutines();

        // A tween left by Absorb would keep moving a pooled coin after it is reused, so it is
        // removed.
        TweenTransform tween = GetComponent<TweenTransform>();
        if (tween != null)
        {
            Destroy(tween);
        }
    }

    // 被收集
    public void Absorb(Transform target)
    {
        TweenTransform.Begin(gameObject, 0.5f, transform, target);
    }

    // 恢复物件的初始化
    void ResetTransform()
    {
        transform.localPosition = initPos;
        transform.localRotation = initRotation;
        transform.localScale = initScale;
    }

    public void ShowMultiplyEffect()
    {
        if (MultiplyEffect != null)
        {
            MultiplyEffect.SetActive(true);
        }
    }

    public void HideMultiplyEffect()
    {
        if (MultiplyEffect != null)
        {
            MultiplyEffect.SetActive(false);
        }
    }

}
