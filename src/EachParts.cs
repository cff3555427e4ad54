/*
 * Holds three public material IDs for a part, each -1 by default.
 */
using UnityEngine;

public class EachParts : MonoBehaviour
{
    public int haircolorMatID = -1;
    public int upunMatID = -1;
    public int lounMatID = -1;
}
