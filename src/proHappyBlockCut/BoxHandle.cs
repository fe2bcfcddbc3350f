/*
 * Runs the sliding of block groups on one level's board. InitCheckRelyOn reads blocks, walls and
 * doors from the level root. MoveAllGroup fixes a side, and __NextStep finds the groups that can
 * slide one cell; their moves go to MainManager, and this class's SetAllMove and SetSingleMove
 * fill m_listMove. AnimFixedUpdate advances m_listMove each fixed step until __FinishStep snaps
 * blocks, takes pickups, drops groups that left the board and starts the next step. The slide
 * repeats until nothing moves, then __EndSlide checks the end points. The key, cash, HD, switch
 * and end-point setters must run before a slide.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace proHappyBlockCut
{
    /// <summary>
    /// 方块处理, the rules of the board. Cells are (x, z) from the level root, 0 to size - 1. Side 0
    /// is +z (up), 1 is -x (left), 2 is -z (down) and 3 is +x (right), as in BoxItem.m_Connected.
    /// A swipe slides the groups one cell a step until none can move.
    /// </summary>
    public class BoxHandle
    {
        private MainMono Com;
        /// <summary>
        /// While this is null no level is loaded, and MoveAllGroup does nothing.
        /// </summary>
        private Transform m_tranRoot;
        private int m_intSize;
        private List<BoxItem> m_listBox;
        /// <summary>
        /// Indexed by side 0 to 3; true stops blocks from leaving the board across that side.
        /// </summary>
        private bool[] m_isWall;
        private List<Transform> m_listDoor;
        private List<Points> m_listEndPoint;
        /// <summary>
        /// Set to null once the key has been taken.
        /// </summary>
        private Points m_keyPos;
        private List<CashHandle> m_listCash;
        private List<HDModHandle> m_listHDMod;
        private List<SwitchHandle> m_listSwitch;
        private List<MovePoint> m_listMove;
        /// <summary>
        /// The side of the current slide, kept for every step until the slide ends.
        /// </summary>
        private int m_intSide;
        /// <summary>
        /// Runs from 0 to 1 across one step and is shared by all blocks of that step.
        /// </summary>
        private float m_fProgress;
        //移动速度 格/秒
        private float m_fSpeed = 8f;
        /// <summary>
        /// These are the cell offsets for sides 0 to 3. Side 1 gives (-1, 0).
        /// </summary>
        private static readonly int[] m_sideX = { 0, -1, 0, 1 };
        private static readonly int[] m_sideZ = { 1, 0, -1, 0 };

        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void Init()
        {
            __Init();
        }

        public void InitCheckRelyOn(Transform tran)
        {
            __InitCheckRelyOn(tran);
        }

        public void MoveAllGroup(int side)
        {
            __MoveAllGroup(side);
        }

        public void SetAllMove(List<MovePoint> allmove)
        {
            // This replaces the list and resets progress. SetSingleMove only appends, so a step's
            // moves are built by SetAllMove first.
            m_listMove = allmove;
            m_fProgress = 0;
        }

        public void SetSingleMove(List<MovePoint> singlemove)
        {
            m_listMove.AddRange(singlemove);
        }

        public void AnimFixedUpdate()
        {
            __AnimFixedUpdate();
        }

        public void StopBox(Transform tran)
        {
            __StopBox(tran);
        }

        public void CutBone(GameObject obj)
        {
            __CutBone(obj);
        }

        public void SetEndPoint(List<Points> pos)
        {
            m_listEndPoint = pos;
        }

        public void SetKeyPos(Points pos)
        {
            m_keyPos = pos;
        }

        public void SetCashPos(List<CashHandle> list)
        {
            m_listCash = list;
        }

        public void SetHDModPos(List<HDModHandle> list)
        {
            m_listHDMod = list;
        }

        public void SetSwitchList(List<SwitchHandle> list)
        {
            __SetSwitchList(list);
        }

        public void SetBoxItemType(int type)
        {
            foreach (BoxItem item in m_listBox)
            {
                item.SetBoxItemType(type);
            }
        }

        public void SetTailType(int type)
        {
            foreach (BoxItem item in m_listBox)
            {
                item.SetTail(type);
            }
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        private void __Init()
        {
            m_listBox = new List<BoxItem>();
            m_listMove = new List<MovePoint>();
            // Every Init registers MainManager's fixed-update callback once more.
            MainManager.Instance.RegisterFixedUpdate(MainManager.Instance.AnimFixedUpdate);
        }

        /// <summary>
        /// Each marker under Box becomes a block; blocks on side-neighbouring cells start linked.
        /// Walls are the sides named by the MonoSide children of Side; doors are the children of Door.
        /// </summary>
        private void __InitCheckRelyOn(Transform root)
        {
            m_tranRoot = root;
            m_intSize = root.GetComponent<MonoMap>().size;
            Transform boxNode = root.Find("Box");
            // One block is made for each child of Box, in child order.
            foreach (Transform marker in boxNode)
            {
                BoxItem item = new BoxItem();
                item.SetCom(Com);
                item.Init();
                item.InitSetTran(marker);
                item.SetParent(boxNode);
                m_listBox.Add(item);
            }
            foreach (BoxItem item in m_listBox)
            {
                Points pos = __GetPoint(item);
                List<BoxItem> connected = new List<BoxItem>();
                for (int side = 0; side < 4; side++)
                {
                    // Each block always gets four entries in side order, null where no block
                    // stands. A block at (2,3) looks at (2,4), (1,3), (2,2) and (3,3).
                    connected.Add(__GetBox(new Points(pos.x + m_sideX[side], pos.z + m_sideZ[side])));
                }
                item.SetConnected(connected);
            }
            __CountGroup();
            // The walls are rebuilt for each level. A side stays open unless some MonoSide names
            // it.
            m_isWall = new bool[4];
            foreach (Transform side in __Children("Side"))
            {
                m_isWall[side.GetComponent<MonoSide>().side] = true;
            }
            m_listDoor = __Children("Door");
        }

        /// <summary>
        /// Only while the game runs and no block is on its way.
        /// </summary>
        private void __MoveAllGroup(int side)
        {
            // A slide cannot start while blocks are still moving (BoxFaying above 0) or outside
            // Runtime.
            if (MainManager.Instance.State != GameState.Runtime || MainManager.Instance.BoxFaying > 0 || m_tranRoot == null)
            {
                return;
            }
            m_intSide = side;
            __NextStep();
        }

        /// <summary>
        /// A group moves one cell when every one of its blocks can: the next cell is on the board, or
        /// off it across a side with no wall, is not a closed door, and holds no block of a group
        /// that stays. Groups are dropped until the moving set settles.
        /// </summary>
        private void __NextStep()
        {
            Dictionary<int, List<BoxItem>> groups = new Dictionary<int, List<BoxItem>>();
            foreach (BoxItem item in m_listBox)
            {
                if (!groups.ContainsKey(item.GetGroupIndex()))
                {
                    groups[item.GetGroupIndex()] = new List<BoxItem>();
                }
                groups[item.GetGroupIndex()].Add(item);
            }
            // All groups start as moving, and any group with a blocked block is dropped. Passes
            // repeat because one drop can block another group. On a 3-wide board sliding up with a
            // top wall, B at (1,2) is dropped first; A at (1,1) is dropped on the next pass.
            List<int> moving = new List<int>(groups.Keys);
            bool changed = true;
            while (changed)
            {
                changed = false;
                foreach (int group in moving.ToArray())
                {
                    if (!groups[group].TrueForAll(item => __IsFree(__NextPoint(item), moving)))
                    {
                        moving.Remove(group);
                        changed = true;
                    }
                }
            }
            // Each step first sends an empty list, then one list per moving group.
            MainManager.Instance.SetAllMove(new List<MovePoint>());
            foreach (int group in moving)
            {
                List<MovePoint> single = new List<MovePoint>();
                foreach (BoxItem item in groups[group])
                {
                    MovePoint move = new MovePoint();
                    move.tran = item.GetTran();
                    move.start = item.GetPos();
                    // The end point is one local unit along the side in the root's space, so a
                    // rotated root still moves blocks one cell.
                    move.end = m_tranRoot.TransformPoint(m_tranRoot.InverseTransformPoint(move.start) + new Vector3(m_sideX[m_intSide], 0, m_sideZ[m_intSide]));
                    single.Add(move);
                }
                MainManager.Instance.SetSingleMove(single);
            }
            // When no moves were registered the slide is over.
            if (m_listMove.Count == 0)
            {
                __EndSlide();
            }
        }

        private bool __IsFree(Points pos, List<int> moving)
        {
            // An off-board cell is checked only against the wall. Doors and blocks are checked
            // only for cells on the board.
            if (!__OnBoard(pos))
            {
                return !m_isWall[m_intSide];
            }
            foreach (Transform door in m_listDoor)
            {
                // A door blocks while its BoxCollider is enabled. Destroyed doors compare equal to
                // null and are skipped.
                if (door != null && door.GetComponent<BoxCollider>().enabled && __Same(__GetPoint(door.position), pos))
                {
                    return false;
                }
            }
            BoxItem other = __GetBox(pos);
            // A cell held by a block of a moving group counts as free, since that block leaves it
            // in the same step.
            return other == null || moving.Contains(other.GetGroupIndex());
        }

        /// <summary>
        /// Carries the blocks of the step at a steady speed; MainManager.BoxFaying counts them.
        /// </summary>
        private void __AnimFixedUpdate()
        {
            if (m_listMove.Count == 0)
            {
                return;
            }
            // Progress is clamped to 1, so every block of the step lands exactly on its end point
            // together.
            m_fProgress = Mathf.Min(1, m_fProgress + m_fSpeed * Time.fixedDeltaTime);
            foreach (MovePoint move in m_listMove)
            {
                if (move.tran != null)
                {
                    move.tran.position = Vector3.Lerp(move.start, move.end, m_fProgress);
                }
            }
            // BoxFaying equals the number of moving blocks for the whole step.
            MainManager.Instance.BoxFaying = m_listMove.Count;
            if (m_fProgress >= 1)
            {
                __FinishStep();
            }
        }

        /// <summary>
        /// The end of a step: blocks snap, groups are counted again (a bone may have been cut), the
        /// cells reached are taken, and a group that left the board falls and fails the level.
        /// </summary>
        private void __FinishStep()
        {
            // The list is emptied first, so fixed updates do nothing until the next step registers
            // moves.
            m_listMove.Clear();
            MainManager.Instance.BoxFaying = 0;
            foreach (BoxItem item in m_listBox)
            {
                item.FinishingPos();
            }
            // Groups are counted again because links may have changed during the step.
            __CountGroup();
            List<int> fallGroups = new List<int>();
            foreach (BoxItem item in m_listBox)
            {
                Points pos = __GetPoint(item);
                if (!__OnBoard(pos))
                {
                    fallGroups.Add(item.GetGroupIndex());
                }
                else
                {
                    // Pickups are taken for blocks on the board even when another group falls in
                    // the same step.
                    __PickUp(item, pos);
                }
            }
            if (fallGroups.Count > 0)
            {
                // Each falling block leaves m_listBox, sinks 5 units in 0.5 s and is then
                // destroyed. The level fails and no further step runs.
                foreach (BoxItem item in m_listBox.FindAll(box => fallGroups.Contains(box.GetGroupIndex())))
                {
                    m_listBox.Remove(item);
                    Transform tran = item.GetTran();
                    tran.DOMove(tran.position + Vector3.down * 5, 0.5f).OnComplete(item.DestroyMySelf);
                }
                MainManager.Instance.FailHandle();
                return;
            }
            // The slide goes on in the same direction until no group can move.
            __NextStep();
        }

        /// <summary>
        /// Key, cash, red packet and switch cells are each taken once and their objects removed.
        /// </summary>
        private void __PickUp(BoxItem item, Points pos)
        {
            if (m_keyPos != null && __Same(m_keyPos, pos))
            {
                m_keyPos = null;
                MainManager.Instance.DestroyKey();
                MainManager.Instance.OpenDoor();
                DataManager.Instance.IncomeExpensesParameter1(1);
            }
            // Every cash on the cell is taken: 10 money each, one more diamond counted, and a
            // diamond effect shown at the block.
            foreach (CashHandle cash in m_listCash.FindAll(c => __Same(c.pos, pos)))
            {
                m_listCash.Remove(cash);
                DataManager.Instance.IncomeExpensesMoney(10);
                MainManager.Instance.m_curMapDiamode++;
                UIManager.Instance.GenerateDiamond(item.GetPos());
                if (cash.tran != null)
                {
                    ToolsManager.Instance.DestroyObj(cash.tran.gameObject);
                }
            }
            // A red packet opens Panel_HD and chooses type 1.
            foreach (HDModHandle hd in m_listHDMod.FindAll(h => __Same(h.pos, pos)))
            {
                m_listHDMod.Remove(hd);
                ToolsManager.Instance.DestroyObj(hd.tran.gameObject);
                UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal);
                UIManager.Instance.GetPanel<Panel_HD>().ChooseHDType(1);
            }
            // A switch sets every block's type to its random index. It then snaps to its start,
            // tweens to its Target in 0.3 s and is destroyed.
            foreach (SwitchHandle sw in m_listSwitch.FindAll(s => __Same(s.switchPos, pos)))
            {
                m_listSwitch.Remove(sw);
                MainManager.Instance.SetBoxItemType(sw.index);
                sw.tranSwitch.position = sw.v3Start;
                sw.tranSwitch.DOMove(sw.v3End, 0.3f).OnComplete(() => ToolsManager.Instance.DestroyObj(sw.tranSwitch.gameObject));
            }
        }

        /// <summary>
        /// No group can move: the slide ends, and the level is won when every end point holds a block.
        /// </summary>
        private void __EndSlide()
        {
            // A level with no end points can never be won here.
            if (m_listEndPoint.Count > 0 && m_listEndPoint.TrueForAll(pos => __GetBox(pos) != null))
            {
                MainManager.Instance.WinHandle();
            }
        }

        /// <summary>
        /// The group of that block stops where it stands.
        /// </summary>
        private void __StopBox(Transform tran)
        {
            BoxItem item = m_listBox.Find(box => box.GetTran() == tran);
            if (item != null)
            {
                // Only the moves of blocks in the same group are removed, and progress is kept.
                // The other groups finish the step.
                m_listMove.RemoveAll(move => m_listBox.Exists(box => box.GetTran() == move.tran && box.GetGroupIndex() == item.GetGroupIndex()));
                MainManager.Instance.BoxFaying = m_listMove.Count;
            }
        }

        private void __CutBone(GameObject obj)
        {
            // The object must be a direct child of the block's transform.
            BoxItem item = m_listBox.Find(box => obj.transform.parent == box.GetTran());
            if (item != null)
            {
                item.CutBone(obj);
            }
        }

        /// <summary>
        /// Each switch gets a random skin, and will tween from where it stands to its Target.
        /// </summary>
        private void __SetSwitchList(List<SwitchHandle> list)
        {
            foreach (SwitchHandle sw in list)
            {
                // Random.Range with ints excludes the upper bound, so the index is 0 to 8.
                sw.index = Random.Range(0, 9);
                // Both ends are captured now; the pickup later snaps the switch back to this
                // start.
                sw.v3Start = sw.tranSwitch.position;
                sw.v3End = sw.tranTarget.position;
            }
            m_listSwitch = list;
        }

        private void __CountGroup()
        {
            // Each block not already in ignore when it is reached starts a new index, counting
            // from 0 in m_listBox order. BoxItem.CountGroup receives the list and the index.
            List<BoxItem> ignore = new List<BoxItem>();
            int groupIndex = 0;
            foreach (BoxItem item in m_listBox)
            {
                if (!ignore.Contains(item))
                {
                    item.CountGroup(ignore, groupIndex);
                    groupIndex++;
                }
            }
        }

        private void __RemoveAtAll()
        {
            foreach (BoxItem item in m_listBox)
            {
                item.DestroyMySelf();
                item.RemoveAtAll();
            }
            m_listBox.Clear();
            m_listMove.Clear();
            MainManager.Instance.BoxFaying = 0;
            // A null root makes MoveAllGroup refuse until InitCheckRelyOn loads a level again.
            m_tranRoot = null;
            m_keyPos = null;
        }

        private Points __NextPoint(BoxItem item)
        {
            Points pos = __GetPoint(item);
            return new Points(pos.x + m_sideX[m_intSide], pos.z + m_sideZ[m_intSide]);
        }

        private BoxItem __GetBox(Points pos)
        {
            return m_listBox.Find(item => __Same(__GetPoint(item), pos));
        }

        private Points __GetPoint(BoxItem item)
        {
            return __GetPoint(item.GetPos());
        }

        private Points __GetPoint(Vector3 world)
        {
            return Points.OnLevel(m_tranRoot, world);
        }

        private bool __OnBoard(Points pos)
        {
            // With size 3 both coordinates run 0 to 2, so (3, 1) is off the board.
            return pos.x >= 0 && pos.z >= 0 && pos.x < m_intSize && pos.z < m_intSize;
        }

        private bool __Same(Points a, Points b)
        {
            return a.x == b.x && a.z == b.z;
        }

        private List<Transform> __Children(string name)
        {
            List<Transform> list = new List<Transform>();
            Transform node = m_tranRoot.Find(name);
            // A missing node gives an empty list, so that level has no walls or no doors.
            if (node != null)
            {
                foreach (Transform child in node)
                {
                    list.Add(child);
                }
            }
            return list;
        }
    }
}
