/*
 * Scrolls the renderer's main texture vertically at speed offset units per second, keeping the y
 * offset between 0 and 1 so the scroll repeats.
 */
using System;
using UnityEngine;

[Serializable]
public partial class AnimationUV3 : MonoBehaviour
{
    public float speed;

    public AnimationUV3()
    {
        speed = 0.5f;
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        float offsetY = renderer.material.mainTextureOffset.y + speed * Time.deltaTime;
        // Vector2 is a struct, so the offset is copied, changed and assigned back whole.
        Vector2 offset = renderer.material.mainTextureOffset;
        offset.y = offsetY;
        renderer.material.mainTextureOffset = offset;

        if (!(renderer.material.mainTextureOffset.y <= 1))
        {
            Vector2 wrapped = renderer.material.mainTextureOffset;
            wrapped.y = 0;
            renderer.material.mainTextureOffset = wrapped;
        }

        // With a negative speed the offset drops below 0 and is set to exactly 1.
        if (!(renderer.material.mainTextureOffset.y >= 0))
        {
            Vector2 wrapped = renderer.material.mainTextureOffset;
            wrapped.y = 1;
            renderer.material.mainTextureOffset = wrapped;
        }
    }

    public void Main()
    {
    }
}
