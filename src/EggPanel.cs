/*
 * Lists every pet from the pet data two per screen, each slot drawn by a PetPage, and shows the
 * hatch and feed item counts. OnStart binds the two slot objects and labels and subscribes to item
 * changes. OnShow rebuilds the pet list, goes back to the first screen and refreshes both counts.
 * Clicks either change screen, switch to the selection or shop views, or are passed to both pages,
 * which match the sender against their own buttons.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class EggPanel : IView
{
    #region
    /// <summary>
    /// Filled in OnStart with the slot objects Pet_1 and Pet_2, in that order.
    /// </summary>
    private List<PetPage>   petPages = new List<PetPage>();
    private List<int>       petList = new List<int>();

    /// <summary>
    /// Zero-based screen index; screen n shows petList[2n] and petList[2n+1].
    /// </summary>
    private int             SelectPageIndex;
    private UILabel         hatchLabel;
    private UILabel         feedLabel;
    #endregion

    public EggPanel()
    {

    }

    protected override void OnStart()
    {
        GameObject eggPanel = GUIManager.instance.GetUIPrefab("EggPanel");
        if (eggPanel == null)
        {
            return;
        }
        for (int i =1; i <= 2; i++)
        {
            Transform pet = eggPanel.transform.FindRecursively("Pet_" + i);
            PetPage page = new PetPage(pet.gameObject);
            petPages.Add(page);
        }

        hatchLabel = eggPanel.GetChild<UILabel>("HatchLabel");
        feedLabel = eggPanel.GetChild<UILabel>("FeedLabel");
        // Item changes refresh both labels through UpdateItemCounts.
        GameMain.RegisterGameEvent(GameEvent.ChangeItem, UpdateItemCounts);
    }
	
	protected override void OnShow ()
    {
        petList.Clear();
        foreach (PetDataEntry petEntry in DataManager.instance.petData.GetAll())
        {
            petList.Add(petEntry.entry);
        }
        SelectPageIndex = 0;
        UpdatePetPage();
        UpdateHatch(null);
        UpdateFeed(null);
	}
	
	protected override void OnHide ()
    {
        foreach (var item in petPages)
        {
            item.Hide();
        }
	}

    protected override void OnClick(GameObject sender)
    {
        if (sender.name.Equals("CloseBtn"))
        {
            OnClickCloseBtn();
        }
        else if (sender.name.Equals("AddHatchBtn"))
        {
            OnClickAddHatchBtn();
        }
        else if (sender.name.Equals("AddFeedBtn"))
        {
            OnClickAddFeedBtn();
        }
        else if (sender.name.Equals("left_btn"))
        {
            OnClickLeftBtn();
        }
        else if (sender.name.Equals("right_btn"))
        {
            OnClickRightBtn();
        }
        else
        {
            // Any other sender goes to both pages; each page acts only on a button it owns.
            foreach (var item in petPages)
            {
                item.OnClickBtn(sender);
            }
        }
    }

    private void OnClickLeftBtn()
    {
        // Screens needed for two pets each, rounded up: 5 pets give 3 screens. The index moves
        // forward and wraps from the last screen back to 0.
        int pageCount = (petList.Count() % 2 == 0 ? petList.Count() / 2 : petList.Count() / 2 + 1);
        if (SelectPageIndex + 1 == pageCount)
        {
            SelectPageIndex = 0;
        }
        else
        {
            SelectPageIndex++;
        }
        UpdatePetPage();
    }

    private void OnClickRightBtn()
    {
        int pageCount = (petList.Count() % 2 == 0 ? petList.Count() / 2 : petList.Count() / 2 + 1);
        // The index moves backward and wraps from screen 0 to the last: with 5 pets, 0 becomes 2.
        if (SelectPageIndex - 1 < 0)
        {
            SelectPageIndex = pageCount - 1;
        }
        else
        {
            SelectPageIndex--;
        }
        UpdatePetPage();
    }

    private void UpdatePetPage()
    {
        for (int i = 0; i < 2; i++)
        {
            // Slot i shows pet SelectPageIndex*2+i. On screen 2 with 5 pets, slot 0 shows index 4,
            // and slot 1 would need index 5, which is past the end, so that slot is hidden.
            int index = SelectPageIndex * 2 + i;
            if (index < petList.Count())
            {
                petPages[i].Show(petList[index]);
            }
            else
            {
                petPages[i].Hide();
            }
        }
    }

    private void UpdateItemCounts()
    {
        int hatch = DataManager.instance.GetItemCount(ItemID.Hatch);
        hatchLabel.text = hatch.ToString();
        UpdateFeed(null);
    }

    private void UpdateHatch(object o)
    {
        int hatch = DataManager.instance.GetItemCount(ItemID.Hatch);
        hatchLabel.text = hatch.ToString();
    }

    private void UpdateFeed(object o)
    {
        int feed = DataManager.instance.GetItemCount(ItemID.Feed);
        feedLabel.text = feed.ToString();
    }

    private void OnClickCloseBtn()
    {
        GUIManager.instance.HideView("EggPanel");
        GUIManager.instance.ShowView("SelectPanel");
    }

    private void OnClickAddHatchBtn()
    {
        GUIManager.instance.HideView("EggPanel");
        GUIManager.instance.ShowView("HatchShopPanel");
    }

    private void OnClickAddFeedBtn()
    {
        GUIManager.instance.HideView("EggPanel");
        GUIManager.instance.ShowView("FeedShopPanel");
    }
}
