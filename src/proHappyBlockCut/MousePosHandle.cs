/*
 * Turns a single left-button drag on screen into one of four whole-board moves sent to
 * MainManager.MoveAllGroup, and ignores input while the game state is Pause. Init registers
 * __Update with MainManager's update list, so nothing is handled until Init runs; SetCom only
 * stores the MainMono reference. A press records the screen start point unless the pointer is over
 * UI, in which case the start is zeroed. The release compares its position against that point, and
 * __RemoveAtAll zeroing startPos cancels a pending swipe. Up, left, down and right map to codes 0,
 * 1, 2 and 3.
 */
using UnityEngine;

namespace proHappyBlockCut
{
    public class MousePosHandle
    {
        private MainMono Com;
        private Vector2 m_v2Scene;
        private bool m_isDraw;
        private Transform dragGameObject;
        private LayerMask canDrag;
        private Vector3 offset;
        private bool isPicking = false;
        private Vector3 targetScreenPoint;
        private Vector3 m_v3LastPos;
        bool m_isEnterUI;
        private Vector3 startPos;
        public void Init()
        {
            __Init();
        }

        public void SetCom(MainMono com)
        {
            __SetCom(com);
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        public bool GetIsPicking()
        {
            return isPicking;
        }








        public void __Init()
        {
            MainManager.Instance.RegisterUpdate(__Update);
            // The screen size is sampled once here, so later resolution or orientation changes are
            // not reflected in it.
            m_v2Scene = new Vector2(Screen.width, Screen.height);
            // Bit mask with only Unity layer 8 set.
            canDrag = 1 << 8;
        }

        public void __SetCom(MainMono com)
        {
            Com = com;
        }

        private void __Update()
        {
            if (MainManager.Instance.State != GameState.Pause)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Must run before the start point is chosen, because a press over UI zeroes
                    // startPos, and the release handler reads a zero start as no swipe.
                    __EtnerUICheck();
                    if (!m_isEnterUI)
                    {
                        isPicking = true;

                        startPos = Input.mousePosition;
                    }
                    else
                    {
                        startPos = Vector3.zero;
                    }
                }

                if (Input.GetMouseButtonUp(0))
                {
                    // Releases within 100 pixels of the start count as taps and change nothing.
                    // This return and the next one leave isPicking and m_isEnterUI as the press
                    // set them.
                    if (Vector2.Distance(Input.mousePosition, startPos) < 100)
                    {
                        return;
                    }

                    // A zero start marks a press that began over UI or was cleared by
                    // __RemoveAtAll. A press exactly at the screen origin looks the same.
                    if (startPos == Vector3.zero) return;

                    // Screen coordinates grow rightward and upward. Example: a press at (500,300)
                    // and a release at (520,450) give (20,150); the distance is about 151, |20| <
                    // |150| makes it vertical, and y > 0 selects code 0. A tie in magnitude goes
                    // to the horizontal branch.
                    Vector2 moveDir = Input.mousePosition - startPos;

                    //判断是横向还是纵向
                    if (Mathf.Abs(moveDir.x) < Mathf.Abs(moveDir.y))
                    {
                        //纵向  是向下还是向上
                        if (moveDir.y > 0)
                        {
                            //向上
                MainManager.Instance.MoveAllGroup(0);
                        }
                        else
                        {
                            //向下
                MainManager.Instance.MoveAllGroup(2);
                        }
                    }
                    else
                    {
                        //横向  是向左还是向右
                        if (moveDir.x > 0)
                        {
                            //向右
                MainManager.Instance.MoveAllGroup(3);
                        }
                        else
                        {
                            //向左
                MainManager.Instance.MoveAllGroup(1);
                        }
                    }

                    // Reached only after a swipe has been dispatched, and clears the press state
                    // for the next gesture.
                    isPicking = false;
                    if (m_isEnterUI == false)
                    {
                        if (dragGameObject != null)
                        {
                            startPos = Vector3.zero;
                            dragGameObject = null;
                        }
                    }
                    m_isEnterUI = false;
                }

                // While a press is active, the dragged object's position is copied every frame.
                if (isPicking)
                {
                    if (dragGameObject != null)
                    {
                        m_v3LastPos = dragGameObject.position;
                    }

                }
            }
        }

        /// <summary>
        /// 鼠标是否进入UI界面
        /// </summary>
        private void __EtnerUICheck()
        {
            // With no touch, as with a mouse, -1 is the mouse pointer's id.
            int id = Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1;
            // True when the pointer with that id is over an EventSystem object such as a UI
            // element.
            m_isEnterUI = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(id);
        }

        bool CheckGameObject()
        {
            RaycastHit hit;
            // Casts a ray up to 1000 units from the main camera through the mouse position.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000f))
            {
                isPicking = true;
                // startPos is kept from the first hit, so a drag that moves onto another collider
                // still measures from where it began.
                if (dragGameObject == null)
                {
                    startPos = Input.mousePosition;
                }

                dragGameObject = hit.collider.transform;
                return true;
            }
            return false;
        }

        private void __RemoveAtAll()
        {

            startPos = Vector3.zero;
        }
    }
}
