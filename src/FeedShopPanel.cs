/*
 * Runs the feed shop. OnStart builds one FeedGoods per child whose name holds Goods_ followed by a
 * goods ID, and subscribes to item and money changes so the feed and diamond labels stay current.
 * OnShow redraws each offer and both labels. A click either closes back to the egg panel or buys
 * the offer whose buy button was pressed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FeedShopPanel : IView
{
    #region
    private UILabel feedLabel;
    private UILabel diamondLabel;

    private List<FeedGoods> feedGoodsList = new List<FeedGoods>();
    #endregion

    public FeedShopPanel()
    {

    }

    protected override void OnStart()
    {
        GameObject feedPanel = GUIManager.instance.GetUIPrefab("FeedShopPanel");
        if (feedPanel == null)
        {
            return;
        }

        feedLabel = feedPanel.GetChild<UILabel>("FeedLabel");
        diamondLabel = feedPanel.GetChild<UILabel>("DiamondLabel");

        // Only direct children are scanned, not deeper descendants.
        for (int i = 0; i < feedPanel.transform.childCount; i++)
        {
            Transform child = feedPanel.transform.GetChild(i);
            string name = child.name;
            if (!name.Contains("Goods_"))
            {
                continue;
            }

            // The prefix is cut off and the rest parsed as the ID, so Goods_3 gives 3. A rest that
            // is not a number makes int.Parse throw.
            string goods = name.Remove(0,"Goods_".Length);
            FeedGoods feedGoods = new FeedGoods(child.gameObject, int.Parse(goods));
            feedGoodsList.Add(feedGoods);
        }

        GameMain.RegisterGameEvent(GameEvent.ChangeItem, UpdateFeed);
        GameMain.RegisterGameEvent(GameEvent.ChangeMoney, UpdateDiamond);

    }

    protected override void OnShow()
    {
        foreach (FeedGoods feedGoods in feedGoodsList)
        {
            feedGoods.Show();
        }

        UpdateDiamond();
        UpdateFeed();
    }

    protected override void OnHide()
    {

    }

    private void UpdateDiamond()
    {
        diamondLabel.text = DataManager.instance.GetMoney(MoneyTypes.Diamond).ToString();
    }

    private void UpdateFeed()
    {
        feedLabel.text = DataManager.instance.GetItemCount(ItemID.Feed).ToString();
    }

    protected override void OnClick(GameObject sender)
    {
        if (sender.name.Equals("CloseBtn"))
        {
            OnClickCloseBtn();
        }
        else 
        {
            //判断物品购买
            foreach (FeedGoods feedGoods in feedGoodsList)
            {
                // This is a reference comparison, and the loop stops at the first match, so one
                // click buys once.
                if (feedGoods.buyBtn == sender)
                {
                    feedGoods.Buy();
                    break;
                }
            }
        }
    }

    private void OnClickCloseBtn()
    {
        GUIManager.instance.HideView("FeedShopPanel");
        GUIManager.instance.ShowView("EggPanel");
    }

}
