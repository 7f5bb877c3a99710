/*
 * Draws the fed-pet view of one pet slot: level, the stat modifiers of the current and next
 * levels, feed progress, a model of the pet, and the activate or recall buttons. UpdatePet
 * rebuilds all of it from DataManager. It runs on Show and on the FeedPet and ActivePet events,
 * but only while the group object is active. The owning page matches clicks on the public buttons
 * and calls Feed, Active or Callback.
 */
using System;
using UnityEngine;

public class PetFeedGroup : PetGroup
{
    #region
    private UILabel                 levelLabel;
    private UILabel                 needLevelLabel;
    /// <summary>
    /// Public so the page can compare a clicked object against it.
    /// </summary>
    public GameObject               activeBtn;
    public GameObject               callbackBtn;
    private GameObject              curLevelObj;
    private GameObject              nextLevelObj;

    private UISlider                feedSlider;
    private UILabel                 feedLabel;

    private UILabel                 curModDescLabel1;
    private UILabel                 curModDescLabel2;
    private UILabel                 nextModDescLabel1;
    private UILabel                 nextModDescLabel2;

    /// <summary>
    /// The pet model is placed under this transform as a child named Pet.
    /// </summary>
    private Transform               point;
    #endregion

    public PetFeedGroup(GameObject go) : base(go)
    {
        levelLabel      = go.GetChild<UILabel>("LevelLabel");
        needLevelLabel  = go.GetChild<UILabel>("NeedLevelLabel");
        curModDescLabel1 = go.GetChild<UILabel>("CurModifyDesc1");
        curModDescLabel2 = go.GetChild<UILabel>("CurModifyDesc2");
        nextModDescLabel1 = go.GetChild<UILabel>("NextModifyDesc1");
        nextModDescLabel2 = go.GetChild<UILabel>("NextModifyDesc2");
        point           = go.transform.FindRecursively("Point");
        feedLabel       = go.GetChild<UILabel>("ProgressLabel");
        feedSlider      = go.GetChild<UISlider>("Progress");
        curLevelObj     = go.transform.FindRecursively("CurLevel").gameObject;
        nextLevelObj    = go.transform.FindRecursively("NextLevel").gameObject;
        // button comes from PetGroup; here it is the feed button.
        button          = go.transform.FindRecursively("FeedBtn").gameObject;
        activeBtn       = go.transform.FindRecursively("ActiveBtn").gameObject;
        callbackBtn     = go.transform.FindRecursively("CallbackBtn").gameObject;

        // Both events call UpdatePet on every registered instance, so each group checks whether it
        // is visible first.
        GameMain.RegisterGameEvent(GameEvent.FeedPet, new GameMain.GameEventHandler(UpdatePet));
        GameMain.RegisterGameEvent(GameEvent.ActivePet, new GameMain.GameEventHandler(UpdatePet));

    }

    public override void Show(int petEntry)
    {
        base.Show(petEntry);
        UpdatePet();
    }

