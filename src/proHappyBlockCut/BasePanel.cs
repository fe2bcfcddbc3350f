/*
 * Base class for UI panels that builds each panel from a resource path and drives it through
 * overridable hooks. A subclass calls ABpath, normally in its constructor, and can be given a
 * MainMono with SetCom. Create then has UIManager instantiate the panel at the given level and
 * runs _OnInit, _OnShow and _AddEvent in that order. The public methods only forward to protected
 * virtual hooks that subclasses override. DestroyMyself runs _OnDestroy before the object is
 * destroyed and clears the reference, so a later Create builds a fresh panel.
 */
using lygame;
using UnityEngine;

namespace proHappyBlockCut
{
    public class BasePanel : IBasePanel
    {
        /// <summary>
        /// Null until the first Create; __CreateMyself uses that to decide whether to instantiate.
        /// </summary>
        public GameObject m_myGo;
        //名字面板    因为实列化面板是clone体   所以myTran.name带有clone
        public Transform m_myTran;
        protected MainMono Com;
        protected string m_path;

        protected panelLevel m_level;

        /// <summary>
        /// Must run before Create, because Create passes m_path to UIManager.CreatePanel.
        /// </summary>
        public void ABpath(string str)
        {
            m_path = str;
        }


        /// <summary>
        /// 设置层级
        /// </summary>
        /// <param name="_level"></param>
        public void SetLevel(panelLevel _level)
        {
            m_level = _level;
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="_level"></param>
        public void Create(panelLevel _level)
        {
            __CreateMyself(m_path, _level);
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void RemoveAtAll()
        {
            _RemoveAtAll();
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void DestroyMyself()
        {
            _DestroyMyself();
        }

        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="com"></param>
        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void OnShow()
        {
            _OnShow();
        }

        /// <summary>
        /// 创建[用来初始化]
        /// </summary>
        protected virtual void __CreateMyself(string str, panelLevel level)
        {
            // An existing object is reused, but every call still reruns all three hooks below.
            if (m_myGo == null)
            {
                m_myGo = UIManager.Instance.CreatePanel(str, level);
                m_myTran = m_myGo.transform;
            }
            _OnInit();
            _OnShow();
            _AddEvent();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected virtual void _OnInit()
        {
        }

        /// <summary>
        /// 显示面板
        /// </summary>
        protected virtual void _OnShow()
        {
        }

        /// <summary>
        /// 主动删除（删除按钮时 删除）
        /// </summary>
        protected virtual void _RemoveAtAll()
        {
        }

        protected virtual void _AddEvent()
        {
        }

        /// <summary>
        /// 面板销毁回调
        /// </summary>
        protected virtual void _OnDestroy()
        {
        }

        /// <summary>
        /// 销毁自身
        /// </summary>
        protected virtual void _DestroyMyself()
        {
            // The hook runs first, so subclasses can still reach the panel's children while
            // cleaning up.
            _OnDestroy();
            Object.Destroy(m_myGo);
            // Clearing the field makes the next Create instantiate a new panel instead of reusing
            // the destroyed one.
            m_myGo = null;
        }


    }
}
