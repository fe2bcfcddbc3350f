/*
 * On any collision, hands this GameObject to MainManager's CutBone.
 */
using UnityEngine;

namespace proHappyBlockCut
{
    public class BoneMono : MonoBehaviour
    {
        private void OnCollisionEnter(Collision collision)
        {
            MainManager.Instance.CutBone(gameObject);
        }
    }
}
