using System;
using UnityEngine;

namespace proHappyBlockCut
{
    /// <summary>
    /// A board cell: x and z count whole units from the level root.
    /// </summary>
    [Serializable]
    public class Points
    {
        public int x;
        public int z;

        public Points(int x, int z)
        {
            this.x = x;
            this.z = z;
        }

        /// <summary>
        /// The cell under a world position, on the level whose root is given.
        /// </summary>
        public static Points OnLevel(Transform root, Vector3 world)
        {
            Vector3 local = root.InverseTransformPoint(world);
            return new Points((int)Mathf.Round(local.x), (int)Mathf.Round(local.z));
        }
    }

    /// <summary>
    /// The move of one block in the current step, from start to end.
    /// </summary>
    [Serializable]
    public class MovePoint
    {
        public Transform tran;
        public Vector3 start;
        public Vector3 end;
    }
}
