/*
 * Pet UI groups. PetGroup binds a name label to a pet entry and toggles the group's root object.
 * EggCollectGroup shows the pet's level-1 modifier descriptions and its progress toward the
 * unlocking achievement, with a button that opens the select panel. EggHatchGroup shows the same
 * modifiers plus hatch progress, refreshes on the HatchPet game event, and either hatches the pet
 * or opens the shop when no hatch item is held.
 */
using UnityEngine;

public class PetGroup
{
    /// <summary>
    /// Set by Show and used by the subclasses for every data lookup, so Show must run before they
    /// refresh.
    /// </summary>
    protected int PetEntry { get; set; }

    protected GameObject groupGo;
    protected UILabel   nameLabel;
    /// <summary>
    /// Each subclass assigns its own action button here; the base class leaves it null.
    /// </summary>
    public GameObject button;

    public PetGroup(GameObject go)
    {
        nameLabel = GameKitUtility.GetChild<UILabel>(go, "NameLabel");
        groupGo = go;
    }

    public virtual void Show(int petEntry)
    {
        PetEntry = petEntry;
        // The localization key is built from the entry; for example, entry 3 gives "Pet_Name_3".
        nameLabel.text = DataManager.instance.GetLocalization("Pet_Name_" + PetEntry.ToString());
        groupGo.SetActive(true);
    }

    public void Hide()
    {
        groupGo.SetActive(false);
    }
}

public class EggCollectGroup : PetGroup
{
    private UILabel     modDescLabel1;
    private UILabel     modDescLabel2;
    private UILabel     progressLabel;
    private UISlider    progressSlider;
    private UILabel     getDescLabel;

    public EggCollectGroup(GameObject go)
        : base(go)
    {
        modDescLabel1 = GameKitUtility.GetChild<UILabel>(go, "ModifyDesc1");
        modDescLabel2 = GameKitUtility.GetChild<UILabel>(go, "ModifyDesc2");
        progressLabel = GameKitUtility.GetChild<UILabel>(go, "ProgressLabel");
        progressSlider = GameKitUtility.GetChild<UISlider>(go, "Progress");
        getDescLabel = GameKitUtility.GetChild<UILabel>(go, "GetDescLabel");
        this.button = GameKitUtility.FindRecursively(go.transform, "CollectBtn").gameObject;
    }

    public override void Show(int entry)
    {
        base.Show(entry);

        // Descriptions always come from level 1 of the pet. If no level-1 row exists, the rest of
        // the group, including the progress display, keeps its previous text.
        PetLevelDataEntry leveldata = PetLevelData.GetData(PetEntry, 1);
        if (leveldata == null) return;

        ModifyStateDataEntry modData;
        modData = DataManager.instance.modifyStateData.GetData(leveldata.modifyEntry1);
        // A modifier slot with no matching state data is shown as empty text, so text from an
        // earlier pet does not remain.
        if (modData != null)
        {
            modDescLabel1.text = DataManager.instance.GetModifyDesc(leveldata.modifyEntry1);
        }
        else
        {
            modDescLabel1.text = string.Empty;
        }

        modData = DataManager.instance.modifyStateData.GetData(leveldata.modifyEntry2);
        if (modData != null)
        {
            modDescLabel2.text = DataManager.instance.GetModifyDesc(leveldata.modifyEntry2);
        }
        else
        {
            modDescLabel2.text = string.Empty;
        }

        PetDataEntry petData = DataManager.instance.petData.GetData(PetEntry);
        AchievementDataEntry data = DataManager.instance.achievementData.GetData(petData.needAchievement);
        getDescLabel.text = DataManager.instance.GetLocalization(data.desc);

        // Progress is the current value for the achievement's type measured against its target
        // arg; for example, 3 of 10 gives "3/10" and a slider value of 0.3.
        int currValue = DataManager.instance.GetAchievementValue(data.achievementType);
        int needValue = data.arg;
        progressLabel.text = currValue.ToString() + "/" + needValue.ToString();
        progressSlider.value = (float)currValue / (float)needValue;
    }

    public void Collect()
    {
        GUIManager.instance.ShowView("SelectPanel");
    }
}


public class EggHatchGroup : PetGroup
{
    private UILabel         modDescLabel1;
    private UILabel         modDescLabel2;
    private UISlider        hatchSlider;
    private UILabel         hatchLabel;

    public EggHatchGroup(GameObject go) : base(go)
    {
        modDescLabel1 = GameKitUtility.GetChild<UILabel>(go, "ModifyDesc1");
        modDescLabel2 = GameKitUtility.GetChild<UILabel>(go, "ModifyDesc2");
        hatchLabel = GameKitUtility.GetChild<UILabel>(go, "ProgressLabel");
        hatchSlider = GameKitUtility.GetChild<UISlider>(go, "Progress");
        this.button = GameKitUtility.FindRecursively(go.transform, "HatchBtn").gameObject;
        // Registered in the constructor, so every HatchPet event calls UpdatePet on this group.
        GameMain.RegisterGameEvent(GameEvent.HatchPet, UpdatePet);
    }

    public override void Show(int petEntry)
    {
        base.Show(petEntry);
        
        UpdatePet();
    }

    private void UpdatePet()
    {
        // Events that arrive while the group is hidden are skipped; Show refreshes the group when
        // it becomes visible again.
        if (!groupGo.activeSelf) return;

        PetLevelDataEntry leveldata = PetLevelData.GetData(PetEntry, 1);
        if (leveldata == null) return;

        ModifyStateDataEntry modData;
        modData = DataManager.instance.modifyStateData.GetData(leveldata.modifyEntry1);
        if (modData != null)
        {
            modDescLabel1.text = DataManager.instance.GetModifyDesc(leveldata.modifyEntry1);
        }
        else
        {
            modDescLabel1.text = string.Empty;
        }

        modData = DataManager.instance.modifyStateData.GetData(leveldata.modifyEntry2);
        if (modData != null)
        {
            modDescLabel2.text = DataManager.instance.GetModifyDesc(leveldata.modifyEntry2);
        }
        else
        {
            modDescLabel2.text = string.Empty;
        }

        Pet currPet = DataManager.instance.GetPet(PetEntry);

        PetDataEntry petData = DataManager.instance.petData.GetData(PetEntry);

        // For example, a hatch value of 5 with needHatchValue 20 gives a slider value of 0.25 and
        // the label "5/20".
        hatchSlider.value = (float)currPet.hatch / (float)petData.needHatchValue;
        hatchLabel.text = currPet.hatch.ToString() + "/" + petData.needHatchValue.ToString();
    }

    public void Hatch()
    {
        // With no hatch item, the shop opens instead. Otherwise DataManager hatches the pet, and
        // the group refreshes only through a HatchPet event.
        if (DataManager.instance.GetItemCount(ItemID.Hatch) < 1)
        {
            GUIManager.instance.ShowView("HatchShopPanel");
        }
        else
        {
            DataManager.instance.HatchPet(PetEntry);
        }
    }
}
