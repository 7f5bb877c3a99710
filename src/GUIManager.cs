/*
 * Owns every NGUI view. It instantiates the root and each view prefab, pairs each instance with an
 * IView created by reflection from the object's name, and stores the pair by name. A view is shown
 * or hidden by setting its panel alpha to 1 or 0 and calling its Show or Hide, and showing one
 * view hides any visible view of the same layer. Game status changes choose the panel, and clicks
 * go to the view owning the clicked object.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIManager : IManager
{
    public GameObject[] uiPrefabs;
    public GameObject uiRootPrefab;

    /// <summary>
    /// Keyed by view object name, which equals its prefab name; the value pairs the instance with
    /// its IView.
    /// </summary>
    private Dictionary<string, KeyValuePair<GameObject, IView>> m_UIViewDic = new Dictionary<string, KeyValuePair<GameObject, IView>>();

    public static GUIManager instance;

    void Start()
    {
        instance = this;

        // LoadAllView finds the UI camera by the path UI Root/Camera, so the root prefab has to
        // carry that name and child; without them no view is loaded.
        InitUIRoot();

        LoadAllView();

        GameMain.RegisterStatusHandler(GameStatuses.Ready, OnGameReady);
        GameMain.RegisterStatusHandler(GameStatuses.Run, OnGameRun);
        GameMain.RegisterStatusHandler(GameStatuses.Dead, OnGameDead);
        GameMain.RegisterStatusHandler(GameStatuses.Relive, OnGameRelive);
        GameMain.RegisterStatusHandler(GameStatuses.Exit, OnGameExit);
        GameMain.RegisterStatusHandler(GameStatuses.Success, OnGameSuccess);
        GameMain.RegisterStatusHandler(GameStatuses.BeginMovie, OnGameBeginMovie);
        GameMain.RegisterStatusHandler(GameStatuses.LaunchMovie, OnGameLaunchMovie);

        // Every NGUI click is routed to the view that owns the clicked object.
        UICamera.onClick = delegate(GameObject go) { Notify(go, "OnClick"); };

        this.IsLoadComplete = true;
    }

    private void InitUIRoot()
    {
        GameObject uiRoot = GameObject.Instantiate(uiRootPrefab) as GameObject;

        // Instantiate names the copy with a (Clone) suffix; restoring the prefab name keeps
        // lookups by name working.
        uiRoot.name = uiRootPrefab.name;

        uiRoot.transform.localPosition = Vector3.zero;

        uiRoot.transform.localRotation = Quaternion.identity;
    }

    void OnGameReady()
    {
        this.ShowView("SelectPanel");
    }

    void OnGameRelive()
    {
        this.ShowView("GamingPanel");
    }

    void OnGameRun()
    {
        this.ShowView("GamingPanel");
    }

    void OnGameBeginMovie()
    {
        this.ShowView("CurtainPanel");
    }

    void OnGameLaunchMovie()
    {
        this.ShowView("CurtainPanel");
    }

    void WaitForDead()
    {
        // Runs three seconds after Dead. In Stage mode at least one current star shows the win
        // panel and zero shows the fail panel; a missing stage record shows nothing.
        if (GameMain.GameMode == GameModes.Endless)
        {
            this.ShowView("EndlessFailPanel");
        }
        else if (GameMain.GameMode == GameModes.Stage)
        {
            Stage stage = DataManager.instance.GetStage(DataManager.instance.SelectStage);

            if (stage == null) return;

            if (stage.objectiveCurStar >= 1)
            {
                instance.ShowView("StageWinPanel");
            }
            else
            {
                instance.ShowView("StageFailPanel");
            }
        }
    }

    void OnGameSuccess()
    {
        this.HideView("GamingPanel");

        if (GameMain.GameMode == GameModes.Stage)
        {
            Stage stage = DataManager.instance.GetStage(DataManager.instance.SelectStage);

            if (stage == null) return;

            // Only a starred stage gets a panel here; with no stars nothing is shown once the
            // gaming panel is hidden.
            if (stage.objectiveCurStar >= 1)
            {
                instance.ShowView("StageWinPanel");
            }
        }
    }

    void OnGameDead()
    {
        this.HideView("GamingPanel");

        // Invoke waits three seconds of scaled game time, then calls WaitForDead by name.
        base.Invoke("WaitForDead", 3.0f);
    }

    void OnGameExit()
    {
        if (GameMain.GameMode == GameModes.Endless) 
        {
            this.ShowView("EndlessRecordPanel");
        }
    }

    public void ShowView(string viewName)
    {
        KeyValuePair<GameObject, IView> value;

        // An unknown name does nothing, and views in other layers stay as they are.
        if (!m_UIViewDic.TryGetValue(viewName, out value)) return;

        foreach (KeyValuePair<string, KeyValuePair<GameObject, IView>> pair in m_UIViewDic)
        {
            if (pair.Value.Value.Layer != value.Value.Layer) continue;

            if (pair.Value.Value == value.Value) continue;

            UIPanel uiPanel = pair.Value.Key.GetComponent<UIPanel>();

            // Views already at alpha 0 count as hidden and are not hidden again.
            if (uiPanel.alpha == 0.0f) continue;

            this.HideView(pair.Key);
        }

        UIPanel curUIPanel = value.Key.GetComponent<UIPanel>();

        curUIPanel.alpha = 1.0f;

        value.Value.Show();
    }

    public void HideView(string viewName)
    {
        KeyValuePair<GameObject, IView> value;

        if (!m_UIViewDic.TryGetValue(viewName, out value)) return;

        UIPanel uiPanel = value.Key.GetComponent<UIPanel>();

        uiPanel.alpha = 0.0f;

        value.Value.Hide();
    }

    public void Notify(GameObject go, string funcName)
    {
        GameObject panel = GetRootPanel(go);

        if (panel == null) return;

        KeyValuePair<GameObject, IView> value;

        if (!m_UIViewDic.TryGetValue(panel.name, out value)) return;

        IView view = value.Value;

        if (view == null) return;

        // Only OnClick is dispatched; any other name finds the view but calls nothing.
        if (funcName.Equals("OnClick"))
        {
            view.Click(go);
        }
    }

    public GameObject GetUIPrefab(string viewName)
    {
        KeyValuePair<GameObject, IView> value;

        if (!m_UIViewDic.TryGetValue(viewName, out value)) return null;

        return value.Key;
    }

    public IView GetUIView(string viewName)
    {
        KeyValuePair<GameObject, IView> value;

        if (!m_UIViewDic.TryGetValue(viewName, out value)) return null;

        return value.Value;
    }

    GameObject GetRootPanel(GameObject gameobject)
    {
        if (gameobject == null) return null;

        // The search starts at the parent, so the clicked object's own UIPanel counts only when it
        // has no parent.
        Transform tra = gameobject.transform.parent;

        if (tra == null)
        {
            UIPanel uiPanel = gameobject.GetComponent<UIPanel>();

            if (uiPanel == null) return null;

            return uiPanel.gameObject;
        }

        UIPanel rootUIPanel = null;

        // Walks to the top, keeping the last UIPanel met, so the outermost panel wins. A button
        // inside a nested panel inside view panel X maps to X, whose name keys the dictionary.
        while (tra != null)
        {
            UIPanel uiPanel = tra.GetComponent<UIPanel>();

            if (uiPanel != null)
            {
                rootUIPanel = uiPanel;
            }

            tra = tra.parent;
        }

        if (rootUIPanel == null) return null;
        
        return rootUIPanel.gameObject;
    }

    //加载所有窗口界面
    void LoadAllView()
    {
        GameObject goCamera = GameObject.Find("UI Root/Camera");

        if (goCamera == null) return;

        System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();

        if (asm == null) return;

        Dictionary<IView.UILayer, int> layerDepthDic = new Dictionary<IView.UILayer, int>();
        foreach (GameObject go in uiPrefabs)
        {
            GameObject newGo = GameObject.Instantiate(go) as GameObject;

            if (newGo == null) continue;

            newGo.transform.parent = goCamera.transform;
            newGo.transform.localPosition = Vector3.zero;
            newGo.transform.localScale = Vector3.one;
            newGo.transform.localRotation = Quaternion.identity;
            newGo.name = go.name;

            Transform tra = newGo.transform;
            // Creates the class whose name equals the object name through its parameterless
            // constructor; a prefab without such a class is skipped with a warning.
            object viewObject = asm.CreateInstance(tra.name);

            if (viewObject == null)
            {
                Debug.LogWarning(string.Format("view {0} is not create", tra.name));
                continue;
            }

            IView iView = viewObject as IView;

            if (iView == null)
            {
                Debug.LogWarning(string.Format("view {0} is not iview", tra.name));
                continue;
            }

            // Depth grows per layer: the first view of layer 2 gets 2 * 100 = 200 and the next
            // gets 201. The counter moves before the UIPanel and duplicate checks, so a skipped
            // view still uses up a depth.
            if (!layerDepthDic.ContainsKey(iView.Layer))
            {
                layerDepthDic[iView.Layer] = (int)iView.Layer * GlobalDefine.UILayerDepth;
            }
            else
            {
                layerDepthDic[iView.Layer]++;
            }

            UIPanel uiPanel = tra.GetComponent<UIPanel>();

            if(uiPanel == null)
            {
                Debug.LogWarning(string.Format("panel {0} is not bind uipanel", tra.name));
                continue;
            }

            uiPanel.depth = layerDepthDic[iView.Layer];

            KeyValuePair<GameObject, IView> value;

            // A repeated name keeps the view registered first.
            if(m_UIViewDic.TryGetValue(tra.name, out value))
            {
                Debug.LogWarning(string.Format("view {0} is exist", tra.name));
                continue;
            }

            // Every view starts hidden, and Start runs only for registered views.
            uiPanel.alpha = 0.0f;

            value = new KeyValuePair<GameObject, IView>(tra.gameObject, iView);
            
            m_UIViewDic.Add(tra.name, value);

            iView.Start();
        }
    }

    /// <summary>
    /// True when a raycast from the mouse position hits UI through NGUI's UICamera.
    /// </summary>
    public bool IsOverUI()
    {
        return UICamera.Raycast(Input.mousePosition);
    }
}
