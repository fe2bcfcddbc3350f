/*
 * Serializable holders that pair scene objects or Transforms with a Points position, so Unity can
 * store them and show them in the inspector; fields marked NonSerialized hold runtime values that
 * are not saved.
 */
using System;
using UnityEngine;

namespace proHappyBlockCut
{
    [Serializable]
    public class BackGround
    {
        public Points m_pos;
        public GameObject m_obj;
        public MeshRenderer m_ren;
        
        /// <summary>
        /// NonSerialized keeps these runtime values out of saved data, so they start at their
        /// defaults.
        /// </summary>
        [NonSerialized] public float m_distance;
        [NonSerialized] public bool m_isRota;
    }

    [Serializable]
    public class KnifeHandle
    {
        public Transform m_tran;
        public MonoKnife m_mono;
    }

    [Serializable]
    public class SwitchHandle
    {
        public Transform tranParent; // 外层场景大节点
        public Transform tranSwitch; // 切换方块节点
        public Transform tranBox;    // 显示方块图片节点
        public Transform tranTarget; // 显示方块图片挂载节点
        public Points switchPos;     // 点位

        //不需要配置
        [NonSerialized] public int index;
        [NonSerialized] public Vector3 v3Start;
        [NonSerialized] public Vector3 v3End;
    }

    [Serializable]
    public class CashHandle
    {
        public Transform tran;
        public Points pos;
    }

    [Serializable]
    public class HDModHandle
    {
        /// <summary>
        /// Same Transform-plus-Points shape as CashHandle, kept as a separate type.
        /// </summary>
        public Transform tran;
        public Points pos;
    }
}
