/*
 * Holds two public integer arrays of part IDs, with no behavior.
 */
using UnityEngine;

public class EachParts_Compress : MonoBehaviour
{
    public int[] compressPartsID;
    public int[] deletePartsID;
}
