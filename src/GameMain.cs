/*
 * Builds the game on one Unity object. Start launches coroutines that load each named prefab,
 * either by project path or from an AssetBundle packed in the Android APK, and place it under this
 * object. Each load collects the prefab's IManager and adds to a progress counter, while OnGUI
 * draws a full-screen loading bar. Update calls InitManagers every frame; once progress is full
 * and every manager reports IsLoadComplete, it ends loading, fires the Ready status handlers and
 * stops its coroutines. Static members hold the game mode, the current status and the status and
 * event handler tables, and send calls to the Android activity; IsAssetBundle, IsSDK and IsGod
 * read the instance that Start assigns.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//游戏的组装
public class GameMain : MonoBehaviour
{
    public List<string> assetNames = new List<string>(); //资源名称（组件名称-此名称应该与prefab的名称，assetbundle的名称一致）

    /// <summary>
    /// Picks which loader LoadAssets starts for every asset: LoadAssets_Bundle when true,
    /// LoadAssets_Resource when false.
    /// </summary>
    public bool isAssetBundle = false; //是否使用assetbundle读取资源
    public bool isSDK = false; //是否为SDK版本
    public Texture2D LoadingTex; //加载背景图
    public Texture2D BarBackground; //进度条背景
    public Texture2D BarForeground; //进度条前景
    bool LoadingFlag; //加载标识
    /// <summary>
    /// Each finished asset adds exactly 1.0 here in either loader, so the value counts completed
    /// assets.
    /// </summary>
    float CurLoadingProgress; //当前加载进度
    float MaxLoadingProgress; //最大加载进度

    public bool isGod = false;

    public static bool IsAssetBundle
    {
        get { return instance.isAssetBundle; }
    }

    public static bool IsSDK
    {
        get { return instance.isSDK; }
    }

    //载入资源
    IEnumerator LoadAssets()
    {
        LoadingFlag = true;
        // Set to the asset count so that progress divided by max runs from 0 to 1; with 4 names
        // the bar is full at 4.0.
        MaxLoadingProgress = assetNames.Count();
        yield return new WaitForSeconds(1); //开始前，先等下
        if (IsAssetBundle) {
            for (int i = 0; i < assetNames.Count; i++) {
                // Every load runs as its own coroutine at the same time, so in this branch
                // managerList fills in the order the bundles finish, not the order of assetNames.
                StartCoroutine(LoadAssets_Bundle(assetNames[i]));
            }
        } else {
            for (int i = 0; i < assetNames.Count; i++) {
                StartCoroutine(LoadAssets_Resource(assetNames[i]));
            }
        }
    }
    //载入资源（Resource）
    IEnumerator LoadAssets_Resource(string assetName)
    {
        Object prefab = Resources.LoadAssetAtPath("Assets/BuildAssets/" + assetName + ".prefab", typeof(GameObject));
        GameObject go = Instantiate(prefab) as GameObject;
        go.name = prefab.name;
        go.transform.parent = gameObject.transform;
        GameKitUtility.Normalize(go);
        // The two 0.5 steps add up to the 1.0 per asset, so after instantiation the bar already
        // counts half of this asset.
        CurLoadingProgress += 0.5f;
        yield return new WaitForSeconds(0.5f); //载入后，先等下
        IManager manager = go.GetComponent<IManager>();
        managerList.Add(manager);
        yield return new WaitForSeconds(0.5f); //载入后，先等下
        CurLoadingProgress += 0.5f;
    }
    //载入资源（AssetBundle）
    IEnumerator LoadAssets_Bundle(string assetName)
    {
        // Builds a jar:file URL into the assets folder of the APK, so this path reads bundles
        // packed inside the Android package.
        string pathURL = "jar:file://" + Application.dataPath + "!/assets/";
        WWW www = new WWW(pathURL + assetName + ".unity3d");
        while (!www.isDone) {
            yield return null;
        }
        AssetBundleRequest req = www.assetBundle.LoadAsync(assetName, typeof(GameObject));
        while (!req.isDone) {
            yield return null;
        }
        GameObject go = Instantiate(req.asset) as GameObject;
        // Named after assetName, while the Resource loader uses the prefab's own name.
        go.name = assetName;
        go.transform.parent = gameObject.transform;
        GameKitUtility.Normalize(go);
        IManager manager = go.GetComponent<IManager>();
        managerList.Add(manager);
        CurLoadingProgress += 1.0f;
        // Unload(false) frees the bundle data but keeps the object already instantiated from it.
        www.assetBundle.Unload(false);
        www.Dispose();
        www = null;
    }
    void OnGUI()
    {
        //读取中
        if (!LoadingFlag) return;
        //绘制背景
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), LoadingTex);
        //绘制填充
        DrawProgressBar(new Rect((Screen.width - BarBackground.width) / 2, Screen.height - 45, BarBackground.width, BarBackground.height), BarBackground, BarForeground, CurLoadingProgress / MaxLoadingProgress);
    }

    void DrawProgressBar(Rect position, Texture2D background, Texture2D foreground, float value)
    {
        // Get the ID for the ProgressBar.  
        int controlID = GUIUtility.GetControlID(FocusType.Native, position);
        // Get the event associated with this event ID.  
        Event e = Event.current;
        // Get the type of event passed by the Event class. 
        EventType eventType = e.GetTypeForControl(controlID);

        //Repaint是在屏幕上绘制的那一下的事件，然后通过绘制一个自定义的GUI来显示进度条。在Event.Reapaint分支语句中，要先用Mathf.Clamp类使进度条的值被限定在0到1之间。
        if (eventType == EventType.Repaint) {
            value = Mathf.Clamp01(value);
            //绘制背景条 
            GUI.DrawTextureWithTexCoords(position, background, new Rect(0, 0, 1, 1));
            //绘制前端条  
            Rect r = new Rect(position);
            r.width *= value;

            // The texture coordinates are cut to the same fraction as the rect, so the foreground
            // is cropped, not squeezed; at 0.25 the left quarter of the texture fills a
            // quarter-width rect.
            GUI.DrawTextureWithTexCoords(r, foreground, new Rect(0, 0, value, 1));
        }
    }

    //游戏模式
    private static GameModes gameMode = GameModes.Endless;
    //游戏模式
    public static GameModes GameMode
    {
        get { return gameMode; }
    }
    //游戏模式
    public static void SetGameMode(GameModes mode)
    {
        gameMode = mode;
        // Only Endless and Stage choose a platform manager; any other mode keeps the previous one,
        // and LoadSteps below still runs on it.
        switch (mode) {
            case GameModes.Endless: {
                    PlatformManager.CurPlatformManager = EndlessManager.instance;
                }
                break;
            case GameModes.Stage: {
                    PlatformManager.CurPlatformManager = StageManager.instance;
                }
                break;
        }
        PlatformManager.CurPlatformManager.LoadSteps();
    }

    //游戏状态切换处理器
    public delegate void GameStatusChangeHandler();
    //游戏状态切换处理器表
    private static Dictionary<GameStatuses, List<KeyValuePair<int, GameStatusChangeHandler>>> handlers = new Dictionary<GameStatuses, List<KeyValuePair<int, GameStatusChangeHandler>>>();

    //游戏状态切换处理器
    public GameMain.GameStatusChangeHandler gameStatusChangeHandler;
    //注册特定游戏状态处理器
    public static void RegisterStatusHandler(GameStatuses status, GameMain.GameStatusChangeHandler handler, int priority = 0)
    {
        List<KeyValuePair<int, GameStatusChangeHandler>> handlerList = null;
        if (!handlers.TryGetValue(status, out handlerList)) {
            handlerList = new List<KeyValuePair<int, GameStatusChangeHandler>>();
            handlers.Add(status, handlerList);
        }
        // Finds the first entry with a larger priority and inserts before it, so lower numbers run
        // first and equal ones keep registration order; with priorities [0, 5], adding 3 inserts
        // at index 1 and adding 5 appends.
        int length = handlerList.Count();
        int index = -1;
        for (int i = 0; i < length; i++) {
            if (priority < handlerList[i].Key) {
                index = i;
                break;
            }
        }
        if (index >= 0) {
            handlerList.Insert(index, new KeyValuePair<int, GameStatusChangeHandler>(priority, handler));
        } else {
            handlerList.Add(new KeyValuePair<int, GameStatusChangeHandler>(priority, handler));
        }
    }

    //游戏当前状态
    private static GameStatuses gameStatus = GameStatuses.Ready;

    //特定游戏状态处理
    public static void SetStatus(GameStatuses status)
    {
        //首先，把当前游戏状态置为目标状态
        gameStatus = status;
        //获取此目标状态下所有处理器（函数）
        List<KeyValuePair<int, GameStatusChangeHandler>> handlerList = null;
        // The status is already stored, so a status with no handlers still changes FixStatus
        // results.
        if (!handlers.TryGetValue(status, out handlerList)) {
            return;
        }
        //遍历处理器
        for (int i = 0; i < handlerList.Count(); i++) {
            // Count is read on each pass, so a handler that registers for this same status adds a
            // handler that also runs in this call.
            handlerList[i].Value.Invoke();
        }
    }
    //检测是否处于某个特定状态
    public static bool FixStatus(GameStatuses status)
    {
        return gameStatus == status;
    }

    //Managers列表
    private List<IManager> managerList = new List<IManager>();

    //Main实例
    private static GameMain instance;

    //游戏事件处理器
    public delegate void GameEventHandler();

    //游戏事件句柄表
    private static Dictionary<GameEvent, List<GameEventHandler>> gameEvents = new Dictionary<GameEvent, List<GameEventHandler>>();

    //游戏事件处理器
    public GameEventHandler gameEventHandler;
    //是否是上帝
    public static bool IsGod
    {
        get {
            return instance.isGod;
        }
    }
    //执行
    void Start()
    {
        Application.runInBackground = true; //后台运行
        // The static IsAssetBundle, IsSDK and IsGod properties read this reference, so they work
        // only after this line.
        instance = this;
        StartCoroutine(LoadAssets());
    }

    //初始化管理器
    void InitManagers()
    {
        //资源未载入完毕
        if (CurLoadingProgress != MaxLoadingProgress)
            return;
        //不是读取状态
        if (!LoadingFlag)
            return;
        //检测Manger是否完成加载
        foreach (IManager manager in managerList) {
            // If any manager is still loading, the method returns and Update tries again on the
            // next frame.
            if (!manager.IsLoadComplete)
                return;
        }
        //标识加载完毕
        LoadingFlag = false;
        //切换游戏状态
        GameMain.SetStatus(GameStatuses.Ready);
        if (DataManager.instance.IsBuyPackage() == false) {
            GUIManager.instance.ShowView("PackagePanel");
        }
        //结束函数循环
        StopAllCoroutines();
    }

    void OnApplicationQuit()
    {
        //保存数据
        DataManager.instance.SaveDB();
    }

    public static void RegisterGameEvent(GameEvent eventName, GameMain.GameEventHandler handler)
    {
        List<GameMain.GameEventHandler> handlerList = null;
        if (!GameMain.gameEvents.TryGetValue(eventName, out handlerList)) {
            handlerList = new List<GameEventHandler>();
            GameMain.gameEvents.Add(eventName, handlerList);
        }
        // No duplicate check: registering the same handler twice makes it run twice, in
        // registration order.
        handlerList.Add(handler);
    }

    public static void HandlerGameEvent(GameEvent eventName)
    {
        List<GameMain.GameEventHandler> handlerList = null;
        if (!GameMain.gameEvents.TryGetValue(eventName, out handlerList)) {
            return;
        }
        foreach (GameEventHandler handler in handlerList) {
            // A handler must not register for the event being dispatched, since changing a List
            // while foreach walks it throws InvalidOperationException.
            handler();
        }
    }

    void Update()
    {
        // On Android the back button arrives as KeyCode.Escape; the SDK build hands closing to the
        // activity, others ask for confirmation first.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
            if (IsSDK) {
                CloseGame();
            } else {
                PromptUtils.PopMessage(DataManager.instance.GetLocalization("Sys_Escape_Game"), ConfirmQuit, CancelQuit);
            }
        }
        // Runs every frame; after loading ends, LoadingFlag is false and the call returns at once.
        InitManagers();
    }

    void ConfirmQuit()
    {
        Application.Quit();
    }

    void CancelQuit()
    {
        Application.CancelQuit();
    }
    //安卓对象
    private static AndroidJavaObject jaro;

    public static AndroidJavaObject Jaro {
        get {
            // The current activity is looked up once through UnityPlayer and cached for every
            // later Java call.
            if (jaro == null) {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); //提取.jar包中的工具
                jaro = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return jaro;
        }
    }
    //游戏充值
    public static void RechargeGame(string rechargeEntry, string rechargeName)
    {
        // Calls the activity's Java method Buy with the two strings as arguments.
        Jaro.Call("Buy", new object[] { rechargeEntry, rechargeName });
    }

    //更多游戏
    public static void MoreGame()
    {
        Jaro.Call("MoreGame", new object[] { });
    }

    //关闭游戏
    public static void CloseGame()
    {
        Jaro.Call("CloseGame", new object[] { });
    }
}
