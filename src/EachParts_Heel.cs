/*
 * Holds a single public heel height, zero by default, with no behavior.
 */
using UnityEngine;

public class EachParts_Heel : MonoBehaviour
{
    public float HeelHeight = 0;
}
