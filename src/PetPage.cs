/*
 * Shows one pet slot in one of three states, chosen from the saved pet. No pet record shows the
 * egg-collect group, an Egg shows the hatch group and an Animal shows the feed group. Show sets
 * the entry and redraws. OnClickBtn passes a clicked object to whichever group owns that button.
 */
using UnityEngine;

public class PetPage
{
    #region
    private EggCollectGroup             eggCollectGroup;
    private EggHatchGroup               eggHatchGroup;
    private PetFeedGroup                petFeedGroup;
    private GameObject                  pageObj;

    /// <summary>
    /// The pet data entry this page shows, set by Show.
    /// </summary>
    private int                         petEntry;
    #endregion

    public PetPage(GameObject go)
    {
        pageObj = go;
        GameObject collectGroup = pageObj.transform.FindChild("CollectGroup").gameObject;
        GameObject hatchGroup   = pageObj.transform.FindChild("HatchGroup").gameObject;
        GameObject feedGroup    = pageObj.transform.FindChild("FeedGroup").gameObject;

        eggCollectGroup = new EggCollectGroup(collectGroup);
        eggHatchGroup   = new EggHatchGroup(hatchGroup);
        petFeedGroup    = new PetFeedGroup(feedGroup);

        // A status change of any pet redraws this page, while shown, for the entry it shows.
        GameMain.RegisterGameEvent(GameEvent.PetStatusChange, UpdatePet);
    }

    public void Hide()
    {
        pageObj.SetActive(false);
        // The feed group's pet model is removed when the page hides.
        petFeedGroup.ClearPoint();
    }

    public void Show(int entry)
    {
        petEntry = entry;
        pageObj.SetActive(true);
        UpdatePet();
    }

    private void UpdatePet()
    {
        // A hidden page ignores status changes until it is shown again.
        if (!pageObj.activeSelf)
        {
            return;
        }
        // With no pet for this entry, only the collect group is shown.
        Pet pet = DataManager.instance.GetPet(petEntry);
        if (pet == null)
        {
            eggCollectGroup.Show(petEntry);
            eggHatchGroup.Hide();
            petFeedGroup.Hide();
        }
        else
        {
            // A status other than Egg or Animal leaves all three groups unchanged.
            if (pet.PetStatus == PetStatuses.Egg)
            {
                eggCollectGroup.Hide();
                eggHatchGroup.Show(petEntry);
                petFeedGroup.Hide();
            }
            else if (pet.PetStatus == PetStatuses.Animal)
            {
                eggCollectGroup.Hide();
                eggHatchGroup.Hide();
                petFeedGroup.Show(petEntry);
            }
        }
        pageObj.SetActive(true);
    }

    public void OnClickBtn(GameObject go)
    {
        // These are reference comparisons; the first match runs and the rest are skipped.
        if (eggCollectGroup.button == go)
        {
            eggCollectGroup.Collect();
        }
        else if (eggHatchGroup.button == go)
        {
            eggHatchGroup.Hatch();
        }
        else if (petFeedGroup.button == go)
        {
            petFeedGroup.Feed();
        }
        else if (petFeedGroup.activeBtn == go)
        {
            petFeedGroup.Active();
        }
        else if (petFeedGroup.callbackBtn == go)
        {
            petFeedGroup.Callback();
        }
    }

   
}
