/*
 * A character preview stage. ShowPlayer replaces the "Player" child of showPoint with a new
 * instance of the chosen player's prefab, plays its Run clip and moves it to the ShowScene layer.
 * Update orbits rotatePoint around showPoint on every frame in which the show camera is enabled.
 */
using UnityEngine;

public class ShowScene : MonoBehaviour 
{
    public Camera       showCamera;
    public Transform    showPoint;
    public Transform    rotatePoint;

    public static ShowScene instance;

    public float rotateSpeed = 0.5f;
    
    private void Awake()
    {
        instance = this;
    }

    public void ShowPlayer(int entry)
    {
        Transform currPlayerBody = showPoint.FindChild("Player");
        if (currPlayerBody != null)
        {
            // Removed immediately rather than at the end of the frame, so the new body is the only
            // "Player" child and a later lookup cannot find the old one.
            DestroyImmediate(currPlayerBody.gameObject);
        }

        PlayerDataEntry data = DataManager.instance.playerData.GetData(entry);
        if (data == null)   return;

        GameObject body = Instantiate(data.prefab) as GameObject;

        if (body == null) return;

        body.name = "Player";

        Animation anim = body.transform.GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play("Run");
        }

        body.transform.parent = showPoint;

        GameKitUtility.Normalize(body);

        GameKitUtility.SetLayer(body.transform, LayerMask.NameToLayer("ShowScene"));
    }

    private void Update()
    {
        if (!showCamera.enabled) return;
        // rotateSpeed is in degrees per frame, not per second, so the orbit speed follows the
        // frame rate.
        rotatePoint.RotateAround(showPoint.position, Vector3.up, rotateSpeed);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        RunnerController.instance.HideCamera();
        showCamera.enabled = true;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        showCamera.enabled = false;
    }
}
