/*
 * Wraps one stage icon on the stage-select screen. The constructor caches the Lock, Select and
 * Pass child objects and a full/empty object pair for each star. Refresh turns these on or off
 * using DataManager's last passed stage and the star count saved for this stage. Play opens
 * StageStartPanel only for a stage that is passed or is next after the last passed one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 一个关卡对象(包括地图，星星数目，是否锁定等数据)
/// </summary>
public class StageGroup
{
    private int stage;  //关卡

    private GameObject lockObj; //锁定标识对象
    private GameObject selectObj;   //选择标识对象
    private GameObject passObj; //通关标识对象

    /// <summary>
    /// Key is the Full object and Value is the Empty object; index i holds star number i+1.
    /// </summary>
    private List<KeyValuePair<GameObject, GameObject>> starList = new List<KeyValuePair<GameObject, GameObject>>();

    public StageGroup(int stage, GameObject go)
    {
        this.stage = stage;

        lockObj = go.transform.FindChild("Lock").gameObject;
        selectObj = go.transform.FindChild("Select").gameObject;
        passObj = go.transform.FindChild("Pass").gameObject;

        Transform starParent = go.transform.FindChild("star");

        // The number of children under star sets the star count; each child must be named "star0"
        // followed by its 1-based index.
        for (int i = 1; i <= starParent.childCount; ++i)
        {
            Transform star = starParent.FindChild("star0" + i.ToString());
            GameObject full = star.FindChild("Full").gameObject;
            GameObject empty = star.FindChild("Empty").gameObject;

            KeyValuePair<GameObject, GameObject> pair = new KeyValuePair<GameObject, GameObject>(full, empty);

            starList.Add(pair);
        }
    }

    /// <summary>
    /// 刷新这个地图图标(当前状态，是否是开启的，选择的，通关的，星星数目)
    /// </summary>
    public void Refresh()
    {
        int lastStage = DataManager.instance.GetLastStage();

        // With lastStage 3, stages 0 to 3 show Pass, stage 4 shows Select, and stage 5 and above
        // show Lock.
        if (lastStage >= stage) //已通关地图
        {
            selectObj.SetActive(false);
            passObj.SetActive(true);
            lockObj.SetActive(false);
        }
        else if (lastStage + 1 == stage)    //选择地图
        {
            selectObj.SetActive(true);
            passObj.SetActive(false);
            lockObj.SetActive(false);
        }
        else    //未解锁地图
        {
            selectObj.SetActive(false);
            passObj.SetActive(false);
            lockObj.SetActive(true);
        }

        int oldStarNum = DataManager.instance.GetPassStageStar(stage);
        int i = 0;

        // Both loops share i: the first turns on Full for the earned stars, and the second
        // continues from there showing Empty; 2 stars out of 3 gives Full, Full, Empty.
        for (; i < oldStarNum; ++i)
        {
            starList[i].Key.SetActive(true);
            starList[i].Value.SetActive(false);
        }

        for (; i < starList.Count; ++i)
        {
            starList[i].Key.SetActive(false);
            starList[i].Value.SetActive(true);
        }
    }

    public void Play() //播放地图。1、进入第一关，2、进入通关后的第N关。3、读取之前的记录，进入没有通过的第N关
    {
        int lastStage = DataManager.instance.GetLastStage();

        // Same rule as Refresh: locked stages, beyond lastStage + 1, do nothing.
        if (lastStage + 1 < stage)
        {
            return;
        }

        // StageStartPanel reads this static value in its OnShow, so it must be set before
        // ShowView.
        StageStartPanel.Stage=this.stage;
        GUIManager.instance.ShowView("StageStartPanel");
    }
}
