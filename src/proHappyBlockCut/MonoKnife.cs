/*
 * Component holding only an integer Length, with no behaviour of its own.
 */
using UnityEngine;

namespace proHappyBlockCut {
public class MonoKnife : MonoBehaviour
{
    public int Length;
}
}
