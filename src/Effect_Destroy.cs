/*
 * Destroys its own GameObject DestroyAfter seconds after Start, through Invoke by method name.
 */
using UnityEngine;

public class Effect_Destroy : MonoBehaviour
{
    public float    DestroyAfter = 1f;

    void Start()
    {
        Invoke("Destroy", DestroyAfter);
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
}
