/*
 * Quick-time trigger. Entering it registers it with RunnerController, shows QtePanel for qteDir
 * and slows the runner. DoMotion marks the QTE as passed and plays the movie. Leaving the collider
 * hides the panel, removes the slowdown and kills the runner unless DoMotion ran first. qteSuccess
 * is cleared on open and close, so each pooled reuse starts as a failure.
 */
using UnityEngine;

// 动画移动触发器
public class MotionMovieTrigger : TriggerObject
{
    // 正确的输入方向
    public InputDirections qteDir;

    // 动画物体
    public MotionMovie movie;

    // qte是否成功
    bool qteSuccess = false;

    // 入场
    void Start()
    {
        // 如果实例化后处于激活状态，则关闭
        movie.gameObject.SetActive(false);
    }

    public override void OnOpen()
    {
        qteSuccess = false;
    }

    public override void OnClose()
    {
        qteSuccess = false;
    }

    protected override void OnHit()
    {
        RunnerController.instance.motionMovieTrigger = this;

        // 输入方向
        QtePanel.qteDir = qteDir;

        // 显示界面
        GUIManager.instance.ShowView("QtePanel");

        // 添加减速状态
        RunnerController.instance.buffList.AddBuff<SlowBuff>();
    }

    // 离开碰撞体
    void OnTriggerExit(Collider col)
    {
        RunnerController.instance.motionMovieTrigger = null;

        // 输入方向
        QtePanel.qteDir = InputDirections.Null;

        GUIManager.instance.HideView("QtePanel");

        // qte失败，则失败
        if (qteSuccess == false)
        {
            RunnerController.instance.Dead();
        }

        // 删除减速状态
        RunnerController.instance.buffList.DelBuff<SlowBuff>();
    }

    // 变招
    public void DoMotion()
    {
        movie.gameObject.SetActive(true);

        qteSuccess = true;

        movie.Motion();
    }
}
