/*
 * Shows the run's score, gold and distance while the game is paused, with the gold and score
 * bonuses from the gamer's modify states applied. Its buttons either resume the run or return to
 * the ready state, and both set timeScale back to 1.
 */
using UnityEngine;

public class PausePanel : IView
{
  UILabel scoreLabel;
  UILabel goldLabel;
  UILabel distanceLabel;

  protected override void OnStart()
  {
    GameObject panel = GUIManager.instance.GetUIPrefab("PausePanel");
    if(panel == null){ return; }
    scoreLabel = panel.GetChild<UILabel>("ScoreLabel");
    goldLabel = panel.GetChild<UILabel>("GoldLabel");
    distanceLabel = panel.GetChild<UILabel>("DistanceLabel");
  }

  protected override void OnShow()
  {

    int gold = DataManager.instance.RunningGamer.GetGold();
    // The modifier is read as a float and only the product is truncated, so a bonus of 0.5 adds
    // half the gold.
    int goldMod = (int)(gold * (float)DataManager.instance.RunningGamer.GetState(ModifyStateType.AdditionGold));
    int distance = DataManager.instance.RunningGamer.GetDistance();

    // Example: gold 100 with a 0.5 gold bonus gives 150; with distance 300 the score is 300 + 150
    // * 2 = 600, and a 0.1 score bonus adds 60, giving 660.
    int score = distance + (gold + goldMod) * 2;
    int scoreMod = (int)(score * (float)DataManager.instance.RunningGamer.GetState(ModifyStateType.AdditionScore));


    scoreLabel.text = (score + scoreMod).ToString();
    goldLabel.text = (gold + goldMod).ToString();
    distanceLabel.text = distance.ToString();
  }

  protected override void OnHide()
  {
  }

  protected override void OnClick(GameObject sender)
  {
    if(sender.name.Equals("ContinueBtn"))
    {
      this.OnClickContinueBtn();
    }
    else if(sender.name.Equals("MainBtn"))
    {
      this.OnClickMainBtn();
    }
  }

  void OnClickContinueBtn()
  {
    Time.timeScale = 1f;
    GUIManager.instance.ShowView("GamingPanel");
  }

  void OnClickMainBtn()
  {
    Time.timeScale = 1f;
    // Time is restored first, because the pause left timeScale at 0.
    GameMain.SetStatus(GameStatuses.Ready);
  }

}
