/*
 * Builds a level from its prefab and keeps the scene around it in step. Init runs once and records
 * the background tiles under Com.m_tranBg. CreateMap then instantiates a level, tints tiles and
 * sky from its MonoMap, gathers knives, doors and the key, and passes grid points for end points,
 * cash, HDMod and switches to MainManager. RemoveAtAll destroys the level and undoes the win
 * slide. Init must come before the first CreateMap, because it creates the lists. RemoveAtAll must
 * come between levels, or the knife and door lists keep entries from the old level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace proHappyBlockCut
{
    /// <summary>
    /// 地图处理: builds a level under BoxGroup, hands its cells to BoxHandle through MainManager,
    /// and owns the background, knives, doors and key.
    /// </summary>
    public class MapHandle
    {
        private MainMono Com;
        private GameObject m_objMap;
        private MonoMap m_monoMap;
        private List<BackGround> m_listBg;
        private List<KnifeHandle> m_listKnife;
        private List<DoorHandle> m_listDoor;
        private GameObject m_objKey;
        //胜利时背景每次下移距离 旋转角度
        private float m_fRotaDistance = 0.5f;
        private float m_fRotaAngle = 3f;

        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void Init()
        {
            __Init();
        }

        public void CreateMap(int index)
        {
            __CreateMap(index);
        }

        public void OpenDoor()
        {
            __OpenDoor();
        }

        public void DestroyKey()
        {
            ToolsManager.Instance.DestroyObj(m_objKey);
            m_objKey = null;
        }

        public void SetKnifeModel()
        {
            __SetKnifeModel();
        }

        public void RotaBackGround()
        {
            __RotaBackGround();
        }

        public void ShowWinEffect()
        {
            __ShowWinEffect();
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        private void __Init()
        {
            m_listBg = new List<BackGround>();
            m_listKnife = new List<KnifeHandle>();
            m_listDoor = new List<DoorHandle>();
            foreach (Transform child in Com.m_tranBg)
            {
                BackGround bg = new BackGround();
                bg.m_obj = child.gameObject;
                bg.m_ren = child.GetComponent<MeshRenderer>();
                // Tile positions are rounded to whole x and z, for example (2.6, -0.4) becomes (3,
                // 0).
                bg.m_pos = new Points((int)Mathf.Round(child.position.x), (int)Mathf.Round(child.position.z));
                m_listBg.Add(bg);
            }
        }

        /// <summary>
        /// Past the shipped levels the index wraps around them, so level 3 of three replays Lv_0.
        /// </summary>
        private void __CreateMap(int index)
        {
            GameObject prefab = ResManager.Instance.LoadLv(index);
            if (prefab == null)
            {
                // The fallback relies on LoadLv returning null for a missing level; index 7 with
                // three prefabs loads index 1. An empty LV folder makes the modulo throw
                // DivideByZeroException.
                prefab = ResManager.Instance.LoadLv(index % Resources.LoadAll<GameObject>("LV").Length);
            }
            // The level is placed at the group's position with no rotation and parented to the
            // group, so RemoveAtAll can destroy it as one object.
            m_objMap = Object.Instantiate(prefab, Com.m_tranBoxGroup.position, Quaternion.identity, Com.m_tranBoxGroup) as GameObject;
            Transform root = m_objMap.transform;
            m_monoMap = m_objMap.GetComponent<MonoMap>();
            foreach (BackGround bg in m_listBg)
            {
                // Reading .material gives each renderer its own material copy, so the tint changes
                // only these tiles and not a shared asset.
                bg.m_ren.material.color = m_monoMap.colFront;
            }
            Camera.main.backgroundColor = m_monoMap.colBack;

            // __Collect searches the whole level hierarchy, root included, so knives can sit at
            // any depth.
            foreach (MonoKnife knife in __Collect<MonoKnife>(root))
            {
                KnifeHandle handle = new KnifeHandle();
                handle.m_tran = knife.transform;
                handle.m_mono = knife;
                m_listKnife.Add(handle);
            }
            // Doors must be direct children of a child named "Door"; a level without one has no
            // doors, and OpenDoor then does nothing.
            Transform doors = root.Find("Door");
            if (doors != null)
            {
                foreach (Transform child in doors)
                {
                    DoorHandle door = new DoorHandle();
                    door.m_obj = child.gameObject;
                    door.m_amin = child.GetComponent<Animator>();
                    door.m_col = child.GetComponent<BoxCollider>();
                    m_listDoor.Add(door);
                }
            }
            List<MonoKey> keys = __Collect<MonoKey>(root);
            // Only the first MonoKey found in depth-first order is tracked; any further keys are
            // ignored here.
            m_objKey = keys.Count > 0 ? keys[0].gameObject : null;

            MainManager.Instance.InitCheckRelyOn(root);
            List<Points> endPoints = new List<Points>();
            foreach (MonoEndPoint end in __Collect<MonoEndPoint>(root))
            {
                endPoints.Add(__GetPoint(end.transform));
            }
            MainManager.Instance.SetEndPoint(endPoints);
            // Null tells MainManager that this level has no key.
            MainManager.Instance.SetKeyPos(m_objKey != null ? __GetPoint(m_objKey.transform) : null);
            List<CashHandle> cashList = new List<CashHandle>();
            foreach (MonoCash cash in __Collect<MonoCash>(root))
            {
                CashHandle handle = new CashHandle();
                handle.tran = cash.transform;
                handle.pos = __GetPoint(cash.transform);
                cashList.Add(handle);
            }
            MainManager.Instance.SetCashPos(cashList);
            List<HDModHandle> hdList = new List<HDModHandle>();
            // Unlike __Collect, __Children takes only the direct children of the named node.
            foreach (Transform child in __Children(root, "HDMod"))
            {
                HDModHandle handle = new HDModHandle();
                handle.tran = child;
                handle.pos = __GetPoint(child);
                hdList.Add(handle);
            }
            MainManager.Instance.SetHDModPos(hdList);
            List<SwitchHandle> switchList = new List<SwitchHandle>();
            foreach (Transform child in __Children(root, "Switch"))
            {
                SwitchHandle handle = new SwitchHandle();
                handle.tranParent = root;
                handle.tranSwitch = child;
                handle.tranBox = child.Find("Box");
                // Find returns null when a switch lacks a "Box" or "Target" child, and that null
                // is stored as is.
                handle.tranTarget = child.Find("Target");
                handle.switchPos = __GetPoint(child);
                switchList.Add(handle);
            }
            MainManager.Instance.SetSwitchList(switchList);
            // This runs after the knives are collected, so the models are set on this level's
            // knives.
            MainManager.Instance.SetKnifeModel();
        }

        private void __OpenDoor()
        {
            foreach (DoorHandle door in m_listDoor)
            {
                door.m_amin.Play("Open");
                // The collider is disabled so the door stops blocking; each door's Animator needs
                // a state named "Open".
                door.m_col.enabled = false;
            }
        }

        /// <summary>
        /// Each knife's model child is replaced by the model of the knife saved as current.
        /// </summary>
        private void __SetKnifeModel()
        {
            // With no saved value GetInt returns 0, so "Item/KnifeModel/Knife0" is loaded.
            int type = PlayerPrefs.GetInt("CurKnifeType");
            foreach (KnifeHandle knife in m_listKnife)
            {
                foreach (Transform child in knife.m_tran)
                {
                    ToolsManager.Instance.DestroyObj(child.gameObject);
                }
                // Each knife gets its own loaded model, parented to the knife at zero local
                // offset.
                GameObject model = ToolsManager.Instance.ResourcesLoad("Item/KnifeModel/Knife" + type);
                model.transform.SetParent(knife.m_tran);
                model.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// One step of the win slide: every piece turns a few degrees and sinks a little.
        /// </summary>
        private void __RotaBackGround()
        {
            foreach (BackGround bg in m_listBg)
            {
                bg.m_isRota = true;
                bg.m_distance += m_fRotaDistance;
                Transform tran = bg.m_obj.transform;
                // The extra rotation is multiplied on the left, so it turns about world Z on top
                // of the current rotation: after n steps a tile has turned 3n degrees.
                tran.rotation = Quaternion.Euler(0, 0, m_fRotaAngle) * tran.rotation;
                tran.position += Vector3.down * m_fRotaDistance;
            }
        }

        private void __ShowWinEffect()
        {
            // For a size of 5 the center is (5-1)/2 = 2, so the effect appears one unit above cell
            // (2, 2) in level space.
            float center = (m_monoMap.size - 1) / 2f;
            ToolsManager.Instance.ShowEffect("Win", m_objMap.transform.TransformPoint(new Vector3(center, 1, center)), Vector3.zero, 3);
        }

        private void __RemoveAtAll()
        {
            ToolsManager.Instance.DestroyObj(m_objMap);
            m_objMap = null;
            m_objKey = null;
            m_listKnife.Clear();
            m_listDoor.Clear();
            foreach (BackGround bg in m_listBg)
            {
                // Only tiles moved since the last reset are restored. Rotation goes back to
                // identity, not to a saved value, so tiles are expected to start unrotated.
                if (bg.m_isRota)
                {
                    bg.m_obj.transform.rotation = Quaternion.identity;
                    // m_distance adds up across steps, so one lift undoes every sink: four steps
                    // give 2 units.
                    bg.m_obj.transform.position += Vector3.up * bg.m_distance;
                    bg.m_distance = 0;
                    bg.m_isRota = false;
                }
            }
        }

        private Points __GetPoint(Transform tran)
        {
            // Points are taken relative to the level transform, so this works only while m_objMap
            // exists, between CreateMap and RemoveAtAll.
            return Points.OnLevel(m_objMap.transform, tran.position);
        }

        private List<Transform> __Children(Transform root, string name)
        {
            List<Transform> list = new List<Transform>();
            Transform node = root.Find(name);
            if (node != null)
            {
                foreach (Transform child in node)
                {
                    list.Add(child);
                }
            }
            return list;
        }

        /// <summary>
        /// Depth first with the parent before its children, so results come in hierarchy order.
        /// </summary>
        private List<T> __Collect<T>(Transform tran) where T : Component
        {
            List<T> list = new List<T>();
            T mono = tran.GetComponent<T>();
            if (mono != null)
            {
                list.Add(mono);
            }
            foreach (Transform child in tran)
            {
                list.AddRange(__Collect<T>(child));
            }
            return list;
        }
    }
}
