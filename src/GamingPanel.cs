/*
 * Drives the heads-up display during a run. On start it finds its labels, life icons, tip boxes,
 * red edge tweens, objective bars and stars under the panel prefab, and registers handlers for
 * game events; each handler reads the current figures from DataManager and writes them into one
 * widget. OnShow resets the widgets and pulls every figure once, so the display is right before
 * any event arrives. Objective bars and stars are filled only in stage mode, from the selected
 * stage's star thresholds. Clicks toggle pause, which also freezes Time.timeScale, or spend items,
 * and the static ShowBlood flashes the red screen edges.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GamingPanel : IView
{
  //控件
  GameObject pauseBtn;
  GameObject continueBtn;
  UILabel goldRecordLabel;
  UILabel distanceRecordLabel;
  UILabel itemMagnetLabel;
  UILabel itemMultiplyLabel;
  UILabel itemSprintLabel;
  UILabel itemInvincibleLabel;
  UILabel treasureLabel;
  UILabel objectiveValueLabel;
  /// <summary>
  /// Life icons in the order they were found; RefreshLife shows or hides them by list index, so
  /// list order is display order.
  /// </summary>
  List<GameObject> lifeList = new List<GameObject>();
  ShowTips tips;
  BuffTimeTips buffTimeTips;
  BuffGiftTips buffGiftTips;
  Transform goldTrans;
  Transform objectiveBarsTrans;
  /// <summary>
  /// The four corner tweens; the finish event of the first one links the fade-in of ShowBlood to
  /// the fade-out of HideBlood.
  /// </summary>
  public List<TweenAlpha> bloodList = new List<TweenAlpha>();
  /// <summary>
  /// The delegate that ShowBlood adds to the first tween and HideBlood removes again; keeping it in
  /// a field lets the removal name the same instance.
  /// </summary>
  public EventDelegate bloodED;

  /// <summary>
  /// Objective bars keyed 1 to 3, one for each star threshold.
  /// </summary>
  Dictionary<int, ObjectiveBar> barDic = new Dictionary<int, ObjectiveBar>();
  /// <summary>
  /// Objective stars keyed 1 to 3; CheckStar shows only the star whose key equals the stage's
  /// current star count.
  /// </summary>
  Dictionary<int, ObjectiveStar> starDic = new Dictionary<int, ObjectiveStar>();

  protected override void OnStart(){
    GameObject panel = GUIManager.instance.GetUIPrefab("GamingPanel");
    // Without the prefab the method returns before any handler is registered.
    if(panel == null){ return; }

    // Every handler takes no arguments and reads its value from DataManager when it runs.
    GameMain.RegisterGameEvent(GameEvent.ReduceLife,RefreshLife);
    GameMain.RegisterGameEvent(GameEvent.AddGold,RefreshGold);
    GameMain.RegisterGameEvent(GameEvent.AddDistance,RefreshDistance);
    GameMain.RegisterGameEvent(GameEvent.AddTreasure,RefreshTreasure);
    GameMain.RegisterGameEvent(GameEvent.ChangeItem,RefreshItems);

    GameMain.RegisterGameEvent(GameEvent.SpawnBoss,ShowTipsBoss);
    GameMain.RegisterGameEvent(GameEvent.TipsDistance,ShowTipsDistance);
    GameMain.RegisterGameEvent(GameEvent.ShowBuffTime,ShowBuffTime);
    GameMain.RegisterGameEvent(GameEvent.HideBuffTime,HideBuffTime);

    //生命标识
    var lifePanel = panel.transform.FindRecursively("Life");
    if(lifePanel != null)
    {
      int count = lifePanel.childCount;
      // Names are tried from Life_1 up to Life_<childCount> and a missing one is skipped: with
      // three children named Life_1, Life_3 and Other, the list holds the icons for 1 and 3.
      for(int i = 1; i <= count; i++)
      {
        var tmp = lifePanel.FindRecursively("Life_" + i);
        if(tmp == null){
          continue;
        }
        lifeList.Add(tmp.gameObject);
      }
    }
    pauseBtn = panel.transform.FindRecursively("PauseBtn").gameObject;
    continueBtn = panel.transform.FindRecursively("ContinueBtn").gameObject;
    goldRecordLabel = panel.GetChild<UILabel>("GoldLabel");
    // The gold label's transform is kept so OnShow can hand it to CoinGUICollection as the target
    // for collected coins.
    goldTrans = goldRecordLabel.transform;
    distanceRecordLabel = panel.GetChild<UILabel>("DistanceLabel");
    itemMagnetLabel = panel.GetChild<UILabel>("ItemMagnetLabel");
    itemSprintLabel = panel.GetChild<UILabel>("ItemSprintLabel");
    itemMultiplyLabel = panel.GetChild<UILabel>("ItemMultiplyLabel");
    itemInvincibleLabel = panel.GetChild<UILabel>("ItemInvincibleLabel");
    treasureLabel = panel.GetChild<UILabel>("TreasureLabel");
    objectiveValueLabel = panel.GetChild<UILabel>("ObjectiveValueLabel");
    tips = new ShowTips(panel.transform.FindRecursively("tips").gameObject);
    buffTimeTips = new BuffTimeTips(panel.transform.FindRecursively("BuffTime").gameObject);
    buffGiftTips = new BuffGiftTips(panel.transform.FindRecursively("BuffGift").gameObject);

    bloodList.Add(panel.GetChild<TweenAlpha>("TL_Blood"));
    bloodList.Add(panel.GetChild<TweenAlpha>("TR_Blood"));
    bloodList.Add(panel.GetChild<TweenAlpha>("BR_Blood"));
    bloodList.Add(panel.GetChild<TweenAlpha>("BL_Blood"));

    //目标条
    objectiveBarsTrans = panel.transform.FindRecursively("ObjectiveBars");
    // Each bar is searched for anywhere under the panel, not only under ObjectiveBars.
    for(int i = 1; i <= 3; i++)
    {
      var t = panel.transform.FindRecursively("ObjectiveBar" + i);
      barDic.Add(i,new ObjectiveBar(t.gameObject));
    }

    #region ObjectiveStar
    var trans = panel.transform.FindRecursively("ObjectiveStars");
    if(trans != null)
    {
      // All three stars are given the same From and To transforms from under ComeIn and ComeOut.
      var comeInTrans = trans.FindChild("ComeIn");
      var fromBornTrans = comeInTrans.FindChild("From");
      var toBornTrans = comeInTrans.FindChild("To");
      var comeOutTrans = trans.FindChild("ComeOut");
      var fromLeaveTrans = comeOutTrans.FindChild("From");
      var toLeaveTrans = comeOutTrans.FindChild("To");
      for(int i = 1; i <= 3; i++)
      {
        var tmp = trans.FindChild("ObjectiveStar" + i);
        starDic.Add(i,new ObjectiveStar(tmp.gameObject,fromBornTrans,toBornTrans,fromLeaveTrans,toLeaveTrans));
      }

    }
    #endregion

    // These two handlers read barDic and starDic, which are filled by this point.
    GameMain.RegisterGameEvent(GameEvent.CheckObjective,CheckObjective);
    GameMain.RegisterGameEvent(GameEvent.CheckStar,CheckStar);
  }

  void CheckStar()
  {
    var stage = DataManager.instance.GetStage(DataManager.instance.SelectStage);
    if(stage == null){ return; }

    foreach(var tmp in starDic)
    {
      // Example: objectiveCurStar 2 shows star 2 and hides stars 1 and 3; a value of 0 matches no
      // key and hides all three.
      if(tmp.Key == stage.objectiveCurStar)
      {
        tmp.Value.Show();
      }
      else
      {
        tmp.Value.Hide();
      }
    }
  }

  /// <summary>
  /// Returns null for any star number other than 1, 2 or 3.
  /// </summary>
  ObjectiveBar GetObjectiveBar(int star)
  {
    ObjectiveBar bar = null;
    barDic.TryGetValue(star,out bar);
    return bar;
  }

  /// <summary>
  /// Each bar shows progress within its own band. It is full once its star is earned, shows a
  /// fraction while its band is being filled, and is not updated for bands further up.
  /// </summary>
  void CheckObjective()
  {
    var stageDataEntry = DataManager.instance.stageData.GetData(DataManager.instance.SelectStage);
    if(stageDataEntry == null){ return; }
    var stage = DataManager.instance.GetStage(DataManager.instance.SelectStage);
    if(stage == null){ return; }

    if(stage.objectiveCurStar >= 1)
    {
      GetObjectiveBar(1).ShowSliderValue(1f);
    }
    else
    {
      // Bar 1 has no lower band edge, so it shows the plain ratio: an arg of 50 against a
      // threshold of 100 gives 0.5.
      GetObjectiveBar(1).ShowSliderValue((float)stage.objectiveCurArg / stageDataEntry.star_1_arg);
    }

    if(stage.objectiveCurStar >= 2)
    {
      GetObjectiveBar(2).ShowSliderValue(1f);
    }
    else if(stage.objectiveCurStar >= 1 && stage.objectiveCurStar < 2)
    {
      // Example: thresholds 100, 250 and 400, current arg 175, one star earned. Bar 1 is full, bar
      // 2 shows (175 - 100) / (250 - 100) = 0.5, and bar 3 keeps the value it already had.
      GetObjectiveBar(2).ShowSliderValue(((float)stage.objectiveCurArg - stageDataEntry.star_1_arg) / (stageDataEntry.star_2_arg - stageDataEntry.star_1_arg));
    }

    if(stage.objectiveCurStar >= 3){
      GetObjectiveBar(3).ShowSliderValue(1);
    }
    else if(stage.objectiveCurStar >= 2 && stage.objectiveCurStar < 3){
      GetObjectiveBar(3).ShowSliderValue(((float)stage.objectiveCurArg - stageDataEntry.star_2_arg) / (stageDataEntry.star_3_arg - stageDataEntry.star_2_arg));
    }

    // The objective text is built from the current arg truncated to an int.
    objectiveValueLabel.text = DataManager.instance.GetObjectiveDesc(DataManager.instance.SelectStage, (int)stage.objectiveCurArg);
  }

  //刷新道具
  public void RefreshItems()
  {
    // All four counts are read again, so one ChangeItem event updates every item label.
    int count = DataManager.instance.GetItemCount(ItemID.Magnet);
    this.itemMagnetLabel.text = count.ToString();
    count = DataManager.instance.GetItemCount(ItemID.Sprint);
    this.itemSprintLabel.text = count.ToString();
    count = DataManager.instance.GetItemCount(ItemID.Invincible);
    this.itemInvincibleLabel.text = count.ToString();
    count = DataManager.instance.GetItemCount(ItemID.Multiply);
    this.itemMultiplyLabel.text = count.ToString();
  }
  private void ShowBuffTime()
  {
    buffTimeTips.Show();
  }
  private void HideBuffTime()
  {
    buffTimeTips.Hide();
  }
  void ShowTipsBoss()
  {
    tips.Show(DataManager.instance.GetLocalization("Sys_Spawn_Boss"));
  }

  void ShowTipsDistance()
  {
    // The gamer's tip distance is shown as a plain number.
    tips.Show(DataManager.instance.RunningGamer.GetTipsDistance().ToString());
  }

  //根据游戏玩家的血量刷新ＵＩ
  void RefreshLife()
  {
    int life = DataManager.instance.RunningGamer.GetLife();
    for(int i = 0;i < lifeList.Count;i++)
    {
      // The icon at index i is shown when i < life. A life of 2 with three icons shows the first
      // two, and a life of 0 or less hides all of them.
      lifeList[i].gameObject.SetActive(life - 1 >= i);
    }
  }

  //刷新宝藏数量
  void RefreshTreasure()
  {
    int num = DataManager.instance.RunningGamer.GetTreasureNum();
    treasureLabel.text = num.ToString();
  }

  //刷新金币数量
  void RefreshGold()
  {
    int gold = DataManager.instance.RunningGamer.GetGold();
    goldRecordLabel.text = gold.ToString();
  }

  //刷新游玩距离
  void RefreshDistance()
  {
    int distance = DataManager.instance.RunningGamer.GetDistance();
    distanceRecordLabel.text = distance.ToString();
  }

  void ShowObjectiveBars()
  {
    var stageDataEntry = DataManager.instance.stageData.GetData(DataManager.instance.SelectStage);
    if(stageDataEntry == null){ return; }
    // The targets are shown truncated to int, and then the bars and stars are filled from the
    // current stage state.
    GetObjectiveBar(1).ShowTarget((int)stageDataEntry.star_1_arg);
    GetObjectiveBar(2).ShowTarget((int)stageDataEntry.star_2_arg);
    GetObjectiveBar(3).ShowTarget((int)stageDataEntry.star_3_arg);

    CheckObjective();
    CheckStar();
  }

  protected override void OnShow()
  {
    // Clears tips left over from an earlier run before the figures are refreshed.
    tips.Hide();
    buffTimeTips.Hide();
    buffGiftTips.Hide();

    // The pause button is shown and the continue button hidden, which is the state for a running
    // game.
    pauseBtn.SetActive(true);
    continueBtn.SetActive(false);

    RefreshLife();
    RefreshGold();
    RefreshDistance();
    RefreshTreasure();
    RefreshItems();

    // Collected coins fly toward the gold label while this panel is shown; OnHide clears this
    // target and turns the camera off again.
    CoinGUICollection.instance.collectionPoint = goldTrans;
    CoinGUICollection.instance.camera.enabled = true;

    foreach(var tmp in bloodList)
    {
      // Alpha is set on the sprites directly, so the red edges start hidden whatever state the
      // tweens ended in.
      tmp.gameObject.GetComponent<UISprite>().alpha = 0;
    }

    // Outside stage mode the bar group is hidden and its bars are not filled.
    if(GameMain.GameMode == GameModes.Stage)
    {
      ShowObjectiveBars();
      objectiveBarsTrans.gameObject.SetActive(true);
    }
    else
    {
      objectiveBarsTrans.gameObject.SetActive(false);
    }

    // This runs after ShowObjectiveBars, so a star that CheckStar has just shown is hidden again
    // until the next CheckStar event.
    foreach(var tmp in starDic.Values)
    {
      tmp.Hide();
    }
  }

  protected override void OnHide()
  {
    CoinGUICollection.instance.collectionPoint = null;
    CoinGUICollection.instance.camera.enabled = false;
  }

  protected override void OnClick(GameObject sender)
  {
    // Clicks are routed by the clicked object's name, and unknown names are ignored.
    if(sender.name.Equals("PauseBtn"))
    {
      OnClickPauseBtn();
    }
    else if(sender.name.Equals("ContinueBtn"))
    {
      OnClickContinueBtn();
    }
    else if(sender.name.Equals("ItemMagnet"))
    {
      OnClickItemMagnet();
    }
    else if(sender.name.Equals("ItemSprint"))
    {
      OnClickItemSprint();
    }
    else if(sender.name.Equals("ItemMultiply"))
    {
      OnClickItemMultiply();
    }
    else if(sender.name.Equals("ItemInvincible"))
    {
      OnClickItemInvincible();
    }
  }


  void UseItemInGame(ItemID id)
  {
    int count = DataManager.instance.GetItemCount(id);
    // A count of exactly 0 opens the shop on its item page and freezes game time; any other count
    // spends one item through DataManager.
    if(count == 0)
    {
      ShopPanel.ShopShowType = ShopShowTypes.ItemPage;
      GUIManager.instance.ShowView("ShopPanel");
      Time.timeScale = 0f;
    }
    else
    {
      DataManager.instance.UseItem(id);
    }
  }
  private void OnClickItemMagnet()
  {
    UseItemInGame(ItemID.Magnet);
  }
  private void OnClickItemSprint()
  {
    UseItemInGame(ItemID.Sprint);
  }
  private void OnClickItemMultiply()
  {
    UseItemInGame(ItemID.Multiply);
  }
  private void OnClickItemInvincible()
  {
    UseItemInGame(ItemID.Invincible);
  }


  //暂停按钮事件
  void OnClickPauseBtn()
  {
    // Swaps the two buttons, opens PausePanel and freezes time; the continue button of PausePanel
    // sets timeScale back to 1.
    pauseBtn.SetActive(false);
    continueBtn.SetActive(true);
    GUIManager.instance.ShowView("PausePanel");
    Time.timeScale = 0f;
  }

  //继续按钮事件
  void OnClickContinueBtn()
  {
    // Restores normal time and the button pair; no view is shown or hidden here.
    pauseBtn.SetActive(true);
    continueBtn.SetActive(false);
    Time.timeScale = 1f;
  }

  //显示红色边框
  public static void ShowBlood()
  {
    // Being static, this can be called without a panel reference. It looks up the live view by
    // name and does nothing if the view is absent or is not a GamingPanel.
    var panel = GUIManager.instance.GetUIView("GamingPanel") as GamingPanel;
    if(panel == null){ return; }

    foreach(var tmp in panel.bloodList)
    {
      // Each tween is restarted to fade from 0 to 1 over 0.5 seconds.
      tmp.enabled = true;
      tmp.from = 0f;
      tmp.to = 1f;
      tmp.duration = 0.5f;
      tmp.ResetToBeginning();
    }

    // When the first tween finishes, HideBlood runs; each call here makes a new delegate.
    panel.bloodED = new EventDelegate(panel.HideBlood);
    panel.bloodList.First().AddOnFinished(panel.bloodED);
  }

  public void HideBlood()
  {
    foreach(var tmp in bloodList)
    {
      tmp.enabled = true;
      // The fade back from 1 to 0 takes 1.5 seconds, three times as long as the fade-in.
      tmp.from = 1f;
      tmp.to = 0f;
      tmp.duration = 1.5f;
      tmp.ResetToBeginning();
    }
    // Removing the delegate stops the end of the fade-out from calling HideBlood again.
    this.bloodList.First().RemoveOnFinished( bloodED);
  }
}
