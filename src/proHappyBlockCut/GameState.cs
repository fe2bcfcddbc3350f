/*
 * Game lifecycle states stored as int, with Stop as zero.
 */
using UnityEngine;

namespace proHappyBlockCut
{
    public enum GameState : int
    {
        Stop = 0,
        Runtime,
        Over,
        Pause,
    }
}
