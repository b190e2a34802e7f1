/*
 * Uses the base chase behaviour unchanged, as its own component type.
 */
using UnityEngine;

public class ZombieAIChaseState : ZombieAIBaseChaseState
{
}