    private void UpdatePet()
    {
        // A hidden group skips the redraw and builds no model.
        if (!groupGo.activeSelf)
        {
            return;
        }

        int level = DataManager.instance.GetPetLevel(PetEntry);

        // The row for the current level fills the current column; with no row, that column is
        // hidden.
        PetLevelDataEntry entry = PetLevelData.GetData(PetEntry, level);
        if (entry != null)
        {
            curLevelObj.SetActive(true);

            // A modifier line stays blank when its entry has no modify-state row.
            ModifyStateDataEntry mEntry = DataManager.instance.modifyStateData.GetData(entry.modifyEntry1);
            if (mEntry != null)
            {
                curModDescLabel1.text = DataManager.instance.GetModifyDesc(entry.modifyEntry1);
            }
            else
            {
                curModDescLabel1.text = string.Empty;
            }

            ModifyStateDataEntry mEntry2 = DataManager.instance.modifyStateData.GetData(entry.modifyEntry2);
            if (mEntry2 != null)
            {
                curModDescLabel2.text = DataManager.instance.GetModifyDesc(entry.modifyEntry2);
            }
            else
            {
                curModDescLabel2.text = string.Empty;
            }
        }
        else
        {
            curLevelObj.SetActive(false);
        }

        // The row for level + 1 fills the next-level column, which is hidden when no such row
        // exists.
        PetLevelDataEntry nextEntry = PetLevelData.GetData(PetEntry, level + 1);
        if (nextEntry != null)
        {
            nextLevelObj.SetActive(true);
            ModifyStateDataEntry mEntry = DataManager.instance.modifyStateData.GetData(nextEntry.modifyEntry1);
            if (mEntry != null)
            {
                nextModDescLabel1.text = DataManager.instance.GetModifyDesc(nextEntry.modifyEntry1);
            }
            else
            {
                nextModDescLabel1.text = string.Empty;
            }

            ModifyStateDataEntry mEntry2 = DataManager.instance.modifyStateData.GetData(nextEntry.modifyEntry2);
            if (mEntry2 != null)
            {
                nextModDescLabel2.text = DataManager.instance.GetModifyDesc(nextEntry.modifyEntry2);
            }
            else
            {
                nextModDescLabel2.text = string.Empty;
            }
        }
        else
        {
            nextLevelObj.SetActive(false);
        }

        // pet and petEntry are used without null checks. PetPage shows this group only when the
        // pet exists and is an Animal.
        Pet pet = DataManager.instance.GetPet(PetEntry);
        PetDataEntry petEntry = DataManager.instance.petData.GetData(PetEntry);
        levelLabel.text = "Lv." + pet.level;
        needLevelLabel.text = DataManager.instance.GetUseNeedLevel(petEntry.needLevel);
        // This uses the current level row, so it is drawn only when that row exists; the ratio
        // is a float, e.g. 3 of 10 feed gives 0.3.
        if (entry != null)
        {
            feedSlider.value = (float)pet.feed / entry.needFeedValue;
            feedLabel.text = pet.feed + "/" + entry.needFeedValue;
        }
        // Any earlier model is destroyed before a new one is made, so repeated redraws replace the
        // model rather than stacking copies.
        Transform child = point.FindChild("Pet");
        if (child != null)
        {
            UnityEngine.Object.DestroyImmediate(child.gameObject);
        }
        GameObject petModel = UnityEngine.Object.Instantiate(petEntry.petPrefab) as GameObject;
        // Named Pet so the next redraw and ClearPoint can find and remove it.
        petModel.name = "Pet";
        petModel.transform.SetLayer(LayerMask.NameToLayer("UI"));
        petModel.transform.parent = point;
        petModel.Normalize();
        // The selected pet offers only recall. Another pet offers activation once its level
        // reaches the required one (level 5 with a need of 5 qualifies). Otherwise it shows the
        // level requirement.
        if (PetEntry == DataManager.instance.SelectPet)
        {
            activeBtn.gameObject.SetActive(false);
            callbackBtn.gameObject.SetActive(true);
            needLevelLabel.gameObject.SetActive(false);
        }
        else
        {
            if (pet.level >= petEntry.needLevel)
            {
                needLevelLabel.gameObject.SetActive(false);
                activeBtn.gameObject.SetActive(true);
                callbackBtn.gameObject.SetActive(false);
            }
            else
            {
                needLevelLabel.gameObject.SetActive(true);
                activeBtn.gameObject.SetActive(false);
                callbackBtn.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Removes the model without redrawing; PetPage calls this when it hides.
    /// </summary>
    public void ClearPoint()
    {
        Transform child = point.FindChild("Pet");
        if (child != null)
        {
            UnityEngine.Object.DestroyImmediate(child.gameObject);
        }
    }

    public void Active()
    {
        DataManager.instance.ActivePet(PetEntry);
    }

    public void Callback()
    {
        DataManager.instance.CallbackPet(PetEntry);
    }

    public void Feed()
    {
        // With no feed item left, the feed shop opens instead of feeding.
        if (DataManager.instance.GetItemCount(ItemID.Feed) < 1)
        {
            GUIManager.instance.ShowView("FeedShopPanel");
        }
        else
        {
            DataManager.instance.FeedPet(PetEntry);
        }
    }
}
