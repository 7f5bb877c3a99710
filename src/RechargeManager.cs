/*
 * Handles purchases by mapping each RechargeID to a reward handler registered in Start. When
 * GameMain.IsSDK is set, RequestRecharge sends the purchase to the SDK, and the string callbacks
 * bring the result back. Without the SDK, it queues the id and Update grants it as a success.
 * PopRecharge shows a confirmation prompt and remembers the id until ConfrimRecharge or
 * CancelRecharge answers it.
 */
using UnityEngine;
using System.Collections.Generic;

// 充值管理器
public class RechargeManager : IManager
{
    public static RechargeManager instance;

    // 处理充值结果的委托类型
    public delegate void RechargeEventHandler();

    // 进行处理的字典
    Dictionary<RechargeID, RechargeEventHandler> handlers = new Dictionary<RechargeID, RechargeEventHandler>();

    // 充值请求队列
    Queue<RechargeID> RechargeRequests = new Queue<RechargeID>();

    // 初始立即处理
    void Start()
    {
        // instance is set in Start, so callers must not use it before this Start has run.
        // IsLoadComplete is raised only after all handlers are registered.
        instance = this;

        // 注册处理事件
        RegisterRechargeEvent(RechargeID.Buy20Diamond, OnRecharge_Buy20Diamond);
        RegisterRechargeEvent(RechargeID.Buy70Diamond, OnRecharge_Buy70Diamond);
        RegisterRechargeEvent(RechargeID.Buy140Diamond, OnRecharge_Buy140Diamond);
        RegisterRechargeEvent(RechargeID.Buy5000Gold, OnRecharge_Buy5000Gold);

        RegisterRechargeEvent(RechargeID.BuyDiamondPackage, OnRecharge_BuyDiamondPackage);
        RegisterRechargeEvent(RechargeID.BuyItemPackage, OnRecharge_BuyItemPackage);

        RegisterRechargeEvent(RechargeID.Relive, OnRecharge_Relive);
        RegisterRechargeEvent(RechargeID.FullLevel, OnRecharge_FullLevel);
        RegisterRechargeEvent(RechargeID.Upgrade2Level, OnRecharge_Upgrade2Level);
        RegisterRechargeEvent(RechargeID.Upgrade3Level, OnRecharge_Upgrade3Level);
        RegisterRechargeEvent(RechargeID.Upgrade4Level, OnRecharge_Upgrade4Level);
        RegisterRechargeEvent(RechargeID.Upgrade5Level, OnRecharge_Upgrade5Level);
        RegisterRechargeEvent(RechargeID.UnlockPlayer2, OnRecharge_UnlockPlayer2);
        RegisterRechargeEvent(RechargeID.BuyNovicePackage, OnRecharge_BuyNovicePackage);

        IsLoadComplete = true;
    }

    // 注册充值成功事件
    void RegisterRechargeEvent(RechargeID id, RechargeEventHandler handler)
    {
        // A second registration for the same id is ignored, so the first handler wins.
        if (handlers.ContainsKey(id))
        {
            return;
        }

        handlers[id] = handler;
    }

    // 充值请求接口，为任意调用者使用
    public void RequestRecharge(RechargeID id)
    {
        // Ids with no recharge data entry are dropped without effect.
        RechargeDataEntry entry = DataManager.instance.rechargeData.GetData((int)id);
        if (entry == null)
        {
            return;
        }

        // With the SDK, the grant waits for OnRechargeSuccess(string). Otherwise the id is queued
        // and granted on a later frame.
        if (GameMain.IsSDK)
        {
            // 进行充值
            GameMain.RechargeGame(entry.rechargeEntry.ToString(), entry.rechargeName);
        }
        else
        {
            // 仅用于调试
            RechargeRequests.Enqueue(id);
        }
    }

    void Update()
    {
        // 根据本地充值请求队列，直接执行充值成功回调
        if (RechargeRequests.Count == 0)
        {
            return;
        }

        // One request is granted per frame, so two requests made in the same frame are granted
        // over the next two frames.
        RechargeID id = RechargeRequests.Dequeue();

        // 进行充值成功回调
        OnRechargeSuccess(id);
    }

    #region 充值成功事件响应
    
    public void OnRechargeSuccess(string arg)
    {
        Debug.Log("OnRechargeSuccess_Entry = " + arg);

        // The argument must be a decimal entry number, since int.Parse throws otherwise. The
        // number is then mapped back to a RechargeID through the recharge data.
        OnRechargeSuccess(DataManager.instance.rechargeData.FindRechargeID( int.Parse(arg) ));
    }

    /// <summary>
    /// Failure and cancellation only log; no reward or state changes.
    /// </summary>
    public void OnRechargeFail(string arg)
    {
        Debug.Log("OnRechargeFail_Error = " + arg);
    }

    public void OnRechargeCancel(string arg)
    {
        Debug.Log("OnRechargeCancelEntry = " + arg);
    }

