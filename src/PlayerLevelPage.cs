/*
 * Holds one level page's star icons, life icons and description label, found by numbered names in
 * the constructor. It either shows them for a player entry and level or hides them all.
 */
using System;
using System.Linq;
using UnityEngine;

public class PlayerLevelPage
{
  public UILabel descLabel;
  public UISprite[] starSprites = new UISprite[GlobalDefine.PlayerMaxLevel];
  public UISprite[] lifeSprites = new UISprite[GlobalDefine.PlayerMaxLife];

  public PlayerLevelPage(GameObject page)
  {
    for(int i = 1;i <= GlobalDefine.PlayerMaxLevel;i++)
    {
      UISprite sp = page.GetChild<UISprite>("StarSprite_" + i);
      if(sp == null){ continue; }
      // StarSprite_1 goes into slot 0; a missing name leaves its slot null.
      starSprites[i - 1] = sp;
    }

    for(int i = 1;i <= GlobalDefine.PlayerMaxLife ;i++)
    {
      UISprite sp = page.GetChild<UISprite>("LifeSprite_" + i);
      if(sp == null){ continue; }
      lifeSprites[i - 1] = sp;
    }

    descLabel = page.GetChild<UILabel>("DescLabel");
  }

  public void RefreshPage(int entry,int level)
  {
    var data = PlayerLevelData.GetData(entry,level);
    // If there is no data for this entry and level, the icons keep their last state.
    if(data == null){ return; }
    for(int i = 0; i < starSprites.Count() ;i++)
    {
      // Example: level 2 with a life of 3 shows stars 0 and 1 and life icons 0 to 2.
      starSprites[i].gameObject.SetActive(i < level);
    }
    for(int i = 0; i < lifeSprites.Count() ;i++)
    {
      lifeSprites[i].gameObject.SetActive(i < data.life);
    }
    descLabel.text = DataManager.instance.GetModifyDesc(data.modifyEntry);
  }

  public void ClosePage()
  {
    for(int i = 0;i < starSprites.Count(); i++)
    {
      starSprites[i].gameObject.SetActive(false);
    }
    for(int i = 0;i < lifeSprites.Count(); i++)
    {
      lifeSprites[i].gameObject.SetActive(false);
    }
    descLabel.text = string.Empty;
  }

}
