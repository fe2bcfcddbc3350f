/*
 * Keeps one lazily created UIManager that tracks open panels in a static dictionary keyed by panel
 * type name, building a panel on its first show and reusing it after that. The public methods only
 * forward to private double-underscore versions. SetComponent has to run before any panel is
 * created, because creation reads the canvas from Com and passes Com to each new panel. Hiding a
 * panel destroys it and removes its entry, so the next show builds a fresh instance. The manager
 * also draws numbers as digit images and passes level and diamond updates to the main and game
 * panels when they are open.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;

namespace proHappyBlockCut
{
    public class UIManager
    {
        public void Init()
        {
        }
        public void RemoveAtAll()
        {
        }

        private static UIManager instance;
        public static UIManager Instance
        {
            get
            {
                // The instance is built on the first read of Instance; the constructor below is
                // private, so no other code can make a second one.
                if (instance == null) { instance = new UIManager(); }
                return instance;
            }
        }
        UIManager()
        {
        }

        public MainMono Com;
        public void SetComponent(MainMono com)
        {
            Com = com;
        }
        /// <summary>
        /// Static and keyed by Type.ToString(), the namespace-qualified name, so it holds at most
        /// one panel per panel type.
        /// </summary>
        static Dictionary<string, BasePanel> m_dicPanelList = new Dictionary<string, BasePanel>();
        /// <summary>
        /// The level argument matters only when the panel does not exist yet; an already registered
        /// panel keeps the parent it was created under.
        /// </summary>
        public T ShowPanel<T>(panelLevel level = panelLevel.Normal) where T : BasePanel, new()
        {
            __ShowPanelHandle<T>();
            return __ShowPanel<T>(level);
        }
        public void HidePanel<T>() where T : BasePanel, new()
        {
            __HidePanel<T>();
        }
        public T GetPanel<T>() where T : BasePanel, new()
        {
            return __GetPanel<T>();
        }
        public GameObject CreatePanel(string str, panelLevel level = panelLevel.Normal)
        {
            return __CreatePanel(str, level);
        }
        public void ShowPictrueNum(Transform trans, int num)
        {
            __ShowPictrueNum(trans, num);
        }
        public void CheckTaskSchedule()
        {
            __CheckTaskSchedule();
        }
        public void UpdateGameLevel()
        {
            __UpdateGameLevel();
        }
        public void CheckOnlineRedHD()
        {
            __CheckOnlineRedHD();
        }
        /// <summary>
        /// 生成钻石
        /// </summary>
        /// <param name="targetPos"></param>
        public void GenerateDiamond(Vector3 targetPos)
        {
            __GenerateDiamond(targetPos);
        }

        /// <summary>
        /// Returns null and only logs when the resource path fails to load. A loaded panel is
        /// placed under the canvas child named Normal or Tips; any other level leaves it directly
        /// under the canvas. Its anchored position is zeroed after reparenting so it sits on the
        /// new parent's anchor.
        /// </summary>
        GameObject __CreatePanel(string str, panelLevel level = panelLevel.Normal)
        {
            UnityEngine.Object obj = Resources.Load(str);
            GameObject target = null;
            if (obj != null)
            {
                target = UnityEngine.Object.Instantiate(obj, Vector3.zero, Quaternion.identity, Com.m_tranCanvas) as GameObject;
                switch (level)
                {
                    case panelLevel.Normal:
                        target.transform.SetParent(Com.m_tranCanvas.Find("Normal"));
                        break;
                    case panelLevel.Tips:
                        target.transform.SetParent(Com.m_tranCanvas.Find("Tips"));
                        break;
                }
                target.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            }
            else
            {
                Debug.Log($"UIManager __Createpanel :{str} is not find");
            }
            return target;
        }
        T __ShowPanel<T>(panelLevel level = panelLevel.Normal) where T : BasePanel, new()
        {
            Type type = typeof(T);
            BasePanel panel;
            // Existing panel: it is reactivated only if inactive, but OnShow runs on every show
            // call, even when the panel is already visible.
            if (m_dicPanelList.ContainsKey(type.ToString()))
            {
                panel = m_dicPanelList[type.ToString()];
                if (panel != null && panel.m_myGo != null && !panel.m_myGo.activeSelf)
                {
                    m_dicPanelList[type.ToString()].m_myGo.SetActive(true);
                }
                panel.OnShow();
                __DeepCount();


                return panel as T;
            }
            // Com is handed to the new panel before Create runs, and the panel is registered only
            // after Create and OnShow have finished.
            T baseT = new T();
            baseT.SetCom(Com);
            baseT.Create(level);
            baseT.OnShow();
            m_dicPanelList.Add(type.ToString(), baseT);
            __DeepCount();
            return baseT;
        }
        void __HidePanel<T>() where T : BasePanel, new()
        {
            string key = typeof(T).ToString();
            // Hiding a panel that was never shown does nothing.
            if (m_dicPanelList.ContainsKey(key))
            {
                m_dicPanelList[key].DestroyMyself();
                m_dicPanelList[key].RemoveAtAll();
                m_dicPanelList[key] = null;

                m_dicPanelList.Remove(key);
                // The unload runs after the entry is removed, so the destroyed panel's assets are
                // no longer referenced from the dictionary.
                Resources.UnloadUnusedAssets();
                ToolsManager.Instance.DelayCall(0.1f, __DeepCount);
            }
        }
        public T __GetPanel<T>(T t = null) where T : BasePanel, new()
        {
            Type type = typeof(T);

            // Returns null when the panel is not open or the stored entry is not a T.
            if (m_dicPanelList.ContainsKey(type.ToString()))
            {
                return m_dicPanelList[type.ToString()] as T;
            }
            return null;
        }

        void __ShowPanelHandle<T>() where T : BasePanel, new()
        {
        }
        /// <summary>
        /// 关卡刷新
        /// </summary>
        void __UpdateGameLevel()
        {
            // Each panel is refreshed only if it is currently open.
            PanelMain mainPanel = GetPanel<PanelMain>();
            if (mainPanel != null)
            {
                mainPanel.RefreshLevel();
            }
            PanelGame gamePanel = GetPanel<PanelGame>();
            if (gamePanel != null)
            {
                gamePanel.UpdateGameLevel();
            }
        }
        /// <summary>
        /// 生成钻石
        /// </summary>
        /// <param name="targetPos"></param>
        void __GenerateDiamond(Vector3 targetPos)
        {
            PanelGame gamePanel = GetPanel<PanelGame>();
            if (gamePanel  != null)
            {
                gamePanel.GenerateDiamond(targetPos);
            }
        }
        void __CheckOnlineRedHD()
        {
            GetPanel<PanelMain>();
            GetPanel<PanelGame>();
        }
        private void __CheckTaskSchedule()
        {
            GetPanel<PanelMain>();
            GetPanel<PanelGame>();
        }
        void __DeepCount()
        {
        }

        /// <summary>
        /// Right-aligns the digits of num across the RawImages on trans's children. Example: four
        /// children and num 57 give "57" and differ 2, so children 2 and 3 show Num/5 and Num/7,
        /// and children 0 and 1 are hidden. A negative number loads "Num/-" for its sign.
        /// </summary>
        void __ShowPictrueNum(Transform trans, int num)
        {
            List<RawImage> imageList = new List<RawImage>();
            string numstr = num.ToString();
            // Children without a RawImage add null entries, so the slot positions still match the
            // child order; the null slots are skipped below.
            foreach (Transform go in trans)
            {
                RawImage image = go.GetComponent<RawImage>();
                imageList.Add(image);
            }

            int differ = imageList.Count - numstr.Length;
            if (differ >= 0)
            {
                for (int i = 0; i < numstr.Length; i++)
                {
                    if (imageList.Count  > i + differ && imageList[i + differ] != null)
                    {
                        imageList[i + differ].gameObject.SetActive(true);
                        imageList[i + differ].texture = ToolsManager.Instance.ResourcesLoadTexture($"Num/{numstr[i]}");
                    }
                }
                // Hides the unused leading slots so no digits from an earlier, longer number stay
                // visible.
                for (int i = 0; i < differ; i++)
                {
                    if (imageList[i] != null)
                    {
                        imageList[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // More digits than slots, such as 123 on two children: only a log, and the images
                // are left unchanged.
                Debug.Log($"位数不够");
            }
        }
    }
}
