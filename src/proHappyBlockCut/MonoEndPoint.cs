/*
 * Component holding only an integer Type, with no behaviour of its own.
 */
using UnityEngine;

namespace proHappyBlockCut {
public class MonoEndPoint : MonoBehaviour
{
    public int Type;
}
}
