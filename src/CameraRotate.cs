/*
 * Tweens the camera's local rotation toward preset angles with a TweenRotation that Start adds, so
 * Move calls must come after Start. Each Move call restarts the tween from the current angles with
 * its own duration. MoveUp chains into MoveDown by registering it as the finish callback. MoveDown
 * then removes that callback, so the return happens only once.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour
{
    public static CameraRotate instance;

    public Vector3 middle = Vector3.zero;
    public Vector3 left = new Vector3(0, 0, 15);
    public Vector3 right = new Vector3(0, 0, -15);
    public Vector3 up = new Vector3(25, 0, 0);

    public float rotateLeftTime = 2.0f;
    public float rotateRightTime = 2.0f;
    public float rotateMiddleTime = 2.0f;
    public float rotateUpTime = 0.5f;
    public float rotateDownTime = 0.5f;

    TweenRotation rotation;
    EventDelegate ed = null;
    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        rotation = gameObject.AddComponent<TweenRotation>();
    }

    /// <summary>
    /// Maps angles above 180 into the negative range, e.g. 345 becomes -15, so the tween takes the
    /// short way instead of spinning nearly a full turn.
    /// </summary>
    Vector3 NormalizeDir(float x, float y, float z)
    {
        if (x > 180.0f)
            x -= 360;
        if (y > 180.0f)
            y -= 360;
        if (z > 180.0f)
            z -= 360;

        return new Vector3(x, y, z);
    }

    void Rotate(Vector3 to, float time)
    {
        rotation.enabled = (true);
        Vector3 from = NormalizeDir(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);
        to = NormalizeDir(to.x, to.y, to.z);
        rotation.from = (from);
        rotation.to = (to);
        rotation.duration = (time);
        rotation.ResetToBeginning();
    }

    public void MoveUp()
    {
        Vector3 toVec = up;
        // Keeps any current roll during the nod; e.g. a right tilt read as 345 is kept and later
        // normalized to -15.
        if (transform.eulerAngles.z != 0)
            toVec.z = transform.eulerAngles.z;

        Rotate(toVec, rotateUpTime);
        ed = new EventDelegate(MoveDown);
        rotation.AddOnFinished(ed);
    }

    public void MoveDown()
    {
        Vector3 toVec = middle;
        if (transform.eulerAngles.z != 0)
            toVec.z = transform.eulerAngles.z;

        Rotate(toVec, rotateDownTime);
        rotation.RemoveOnFinished(ed);
        ed = null;
    }

    public void MoveLeft()
    {
        Rotate(left, rotateLeftTime);
    }

    public void MoveMiddle()
    {
        Rotate(middle, rotateMiddleTime);
    }

    public void MoveRight()
    {
        Rotate(right, rotateRightTime);
    }
}
