/*
 * None is an alias of AutoDetect, so both equal 0.
 */
using UnityEngine;

public enum ScriptLanguage
{
    AutoDetect = 0,
    Chinese,
    English,
    None = AutoDetect
}
