/*
 * Wraps one grid block built from a Resources prefab: it loads the block, its model, two link
 * bones and a hidden debug label, and keeps four neighbour references. A block is set up with
 * Init, then InitSetTran, which replaces a placeholder transform, then SetConnected. The neighbour
 * slots decide which bones show and how the model shrinks and shifts on its free sides. CutBone
 * breaks a right or lower link on both blocks, and CountGroup spreads a group number through the
 * remaining links. RemoveAtAll only drops references.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    public class BoxItem
    {
        public Vector3 UnrealPos;
        public bool IsHandle;
        private MainMono Com;
        private GameObject m_obj;
        private Transform m_tran;
        private int m_intCurType;
        private Transform m_tranBoxPrefab;
        private int m_intGroupIndex;
        private Text m_txtLog;
        private GameObject m_RightBone;
        private GameObject m_LowBone;
        public bool isActivity;
        public Transform m_model;
        public BoxCollider m_collider;

        /// <summary>
        /// Four neighbour slots, null when unlinked: index 3 is right and 2 is below, and 1 and 0
        /// are the slots that the right and lower neighbours use to point back. Init leaves the
        /// list empty, so CoundScale and ShowLog need SetConnected to run first.
        /// </summary>
        public List<BoxItem> m_Connected;
        public void SetCom(MainMono com)
        {
            Com = com;
        }
        public void Init()
        {
            __Init();
        }
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }
        public Transform InitSetTran(Transform tran)
        {
            return __InitSetTran(tran);
        }
        public Vector3 FinishingPos()
        {
            return __FinishingPos();
        }
        public void SetGroupIndex(int index)
        {
            m_intGroupIndex = index;
        }
        public int GetGroupIndex()
        {
            return m_intGroupIndex;
        }
        public Vector3 GetPos()
        {
            return __GetPos();
        }
        public void SetPos(Vector3 pos)
        {
            __SetPos(pos);
        }
        public void SetConnected(List<BoxItem> list)
        {
            __SetConnected(list);
        }
        public void CountGroup(List<BoxItem> Ignore,int GroupIndex)
        {
            __CountGroup(Ignore,GroupIndex);
        }
        public Transform GetTran()
        {
            return m_tran;
        }
        public void CutBone(GameObject tran)
        {
            __CutBone(tran);
        }
        public void CoundScale()
        {
            __CoundScale();
        }
        public void DestroyMySelf()
        {
            __DestroyMySelf();
        }
        public void SwitchCol(bool bo)
        {
            m_collider.enabled=bo;
        }
        public void SetParent(Transform parent)
        {
            __SetParent(parent);
        }
        public void SetBoxItemType(int type)
        {
            __SetBoxItemType(type);
        }
        private int m_intTailIndex;
        private GameObject m_objTail;
        public void SetTail(int type)
        {
            __SetTail(type);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void __Init()
        {
            // Stays empty until SetConnected, and while it is empty CountGroup neither marks this
            // block nor walks through it.
            m_Connected = new List<BoxItem>();
            __AddEvent();
        }
        private void __AddEvent()
        {
        }
        private void __DestroyMySelf()
        {
            // Destroys the scene object through ToolsManager but keeps the references; RemoveAtAll
            // is what clears them.
            ToolsManager.Instance.DestroyObj(m_tran.gameObject);
        }
        private Transform __InitSetTran(Transform tran)
        {
            // The box and tail prefabs are picked by the types stored in PlayerPrefs, not by
            // arguments, and the item must be created first because the tail is parented to
            // m_tran.
            m_intCurType = PlayerPrefs.GetInt("CurBoxType");
            __GreateItem(m_intCurType);
            m_intTailIndex=PlayerPrefs.GetInt("CurTailType");
            __SetTail(m_intTailIndex,true);
            // The passed transform is only a placeholder: its position is copied, then its object
            // is destroyed and the new block's transform is returned.
            m_tran.position=tran.position;
            ToolsManager.Instance.DestroyObj(tran.gameObject);
            return m_tran;
        }
        private void __SetBoxItemType(int type)
        {
            // Does nothing until InitSetTran has loaded the block; after that it swaps the first
            // child under Model for the Box{type} model and resets its local position and scale.
            if(m_obj!=null)
            {
                Transform tra=m_model.GetChild(0);
                ToolsManager.Instance.DestroyObj(tra.gameObject);
                var obj=ToolsManager.Instance.ResourcesLoad("Item/Box/Model/Box"+type);
                var tran=obj.transform;
                tran.SetParent(m_model);
                tran.localPosition=Vector3.zero;
                tran.localScale=Vector3.one;
            }
        }
        private void __SetTail(int type,bool create=false)
        {
            // The tail follows PlayerPrefs CurTailType and is rebuilt only when that value differs
            // from the cached index or create is true, and any previous tail is destroyed first.
            int litype=PlayerPrefs.GetInt("CurTailType");
            if(litype!=m_intTailIndex||create)
            {
                if(m_objTail!=null)
                {
                    ToolsManager.Instance.DestroyObj(m_objTail);
                }
                m_intTailIndex=litype;
                m_objTail=ToolsManager.Instance.ResourcesLoad("Item/Tail/Tail"+litype);
                m_objTail.transform.SetParent(m_tran);
                m_objTail.transform.localPosition=Vector3.zero;
            }
        }
        private void __GreateItem(int type)
        {
            m_obj = ToolsManager.Instance.ResourcesLoad("Item/Box/Item" + type);
            m_tran = m_obj.transform;
            // The prefab must have children Canvas/Text, ToRight, ToLow and Model, and a
            // BoxCollider on its root.
            m_txtLog = m_tran.Find("Canvas/Text").GetComponent<Text>();
            m_txtLog.gameObject.SetActive(false);
            m_RightBone = m_tran.Find("ToRight").gameObject;
            m_LowBone = m_tran.Find("ToLow").gameObject;
            m_model = m_tran.Find("Model").transform;
            m_tran.name = "Item:" + Random.Range(0f, 100f);
            m_collider=m_tran.GetComponent<BoxCollider>();
        }
        private void __SetConnected(List<BoxItem> list)
        {
            m_Connected = list;
            __ShowLog();
            // Needs at least four entries. Bones are only switched on here: the right bone for a
            // neighbour in slot 3 and the lower bone for one in slot 2.
            if (list[3] != null)//右边连接
            {
                m_RightBone.gameObject.SetActive(true);
            }
            if (list[2] != null)//下边连接
            {
                m_LowBone.gameObject.SetActive(true);
            }

            __CoundScale();
        }
        /// <summary>
        /// Shrinks the model by 0.05 for each missing neighbour on an axis and shifts it 0.025 away
        /// from that empty side. With slots 1 and 0 empty the scale is (0.95, 1, 0.95) and the
        /// offset is (0.025, 0, -0.025). An isolated block gets 0.9 by 0.9, and its offsets cancel
        /// to zero.
        /// </summary>
        private void __CoundScale()
        {
            float scaleX = 1f;
            float scaleZ = 1f;
            float scaleDifX = 0f;
            float scaleDifZ = 0f;
            float scaleDif = 0.05f;
            float scaleDifOver = 0.025f;
            if (m_Connected[1] == null)
            {
                scaleX -= scaleDif;
                scaleDifX += scaleDifOver;
            }
            if (m_Connected[3] == null)
            {
                scaleX -= scaleDif;
                scaleDifX -= scaleDifOver;
            }
            if (m_Connected[0] == null)
            {
                scaleZ -= scaleDif;
                scaleDifZ -= scaleDifOver;
            }
            if (m_Connected[2] == null)
            {
                scaleZ -= scaleDif;
                scaleDifZ += scaleDifOver;
            }
            m_model.localPosition = new Vector3(scaleDifX, 0, scaleDifZ);
            m_model.localScale = new Vector3(scaleX, 1, scaleZ);
        }
        private Vector3 __FinishingPos()
        {
            if (m_tran != null)
            {
                Vector3 pos = m_tran.position;
                // Snaps to the integer grid. Mathf.Round sends halves to the even integer, so
                // (1.4, 0.6, -2.5) becomes (1, 1, -2). Without a transform it moves nothing and
                // returns zero.
                pos = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
                m_tran.position = pos;
                return pos;
            }
            return Vector3.zero;
        }
        private Vector3 __GetPos()
        {
            if (m_tran != null)
            {
                return m_tran.position;
            }
            return Vector3.zero;
        }
        private void __SetPos(Vector3 v3)
        {
            if (m_tran != null)
            {
                m_tran.position=v3;
            }
        }
        private void __ShowLog()
        {
            if (m_txtLog != null)
            {
                // Shows two rows of link flags, slots 0 and 1 and then slots 2 and 3, followed by
                // the group index.
                m_txtLog.text = (m_Connected[0] != null) + "  " + (m_Connected[1] != null) + " \n" + (m_Connected[2] != null) + "  " + (m_Connected[3] != null) + " \n" + m_intGroupIndex;
            }
        }
        /// <summary>
        /// 统计与自己连接的方块
        /// </summary>
        private void __CountGroup(List<BoxItem> ignore,int groupIndex)
        {
            // Depth-first flood fill: ignore is the visited list shared by every recursive call.
            // Each neighbour is added before it is visited, so each reachable block gets
            // groupIndex once and cycles end. The recursion depth grows with the length of a
            // linked chain.
            if(m_Connected!=null&&m_Connected.Count>0)
            {
                ignore.Add(this);
                m_intGroupIndex=groupIndex;
                for(int i=0;i<m_Connected.Count;i++)
                {
                    if(m_Connected[i]!=null&&!ignore.Contains(m_Connected[i]))
                    {
                        ignore.Add(m_Connected[i]);
                        m_Connected[i].CountGroup(ignore,groupIndex);
                    }
                }
                __ShowLog();
            }
        }
        private void __CutBone(GameObject obj)
        {
            // obj must be this block's own ToRight or ToLow object, and anything else only
            // triggers a rescale. The link is cleared on both blocks, the right neighbour's slot 1
            // or the lower neighbour's slot 0, and both are rescaled so their models shrink on the
            // newly free side.
            if(m_RightBone==obj)
            {
                ToolsManager.Instance.DestroyObj(obj.gameObject);
                if(m_Connected[3]!=null)
                {
                    if(m_Connected[3].m_Connected[1]!=null)
                    {
                        m_Connected[3].m_Connected[1]=null;
                        m_Connected[3].CoundScale();
                    }
                    m_Connected[3]=null;
                }
            }
            if(m_LowBone==obj)
            {
                ToolsManager.Instance.DestroyObj(obj.gameObject);
                if(m_Connected[2]!=null)
                {
                    if(m_Connected[2].m_Connected[0]!=null)
                    {
                        m_Connected[2].m_Connected[0]=null;
                        m_Connected[2].CoundScale();
                    }
                    m_Connected[2]=null;
                }
            }
            CoundScale();
        }
        private void __SetParent(Transform parent)
        {
            if(m_tran!=null&&parent!=null)
            {
                m_tran.SetParent(parent);
            }
        }
        private void __RemoveAtAll()
        {
            // Destroys nothing. Afterwards GetPos and FinishingPos return zero, and SetPos and
            // SetParent do nothing.
            m_obj=null;
            m_tran=null;
            m_txtLog=null;
            m_RightBone=null;
            m_LowBone=null;
            m_model=null;
            m_collider=null;
        }
    }
}
