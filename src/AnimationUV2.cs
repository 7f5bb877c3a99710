/*
 * Scrolls the renderer's main texture sideways at speed offset units per second, wrapping the x
 * offset into the 0 to 1 range so the scroll loops in either direction.
 */
using System;
using UnityEngine;

[Serializable]
public partial class AnimationUV2 : MonoBehaviour
{
    public float speed;

    public AnimationUV2()
    {
        speed = 0.5f;
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        float offsetX = renderer.material.mainTextureOffset.x + speed * Time.deltaTime;
        Vector2 offset = renderer.material.mainTextureOffset;
        offset.x = offsetX;
        renderer.material.mainTextureOffset = offset;

        // Wrapping resets to exactly 0 and drops any excess: for example, 0.995 plus 0.01 gives
        // 1.005, which becomes 0.
        if (!(renderer.material.mainTextureOffset.x <= 1))
        {
            Vector2 wrapped = renderer.material.mainTextureOffset;
            wrapped.x = 0;
            renderer.material.mainTextureOffset = wrapped;
        }

        if (!(renderer.material.mainTextureOffset.x >= 0))
        {
            Vector2 wrapped = renderer.material.mainTextureOffset;
            wrapped.x = 1;
            renderer.material.mainTextureOffset = wrapped;
        }
    }

    public void Main()
    {
    }
}