    // 充值成功
    public void OnRechargeSuccess(RechargeID rechargeID)
    {
        RechargeEventHandler handler = null;
        // Ids with no handler, such as None, do nothing and are not logged.
        if (handlers.TryGetValue(rechargeID, out handler))
        {
            handler();
            Debug.Log("OnRecharge_" + rechargeID.ToString());
        }
    }
    #endregion

    #region 充值成功处理事件响应

    // 购买20钻石
    void OnRecharge_Buy20Diamond()
    {
        DataManager.instance.AddMoney(MoneyTypes.Diamond, 20);
    }

    // 购买70钻石
    void OnRecharge_Buy70Diamond()
    {
        DataManager.instance.AddMoney(MoneyTypes.Diamond, 70);
    }

    // 购买140钻石
    void OnRecharge_Buy140Diamond()
    {
        DataManager.instance.AddMoney(MoneyTypes.Diamond, 140);
    }

    // 购买5000金币
    void OnRecharge_Buy5000Gold()
    {
        DataManager.instance.AddMoney(MoneyTypes.Gold, 5000);
    }

    // 购买钻石包
    void OnRecharge_BuyDiamondPackage()
    {
        DataManager.instance.AddMoney(MoneyTypes.Diamond, 60);
        DataManager.instance.AddMoney(MoneyTypes.Gold, 5000);
    }

    // 购买物品包
    void OnRecharge_BuyItemPackage()
    {
        // 增加道具 1-> 大力符  2-> 地刺地刺
        DataManager.instance.AddItem(new Item {entry = 1, count = 5});
        DataManager.instance.AddItem(new Item {entry = 2, count = 2});

        // 增加奖励 30钻
        DataManager.instance.AddMoney(MoneyTypes.Diamond, 30);
    }

    // 复活
    void OnRecharge_Relive()
    {
        // Relive grants 20 diamonds, then hides the fail panel and switches GameMain to Relive,
        // which SoundManager and StageManager react to.
        DataManager.instance.AddMoney(MoneyTypes.Diamond, 20);
        GUIManager.instance.HideView("EndlessFailPanel");

        GameMain.SetStatus(GameStatuses.Relive);
    }

    // 满级
    void OnRecharge_FullLevel()
    {
        // Level upgrades apply to the currently selected player; FullLevel and Upgrade5Level both
        // pass 5.
        int entry = DataManager.instance.SelectPlayer;

        DataManager.instance.UpgradePlayer(entry, 5);
    }

    // 升级2
    void OnRecharge_Upgrade2Level()
    {
        int entry = DataManager.instance.SelectPlayer;

        DataManager.instance.UpgradePlayer(entry, 2);
    }

    // 升级3
    void OnRecharge_Upgrade3Level()
    {
        int entry = DataManager.instance.SelectPlayer;

        DataManager.instance.UpgradePlayer(entry, 3);
    }

    // 升级4
    void OnRecharge_Upgrade4Level()
    {
        int entry = DataManager.instance.SelectPlayer;

        DataManager.instance.UpgradePlayer(entry, 4);
    }

    // 升级5
    void OnRecharge_Upgrade5Level()
    {
        int entry = DataManager.instance.SelectPlayer;

        DataManager.instance.UpgradePlayer(entry, 5);
    }

    // 解锁2号
    void OnRecharge_UnlockPlayer2()
    {
        DataManager.instance.AddPlayer(new Player { entry = 2, level = 1 });
    }

    // 新手礼包
    void OnRecharge_BuyNovicePackage()
    {
        // 增加礼包道具
        DataManager.instance.AddItem(new Item { entry = 4, count = 2 });
        DataManager.instance.AddItem(new Item { entry = 3, count = 5 });
        DataManager.instance.AddItem(new Item { entry = 2, count = 5 });

        // 增加奖励 100钻
        DataManager.instance.AddMoney(MoneyTypes.Diamond, 100);

        //关闭新手礼包界面
        GUIManager.instance.HideView("PackagePanel");
        //激活用户已经购买过新手礼包的标识
        DataManager.instance.SetBuyPackage();
        //告知数据管理者用户购买了新手礼包
        GameMain.HandlerGameEvent(GameEvent.BuyPackage);
    }
    #endregion

    // 提出充值提示
    public void PopRecharge(RechargeID id)
    {
        // Only one pending id is kept. A second PopRecharge before the prompt is answered replaces
        // the first, and confirming then buys the replacement.
        curRechargeID = id;

        string showMessage = DataManager.instance.GetRechargePrompt(id);

        PromptUtils.PopMessage(showMessage, ConfrimRecharge, CancelRecharge);
    }

    #region 充值确认界面相关
    // 当前充值栏目
    RechargeID curRechargeID = RechargeID.None;

    // 确认购买
    public void ConfrimRecharge()
    {
        // The id is reset after the request, so each prompt answer is used once.
        instance.RequestRecharge(curRechargeID);
        curRechargeID = RechargeID.None;
    }

    // 取消购买
    public void CancelRecharge()
    {
        curRechargeID = RechargeID.None;
    }
    #endregion
}
