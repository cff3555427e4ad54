/*
 * Scrolls the material's main texture offset at the set speeds, computed from total Time.time
 * rather than summed per frame.
 */
using UnityEngine;

public class Effect_UVOffsetAnimation : MonoBehaviour
{
    public float scrollXSpeed = 0.5f;
    public float scrollYSpeed = 0.5f;

    void Update()
    {
        float offsetX = Time.time * scrollXSpeed;
        float offsetY = Time.time * scrollYSpeed;
        renderer.material.SetTextureOffset("_MainTex", new Vector2(offsetX, offsetY));
    }
}
