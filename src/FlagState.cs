/*
 * Names three states, idle, disappearing and appearing, for a flag.
 */
using UnityEngine;

public enum FlagState
{
    idle,
    disappearing,
    appearing,
}
