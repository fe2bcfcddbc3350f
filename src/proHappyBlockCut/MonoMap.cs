/*
 * Holds two colours, mid-grey and white by default, plus an integer size.
 */
using UnityEngine;

namespace proHappyBlockCut {
public class MonoMap : MonoBehaviour
{
    public Color colFront=new Color(0.5f,0.5f,0.5f);
    public Color colBack=new Color(1,1,1);
    public int size;
}
}
