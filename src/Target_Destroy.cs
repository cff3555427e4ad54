/*
 * Destroys its own GameObject DestroyAfter seconds after Start, two by default.
 */
using UnityEngine;

public class Target_Destroy : MonoBehaviour
{
    public float    DestroyAfter = 2f;

    void Start()
    {
        Invoke("Destroy", DestroyAfter);
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
}
