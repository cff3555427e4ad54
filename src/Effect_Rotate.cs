/*
 * Spins the transform about Axis at speed times ten degrees per second.
 */
using UnityEngine;

public class Effect_Rotate : MonoBehaviour
{
    public Vector3  Axis = Vector3.up;
    public float    speed = 10f;

    void Update()
    {
        transform.Rotate(Axis, Time.deltaTime * speed * 10);
    }
}
