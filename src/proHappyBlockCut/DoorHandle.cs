/*
 * Serializable holder bundling a door object, its animator and box collider.
 */
using System;
using UnityEngine;

namespace proHappyBlockCut
{
    [Serializable]
    public class DoorHandle
    {
        public GameObject m_obj;
        public Animator m_amin;
        public BoxCollider m_col;
    }
}
