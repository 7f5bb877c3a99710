using UnityEngine;

/// <summary>
/// Sometimes it's useful to have a viewport camera that will only render a specific portion of the screen. For example, you may want to show a character
/// in a window, and drag on the window to spin the character around. This class makes this functionality trivial.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;

    Camera mCam;
    public float fullSize = 1f;

    void Start()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 topLeftScreenPos = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 bottomRightScreenPos = sourceCamera.WorldToScreenPoint(bottomRight.position);
            // Viewport rects are screen fractions measured from the bottom left, so y comes from
            // bottomRight and height is top minus bottom: corners at 800 and 300 on a 1000-pixel
            // screen give y 0.3, height 0.5.
            Rect worldScreenRect =
                new Rect(topLeftScreenPos.x / Screen.width, bottomRightScreenPos.y / Screen.height,
                        (bottomRightScreenPos.x - topLeftScreenPos.x) / Screen.width, (topLeftScreenPos.y - bottomRightScreenPos.y) / Screen.height);
            // Ortho size scales with that height fraction, so fullSize 1 gives 0.5 here.
            float size = fullSize * worldScreenRect.height;

            if (worldScreenRect != mCam.rect)
            {
                mCam.rect = worldScreenRect;
            }
            if (mCam.orthographicSize != size)
            {
                mCam.orthographicSize = size;

            }
        }
    }
}
