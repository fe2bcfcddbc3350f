/*
 * Spawns effect prefabs loaded from Resources under the "Effect/" path and places them relative to
 * a parent. Each live instance is kept in a list so it can be destroyed singly or all at once.
 * SetCom must supply the MainMono whose effect group is the default parent, and Init must create
 * the list before any effect is shown. A positive lifetime schedules RemoveMySelf through
 * ToolsManager's DelayCall; otherwise the effect stays until HideEffect or RemoveAtAll. The text
 * variant reuses the plain spawn and then fills in a child Text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    /// <summary>
    /// 特效管理器
    /// </summary>
    public class EffectHandle
    {
        private MainMono Com;
        /// <summary>
        /// Every effect spawned and not yet removed, in spawn order.
        /// </summary>
        private List<GameObject> m_listObj;

        /// <summary>
        /// 调用特效接口 
        /// </summary>
        /// <param name="name">特效名称</param>
        /// <param name="pos"></param>
        /// <param name="rota"></param>
        /// <param name="lifeSeconds"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public GameObject ShowEffect(string name, Vector3 pos, Vector3 rota,float lifeSeconds,Transform parent)
        {
            return __ShowEffect(name, pos, rota, lifeSeconds, parent);
        }

        /// <summary>
        /// 调用带文本特效接口 
        /// </summary>
        /// <param name="name">特效名称</param>
        /// <param name="pos"></param>
        /// <param name="rota"></param>
        /// <param name="lifeSeconds"></param>
        /// <param name="parent"></param>
        /// <param name="Parameter"></param>
        /// <returns></returns>
        public GameObject ShowTextEffect(string name, Vector3 pos, Vector3 rota, float lifeSeconds, Transform parent, string Parameter)
        {
            return __ShowTextEffect(name, pos, rota, lifeSeconds, parent, Parameter);
        }

        /// <summary>
        /// 隐藏特效
        /// </summary>
        /// <param name="obj"></param>
        public void HideEffect(GameObject obj)
        {
            RemoveMySelf(obj);
        }

        /// <summary>
        /// 设置MainMono组件类
        /// </summary>
        /// <param name="com"></param>
        public void SetCom(MainMono com)
        {
            Com = com;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            __Init();
        }

        /// <summary>
        /// 移除所有特效
        /// </summary>
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }
        private GameObject __ShowEffect(string name, Vector3 pos, Vector3 rota, float lifeSeconds, Transform parent)
        {
            if (parent == null)
            {
                // A null parent falls back to the effect group on the MainMono given to SetCom.
                parent = Com.m_tranEffectGroup;
            }
            var Effect = Resources.Load("Effect/" + name);
            GameObject gaObj = UnityEngine.Object.Instantiate(Effect, pos, Quaternion.Euler(rota), parent) as GameObject;
            // After re-parenting, pos and rota are written as local values, so they are offsets
            // from the parent rather than world coordinates. For example, pos (0, 50, 0) puts the
            // effect 50 units above the parent's origin in the parent's space.
            gaObj.transform.SetParent(parent);
            gaObj.transform.localPosition = pos;
            gaObj.transform.localRotation = Quaternion.Euler(rota);
            m_listObj.Add(gaObj);
            if (lifeSeconds > 0)
            {
                ToolsManager.Instance.DelayCall(lifeSeconds, () =>
                {
                    RemoveMySelf(gaObj);
                });
            }
            return gaObj;
        }

        private GameObject __ShowTextEffect(string name, Vector3 pos, Vector3 rota, float lifeSeconds, Transform parent, string parameter)
        {
            GameObject EffectObj = __ShowEffect(name, pos,rota, lifeSeconds, parent);
            // The label is looked up at the child path Canvas/Text. If either the child or its
            // Text component is missing, the effect is still returned, just without the parameter
            // shown.
            Transform _trantext = EffectObj.transform.Find("Canvas/Text");
            Text _text = null;
            if (_trantext != null)
            {
                _text = _trantext.GetComponent<Text>();
            }
            if (_text != null)
            {
                _text.text = parameter;
            }
            return EffectObj;
        }

        private void RemoveMySelf(GameObject obj)
        {
            m_listObj.Remove(obj);
            GameObject.Destroy(obj);
            // Clears only the local copy; callers holding the reference still see a destroyed
            // object.
            obj = null;
        }

        private void __Init()
        {
            m_listObj = new List<GameObject>();
        }

        private void __RemoveAtAll()
        {
            Debug.Log("全部删除");
            if (m_listObj != null && m_listObj.Count > 0)
            {
                // Backwards, since RemoveMySelf takes each one out of the list.
                for (int i = m_listObj.Count - 1; i >= 0; i--)
                {
                    // Unity's overloaded equality treats destroyed GameObjects as null, so effects
                    // already destroyed elsewhere are skipped here.
                    if (m_listObj[i] != null)
                    {
                        RemoveMySelf(m_listObj[i]);
                    }
                }
            }
            m_listObj = new List<GameObject>();
        }
    }
}
