/*
 * Component holding only a Vector3 pos, with no behaviour of its own.
 */
using UnityEngine;

namespace proHappyBlockCut {
public class MonoEndPos : MonoBehaviour
{
    public Vector3 pos;
}
}
