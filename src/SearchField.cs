/*
 * Implicit values ALL 0, EMAIL 1, NICKNAME 2; ALL is the default.
 */
using UnityEngine;

public enum SearchField
{
    ALL,
    EMAIL,
    NICKNAME,
}
