/*
 * Component holding only an integer side, with no behaviour of its own.
 */
using UnityEngine;

namespace proHappyBlockCut {
public class MonoSide : MonoBehaviour
{
    public int side;
}
}
