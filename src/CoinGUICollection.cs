using UnityEngine;

/// <summary>
/// Sits on the coin camera; each collected coin is shown flying to collectionPoint, the gold label
/// that GamingPanel sets while it is shown.
/// </summary>
public class CoinGUICollection : MonoBehaviour
{
    public static CoinGUICollection instance;

    public GameObject coinPrefab;

    public Transform collectionPoint { get; set; }

    void Awake()
    {
        instance = this;
    }

    public void coinCollected(int gold)
    {
        // Nothing is shown while no panel is collecting.
        if (collectionPoint == null || coinPrefab == null) return;

        GameObject coin = Instantiate(coinPrefab) as GameObject;
        coin.name = coinPrefab.name;
        coin.transform.parent = transform;
        GameKitUtility.Normalize(coin);
        coin.SetActive(true);

        TweenTransform tween = TweenTransform.Begin(coin, 0.5f, coin.transform, collectionPoint);
        tween.AddOnFinished(new EventDelegate(delegate() { Destroy(coin); }));
    }
}
