/*
 * Obstacle that, once Move is called, waits WaitSecond seconds and then slides along a Curvy
 * spline each frame, optionally facing the spline tangent. Its local transform is captured in
 * Awake and restored when it is hit or reopened. OnOpen and OnClose clear activeMove, so a
 * recycled obstacle stays still until Move runs again. isHide keeps the skin hidden from Start
 * until Move shows it.
 */
using UnityEngine;
using System.Collections;
using FluffyUnderware.Curvy;

/// <summary>
/// 可移动障碍物
/// </summary>
public class MovingObstacle : Obstacle
{
    public CurvySplineBase spline;         // 道路
    public float speedMove = 15;
    public bool SetOrientation = true;

    bool activeMove = false;                // 是否开始移动
    Vector3 mLastPosOnSpline;                // 上一次在道路上的位置

    public GameObject skin;
    public bool isHide = false;             // 是否隐藏

    Quaternion initRotation;
    Vector3 initScale;

    public bool CanBeAttack;
    public float WaitSecond;

    void Awake()
    {
        // 障碍物自动回复判断依据
        initPos = transform.localPosition;
        initRotation = transform.localRotation;
        initScale = transform.localScale;
    }

    void Start()
    {
        if (isHide && skin != null)
        {
            skin.SetActive(false);
        }
    }

    IEnumerator DoMove()
    {
        while (activeMove && spline != null)
        {
            if (spline && !spline.IsInitialized)
            {
                // Waits a frame and checks again until the spline has finished initializing.
                yield return 0;
                continue;
            }

            // 依赖于一个弯曲的道路
            int dir = -1;
            // Each frame starts from the spline point nearest the current position. dir -1 moves
            // toward lower TF, and Clamp stops movement at the spline end. At speedMove 15 and 60
            // fps, this is about 0.25 units per frame.
            float tf = spline.GetNearestPointTF(transform.position);
            Vector3 newPosOnSpline = spline.MoveBy(ref tf, ref dir, speedMove * Time.deltaTime, CurvyClamping.Clamp);
            Vector3 newTangent = spline.GetTangent(tf);
            // Only the change in spline point is applied, so any offset from the spline is carried
            // along. On the first frame, mLastPosOnSpline holds the obstacle's own position.
            transform.position += newPosOnSpline - mLastPosOnSpline;
            if (SetOrientation)
            {
                transform.forward = newTangent;
            }

            mLastPosOnSpline = newPosOnSpline;

            yield return 0;
        }
    }

    protected override void OnHit()
    {
        // Stopping by name works because DoMove is started by name.
        StopCoroutine("DoMove");

        base.OnHit();

        ResetTransform();
    }

    public void Move()
    {
        if (skin != null)
        {
            skin.SetActive(true);
        }

        StartCoroutine(DoWait());
    }

    IEnumerator DoWait()
    {
        yield return new WaitForSeconds(WaitSecond);

        // 启动自动移动
        mLastPosOnSpline = transform.position;
        activeMove = true;
        StartCoroutine("DoMove");
    }

    public override void OnOpen()
    {
        ReloadSelf();

        // 禁止开始移动
        activeMove = false;

        ResetTransform();
    }

    public override void OnClose()
    {
        // 禁止开始移动
        activeMove = false;

        // 停止移动
        StopCoroutine("DoMove");
    }

    // 恢复物件的初始化
    void ResetTransform()
    {
        transform.localPosition = initPos;
        transform.localRotation = initRotation;
        transform.localScale = initScale;
    }
}
