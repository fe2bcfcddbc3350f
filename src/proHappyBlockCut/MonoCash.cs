/*
 * Destroys its own GameObject when a collider tagged "Box" hits it.
 */
using UnityEngine;

namespace proHappyBlockCut {
public class MonoCash : MonoBehaviour
{
    private void OnCollisionEnter(Collision other) {
        if(other.gameObject.tag=="Box")
        {
            ToolsManager.Instance.DestroyObj(this.gameObject);
        }
    }
}
}
