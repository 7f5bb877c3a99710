/*
 * Lets the player browse every pet in the pet table, one at a time. OnShow rebuilds the list of
 * pet ids and shows the first pet, and the arrow buttons step through the list with wrap-around.
 * RefreshPet fills the name, sprite, skill text and two level modifier texts for the selected pet.
 * The other buttons switch to EggPanel or back to SelectPanel.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class PetPanel : IView
{
  UILabel nameLabel;
  UISprite petSprite;
  UILabel modLabel1;
  UILabel modLabel2;
  UILabel modSkill;

  /// <summary>
  /// Index into petList of the pet on screen; RefreshPet sets it.
  /// </summary>
  int selectPetIndex;
  List<int> petList = new List<int>();

  protected override void OnStart()
  {
    GameObject panel = GUIManager.instance.GetUIPrefab("PetPanel");
    if(panel == null){ return; }
    nameLabel = panel.GetChild<UILabel>("NameLabel");
    petSprite = panel.GetChild<UISprite>("PetSprite");
    modLabel1 = panel.GetChild<UILabel>("ModLabel1");
    modLabel2 = panel.GetChild<UILabel>("ModLabel2");
    modSkill = panel.GetChild<UILabel>("ModSkill");



}

  protected override void OnShow()
  {
    // The list is rebuilt on every show so it follows the current pet table, and the view always
    // opens at index 0.
    petList.Clear();
    var petDataList = DataManager.instance.petData.GetAll();
    foreach(var petData in petDataList)
    {
      petList.Add(petData.entry);
    }
    RefreshPet(0);
  }

  protected override void OnHide()
  {
  }

  protected override void OnClick(GameObject sender)
  {
    if(sender.name.Equals("RightBtn"))
    {
      OnClickRightBtn();
    }
    else if(sender.name.Equals("LeftBtn"))
    {
      OnClickLeftBtn();
    }
    else if(sender.name.Equals("EggBtn"))
    {
      OnClickEggBtn();
    }
    else if(sender.name.Equals("CloseBtn"))
    {
      OnClickCloseBtn();
    }
  }

  void RefreshPet(int index)
  {
    int petID = petList[index];
    selectPetIndex = index;
    nameLabel.text = DataManager.instance.GetLocalization("Pet_Name_" + petID.ToString());

    int level = DataManager.instance.GetPetLevel(petID);
    // A level of 0 is shown as level 1, so the pet's first-level stats are displayed.
    if(level == 0){ level = 1;}
    var petLevel = PetLevelData.GetData(petID,level);
    if(petLevel == null){ return; }
    var petEntry = DataManager.instance.petData.GetData(petID);
    if(petEntry == null) { return; }
    modSkill.text = DataManager.instance.GetModifyDesc(petEntry.modifyEntry);
    ModifyStateDataEntry msd1 = DataManager.instance.modifyStateData.GetData(petLevel.modifyEntry1);
    // A modifier slot with no state entry gets an empty label, so text from the previous pet does
    // not remain.
    if(msd1 != null)
    {
      modLabel1.text = DataManager.instance.GetModifyDesc(petLevel.modifyEntry1);
    }
    else
    {
      modLabel1.text = string.Empty;
    }
    ModifyStateDataEntry msd2 = DataManager.instance.modifyStateData.GetData(petLevel.modifyEntry2);
    if(msd2 != null)
    {
      modLabel2.text = DataManager.instance.GetModifyDesc(petLevel.modifyEntry2);
    }
    else
    {
      modLabel2.text = string.Empty;
    }
    petSprite.spriteName = "Pet_" + petID.ToString();
    // Resizes the sprite to the pixel size of its new image.
    petSprite.MakePixelPerfect();
  }


  void OnClickCloseBtn()
  {
    GUIManager.instance.HideView("PetPanel");
    GUIManager.instance.ShowView("SelectPanel");
  }
  void OnClickLeftBtn()
  {
    int petCount = this.petList.Count();
    // Example with 3 pets: from index 2 the index is set to -1, so the pet shown next is at index
    // 0.
    if(selectPetIndex + 1 >= petCount )
    {
      selectPetIndex = -1;
    }
    RefreshPet(selectPetIndex + 1);
  }

  void OnClickRightBtn()
  {
    int petCount = petList.Count();
    // From index 0 the index jumps to petCount, so with 3 pets the pet shown next is at index 2.
    if(selectPetIndex - 1 < 0)
    {
      selectPetIndex = petCount;
    }
    RefreshPet(selectPetIndex - 1);
  }

  void OnClickEggBtn()
  {
    GUIManager.instance.HideView("PetPanel");
    GUIManager.instance.ShowView("EggPanel");
  }


}
