/*
 * This enum is declared in the global namespace, so for code in that namespace it takes precedence
 * over UnityEngine.ScreenOrientation; UNDEFINED 0 is the default.
 */
using UnityEngine;

public enum ScreenOrientation
{
    UNDEFINED,
    PORTRAIT,
    LANDSCAPE,
};
