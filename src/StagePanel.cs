/*
 * Stage-select view. OnStart builds a StageGroup for each Stage_i child found under the prefab's
 * Stage node, for i from 0 to GlobalDefine.StageMaxCount - 1. It also collects the Life_n icons
 * and finds the gold and diamond labels. OnShow refreshes every stage icon, writes both money
 * amounts and turns on as many life icons as the selected player's level data gives. OnClick picks
 * an action by the clicked object's name. Select and Pass buttons start their stage through
 * StageGroup.Play; the other buttons open the shop or pet panel or return to SelectPanel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 选关界面
/// </summary>
public class StagePanel : IView
{
    private UILabel goldLabel; //拥有的金币label
    private UILabel diamondLabel; //拥有的钻石label
    public static int selectStage = 0; //选择的关卡

    List<GameObject> lifeList = new List<GameObject>();
    /// <summary>
    /// Keyed by the stage number; OnClick recovers the same number from the "Stage_N" name.
    /// </summary>
    private Dictionary<int, StageGroup> stages = new Dictionary<int, StageGroup>();

    public StagePanel()
    {
    }

    protected override void  OnStart()
    {
        GameObject go = GUIManager.instance.GetUIPrefab("StagePanel");

        // If the prefab is missing, no stages, life icons or labels are cached.
        if (go == null)
        {
            return;
        }

        Transform stageTransform = GameKitUtility.FindRecursively(go.transform, "Stage");

        if (stageTransform != null)
        {
            for (int i = 0; i < GlobalDefine.StageMaxCount; ++i)
            {
                Transform tran = stageTransform.FindChild("Stage_" + i.ToString());

                // Missing stage slots are skipped, so the keys can have gaps; TryGetValue in
                // OnClick allows for this.
                if (tran == null)
                {
                    continue;
                }

                StageGroup sg = new StageGroup(i, tran.gameObject);

                stages.Add(i, sg);
            }
        }

        Transform lifeParent = GameKitUtility.FindRecursively(go.transform, "Life");
        if (lifeParent != null)
        {
            // The names Life_1 to Life_childCount are tried and missing ones are skipped, so a
            // list index need not match the number in the name.
            for (int i = 1; i <= lifeParent.childCount; ++i)
            {
                Transform tran= lifeParent.FindChild("Life_" + i);

                if (tran == null)
                {
                    continue;
                }
                lifeList.Add(tran.gameObject);
            }
        }


        goldLabel = GameKitUtility.GetChild<UILabel>(go, "GoldLabel");
        diamondLabel = GameKitUtility.GetChild<UILabel>(go, "DiamondLabel");
    }

    protected override void OnShow()
    {
        foreach (StageGroup g in stages.Values)
        {
            g.Refresh();
        }

        goldLabel.text = DataManager.instance.GetMoney(MoneyTypes.Gold).ToString();
        diamondLabel.text = DataManager.instance.GetMoney(MoneyTypes.Diamond).ToString();

        int selectPlayer = DataManager.instance.SelectPlayer;
        int playerLevel = DataManager.instance.GetPlayerLevel(selectPlayer);
        // A stored level of 0 is read as level 1, so the lookup always asks for a level of at
        // least 1.
        PlayerLevelDataEntry levelData = PlayerLevelData.GetData(selectPlayer, playerLevel == 0 ? 1 : playerLevel);
        
        for(int i=0;i<lifeList.Count;++i)
		 {
            // Shows levelData.life icons; for example, life 3 turns on the first three and hides the rest.
            lifeList[i].gameObject.SetActive((levelData.life - 1) >= i);
		 }
    }

    protected override void OnHide()
    {

    }

    protected override void OnClick(GameObject sender)
    {
        // Stage buttons named Select or Pass sit under a parent named Stage_N. Lock is not
        // matched, so clicking a locked stage does nothing.
        if (sender.name.Equals("Select") || sender.name.Equals("Pass"))
        {
            Transform parentTran = sender.transform.parent;

            string name = parentTran.name;

            // Drops the "Stage_" prefix, so Stage_4 gives "4"; int.Parse throws if the rest is not
            // a number.
            string stageStr = name.Remove(0, "Stage_".Length);

            int stageId = int.Parse(stageStr);

            StageGroup group = null;

            // A stage number with no StageGroup is ignored.
            if (stages.TryGetValue(stageId, out group) == false)
            {
                return;
            }

            group.Play();
        }
        else if (sender.name == "BtnAddGold")
        {
            OnClickAddGoldBtn();
        }
        else if (sender.name == "BtnAddDiamond")
        {
            OnClickAddDiamondBtn();
        }
        else if (sender.name == "ReturnBtn")
        {
            OnClickReturnBtn();
        }
        else if (sender.name == "BtnShop")
        {
            OnClickShopBtn();
        }
        else if (sender.name == "BtnPet")
        {
            OnClickPetBtn();
        }
    }

    private void OnClickShopBtn()
    {
        GUIManager.instance.ShowView("ShopPanel");
    }

    private void OnClickReturnBtn()
    {
        // Only Return hides this panel; the shop and pet buttons open their views and leave this
        // one shown.
        GUIManager.instance.HideView("StagePanel");
        GUIManager.instance.ShowView("SelectPanel");
    }

    /// <summary>
    /// The gold button, the diamond button and BtnShop all open the same ShopPanel.
    /// </summary>
    private void OnClickAddGoldBtn()
    {
        GUIManager.instance.ShowView("ShopPanel");
    }

    private void OnClickAddDiamondBtn()
    {
        GUIManager.instance.ShowView("ShopPanel");
    }

    private void OnClickPetBtn()
    {
        GUIManager.instance.ShowView("PetPanel");
    }
}
