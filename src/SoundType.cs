/*
 * SFX aliases SoundFX, so both equal 0, and Music is 1.
 */
using UnityEngine;

public enum SoundType
{
    SoundFX = 0,
    Music,
    SFX = SoundFX
}
