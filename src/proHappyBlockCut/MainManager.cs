/*
 * A lazily created singleton that owns four sub-handlers (MousePosHandle, CustomsHandle,
 * MapHandle, BoxHandle) and forwards game commands to them. It also holds the shared game state
 * and five callback registries. Callers register these callbacks, and the hosting MainMono drives
 * them through the Invoke methods. SetComponent must run before Init, because Init passes Com to
 * every handler at creation. Win and fail handling flip State to Stop, then schedule UI panels
 * through ToolsManager.DelayCall after fixed delays.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    /// <summary>
    /// Central access point for the game: every public method here either forwards to a handler or
    /// to Com, or manipulates the state and event registries.
    /// </summary>
    public class MainManager
    {
        /// <summary>
        /// The constructor is private, so the Instance getter is the only way to obtain an object.
        /// </summary>
        private MainManager() { }

        #region 实例
        /// <summary>
        /// Stays null until the first read of Instance; every later read returns this same object.
        /// </summary>
        private static MainManager instance;

        #region 单独功能类
        /// <summary>
        /// The four handlers are null until Init runs, so any forwarding method called before Init
        /// throws NullReferenceException.
        /// </summary>
        private MousePosHandle Mph;
        private CustomsHandle CH;
        private MapHandle MH;
        private BoxHandle BH;
        #endregion

        public static MainManager Instance
        {
            get
            {
                // Creation happens on first access rather than at type load.
                if (instance == null)
                {
                    instance = new MainManager();
                }
                return instance;
            }
        }

        //初始化方法,挂载脚本的物体运行时期的时候顺便调用该方法
        public void Init()
        {
            // The registries are created here rather than in the constructor. Register calls made
            // before Init are therefore silently ignored by the null checks in the private
            // register methods.
            m_dicUpdate = new Dictionary<Action, UpdateEvent>();
            m_dicFixedUpdate = new Dictionary<Action, FixedUpdateEvent>();
            m_dicEFSwitchEvent = new Dictionary<Action<bool>, EFSwitchEvent>();
            m_dicOneSecondEvent = new Dictionary<Action, OneSecondEvent>();
            m_dicFixedTimeEvent = new Dictionary<Action, FixedTimeEvent>();


            // Each handler receives Com before its own Init, so it can reach the MonoBehaviour
            // during initialisation. The handlers are created in the order Mph, CH, MH, BH.
            Mph = new MousePosHandle();
            Mph.SetCom(Com);
            Mph.Init();


            CH = new CustomsHandle();
            CH.SetCom(Com);
            CH.Init();

            MH = new MapHandle();
            MH.SetCom(Com);
            MH.Init();

            BH = new BoxHandle();
            BH.SetCom(Com);
            BH.Init();

        }

        //删除挂载在MainManager上面的管理类、脚本
        private void __RemoveAtAll()
        {
            // Every handler releases its own objects first, so the unload below can find them
            // unreferenced.
            Mph.RemoveAtAll();
            CH.RemoveAtAll();
            MH.RemoveAtAll();
            BH.RemoveAtAll();

            // Unloading unused assets and then forcing a collection reclaims what the handlers
            // just dropped.
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        #endregion

        #region 接口
        //状态
        private GameState ss;
        /// <summary>
        /// Read by the win and fail guards, which skip work when the value is GameState.Over.
        /// </summary>
        public GameState State { get => ss; set => ss = value; }
        public GameState MapState;
        public int m_curMapDiamode;
        public bool m_skillTips;
        //箱子到那里拉...
        public int BoxFaying;

        /// <summary>
        /// Assigned by SetComponent and handed to each handler in Init, so its value at Init time
        /// is what the handlers keep.
        /// </summary>
        public MainMono Com;

        #region Manager管理
        //使用Com,使得子管理对象与父级脚本Mono通信
        public void SetComponent(MainMono com)
        {
            Com = com;
        }

        //清除所有
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        //读取胜利截图
        public void GetWinPictrue(RawImage raw)
        {
            // Delegates to Com, which fills the given RawImage.
            Com.ReadWinPictrue(raw);
        }
        #endregion

        #region CustomHandle
        //开始游戏
        public void EnterGame()
        {
            // The game flow methods below only forward to CustomsHandle.
            CH.EnterGame();
        }
        //进入下一关
        public void EnterNext()
        {
            CH.EnterNext();
        }

        public void ExitGame()
        {
            CH.ExitGame();
        }

        public void RestartGame()
        {
            CH.RestartGame();
        }

        public void CheckSDKButtonCoroutine(Button button, string url)
        {
            // Forwards the button and url to Com unchanged.
            Com.CheckSDKButton(button, url);
        }

        #endregion

        #region MapHandle
        public void CreateMap(int index)
        {
            // The index is passed straight to MapHandle without range checking here.
            MH.CreateMap(index);
        }

        /// <summary>
        /// Although grouped with the map methods, InitCheckRelyOn through SetSwitchList (except
        /// OpenDoor) are forwarded to BoxHandle. OpenDoor and RotaBackGround go to MapHandle.
        /// </summary>
        public void InitCheckRelyOn(Transform tran)
        {
            BH.InitCheckRelyOn(tran);
        }
        public void StopBox(Transform tran)
        {
            BH.StopBox(tran);
        }

        public void MoveAllGroup(int side)
        {
            BH.MoveAllGroup(side);
        }

        public void CutBone(GameObject obj)
        {
            BH.CutBone(obj);
        }

        public void SetEndPoint(List<Points> pos)
        {
            BH.SetEndPoint(pos);
        }

        public void SetAllMove(List<MovePoint> allmove)
        {
            BH.SetAllMove(allmove);
        }

        public void SetSingleMove(List<MovePoint> singlemove)
        {
            BH.SetSingleMove(singlemove);
        }

        public void OpenDoor()
        {
            MH.OpenDoor();
        }

        public void SetSwitchList(List<SwitchHandle> list)
        {
            BH.SetSwitchList(list);
        }

        public void RotaBackGround()
        {
            MH.RotaBackGround();
        }

        /// <summary>
        /// The public win, fail and revive entry points wrap private implementations further down.
        /// </summary>
        public void WinHandle()
        {
            __WinHandle();
        }

        public void FailHandle()
        {
            __FailHandle();
        }

        public void Revive()
        {
            __Revive();
        }

        #endregion

        #region BoxHandle
        public void SetBoxItemType(int type)
        {
            BH.SetBoxItemType(type);
        }
        /// <summary>
        /// SetKnifeModel, DestroyKey and ShowWinEffect go to MapHandle; the rest of this group goes
        /// to BoxHandle.
        /// </summary>
        public void SetKnifeModel()
        {
            MH.SetKnifeModel();
        }

        public void SetTailType(int type)
        {
            BH.SetTailType(type);
        }

        public void DestroyKey()
        {
            MH.DestroyKey();
        }

        public void SetKeyPos(Points pos)
        {
            BH.SetKeyPos(pos);
        }

        public void SetCashPos(List<CashHandle> list)
        {
            BH.SetCashPos(list);
        }

        public void ShowWinEffect()
        {
            MH.ShowWinEffect();
        }

        public void AnimFixedUpdate()
        {
            BH.AnimFixedUpdate();
        }

        public void SetHDModPos(List<HDModHandle> list)
        {
            BH.SetHDModPos(list);
        }

        #endregion


        #region ***注册、注销事件、执行事件的方法
        //注销需要两个步骤 1.按键 2.事件

        private event UpdateEvent m_UpdateEvent;
        /// <summary>
        /// Maps each caller's Action to the wrapper delegate added to m_UpdateEvent. This lets a
        /// repeated registration be detected and lets the exact wrapper be subtracted on
        /// unregister.
        /// </summary>
        private Dictionary<System.Action, UpdateEvent> m_dicUpdate;
        //实现思路：提供注册事件方法，创建事件按键和事件，实现注册，给按键赋事件------没有通知过程，只添加了事件 void Update()中调用执行事件的方法
        public void RegisterUpdate(Action callback)
        {
            __RegisterUpdate(callback);
        }

        //实现思路：提供注销事件方法，定义需清除事件的按键，实现按键注销，获取相应按键的事件进行清除
        public void UnregisterUpdate(Action callback)
        {
            __UnregisterUpdate(callback);
        }

        public void InvokeUpdate()
        {
            // An event with no subscribers is null, so the check avoids a NullReferenceException
            // on an empty frame.
            if (m_UpdateEvent != null)
            {
                m_UpdateEvent();
            }
        }
        //********************


        private event FixedUpdateEvent m_FixedUpdateEvent;
        /// <summary>
        /// Same pattern as m_dicUpdate, for callbacks run from InvokeFixedUpdate.
        /// </summary>
        private Dictionary<System.Action, FixedUpdateEvent> m_dicFixedUpdate;

        public void RegisterFixedUpdate(Action callback)
        {
            __RegisterFixedUpdate(callback);
        }

        public void UnregisterFixedUpdate(Action callback)
        {
            __UnregisterFixedUpdate(callback);
        }

        public void InvokeFixedUpdate()
        {
            if (m_FixedUpdateEvent != null)
            {
                m_FixedUpdateEvent();
            }
        }
        //********************


        private event OneSecondEvent m_OneSecondEvent;
        /// <summary>
        /// Same pattern, for callbacks run from InvokeOneSecond.
        /// </summary>
        private Dictionary<System.Action, OneSecondEvent> m_dicOneSecondEvent;

        public void RegisterOneSecond(Action callback)
        {
            __RegisterOneSecond(callback);
        }

        public void UnregisterOneSecond(Action callback)
        {
            __UnregisterOneSecond(callback);
        }

        public void InvokeOneSecond()
        {
            if (m_OneSecondEvent != null)
            {
                m_OneSecondEvent();
            }
        }
        //********************

        private event FixedTimeEvent m_FixedTimeEvent;
        /// <summary>
        /// Same pattern, for callbacks run from InvokeFixedTime.
        /// </summary>
        private Dictionary<System.Action, FixedTimeEvent> m_dicFixedTimeEvent;
        public void RegisterFixedTime(Action callback)
        {
            __RegisterFixedTime(callback);
        }

        public void UnregisterFixedTime(Action callback)
        {
            __UnregisterFixedTime(callback);
        }

        public void InvokeFixedTime()
        {
            if (m_FixedTimeEvent != null)
            {
                m_FixedTimeEvent();
            }
        }
        //********************

        //事件内代理
        private event EFSwitchEvent m_EFSwitchEvent;
        /// <summary>
        /// Same pattern with Action&lt;bool&gt;; the bool given to InvokeEFSwitch reaches every
        /// registered callback.
        /// </summary>
        private Dictionary<System.Action<bool>, EFSwitchEvent> m_dicEFSwitchEvent;
        public void RegisterEFSwitch(Action<bool> callback)
        {
            __RegisterEFSwitch(callback);
        }

        public void UnregisterEFSwitch(Action<bool> callback)
        {
            __UnregisterEFSwitch(callback);
        }

        public void InvokeEFSwitch(bool bo)
        {
            if (m_EFSwitchEvent != null)
            {
                m_EFSwitchEvent(bo);
            }
        }
        //********************
        #endregion
        #endregion

        #region 方法实现

        #region 事件代理
        /// <summary>
        /// 事件内代理
        /// </summary>
        /// <param name="bo"></param>
        private delegate void EFSwitchEvent(bool bo);
        /// <summary>
        /// Private delegate types keep the events separate from System.Action; the register methods
        /// convert each Action into one of these.
        /// </summary>
        private delegate void FixedTimeEvent();
        private delegate void FixedUpdateEvent();
        private delegate void OneSecondEvent();
        private delegate void UpdateEvent();

        private void __RegisterUpdate(Action callback)
        {
            // Registering the same Action twice is a no-op because of ContainsKey. A null callback
            // makes ContainsKey throw ArgumentNullException.
            if ((m_dicUpdate != null) && (!m_dicUpdate.ContainsKey(callback)))
            {
                // The method group callback.Invoke creates a delegate of the event's type that
                // calls the original Action.
                UpdateEvent m_event = callback.Invoke;
                m_dicUpdate.Add(callback, m_event);

                m_UpdateEvent += m_event;
            }
        }

        private void __UnregisterUpdate(Action callback)
        {
            // Unregistering a callback that was never registered does nothing.
            if ((m_dicUpdate != null) && m_dicUpdate.ContainsKey(callback))
            {
                // The stored wrapper is removed from the event before the dictionary entry is
                // deleted, so the two stay in step.
                UpdateEvent m_event = m_dicUpdate[callback];
                m_UpdateEvent -= m_event;

                m_dicUpdate.Remove(callback);
            }
        }

        private void __RegisterFixedUpdate(Action callback)
        {
            // Identical register logic to __RegisterUpdate, targeting the fixed-update registry.
            if ((m_dicFixedUpdate != null) && (!m_dicFixedUpdate.ContainsKey(callback)))
            {
                FixedUpdateEvent m_event = callback.Invoke;
                m_dicFixedUpdate.Add(callback, m_event);
                m_FixedUpdateEvent += m_event;
            }
        }

        private void __UnregisterFixedUpdate(Action callback)
        {
            if ((m_dicFixedUpdate != null) && m_dicFixedUpdate.ContainsKey(callback))
            {
                FixedUpdateEvent m_event = m_dicFixedUpdate[callback];
                m_FixedUpdateEvent -= m_event;

                m_dicFixedUpdate.Remove(callback);
            }
        }

        private void __RegisterOneSecond(Action callback)
        {
            // Identical register logic, targeting the one-second registry.
            if ((m_dicOneSecondEvent != null) && (!m_dicOneSecondEvent.ContainsKey(callback)))
            {
                OneSecondEvent m_event = callback.Invoke;
                m_dicOneSecondEvent.Add(callback, m_event);

                m_OneSecondEvent += m_event;
            }
        }

        private void __UnregisterOneSecond(Action callback)
        {
            if ((m_dicOneSecondEvent != null) && m_dicOneSecondEvent.ContainsKey(callback))
            {
                OneSecondEvent m_event = m_dicOneSecondEvent[callback];
                m_OneSecondEvent -= m_event;

                m_dicOneSecondEvent.Remove(callback);
            }
        }

        private void __RegisterFixedTime(Action callback)
        {
            // Identical register logic, targeting the fixed-time registry.
            if ((m_dicFixedTimeEvent != null) && (!m_dicFixedTimeEvent.ContainsKey(callback)))
            {
                FixedTimeEvent m_event = callback.Invoke;
                m_dicFixedTimeEvent.Add(callback, m_event);
                m_FixedTimeEvent += m_event;
            }
        }

        private void __UnregisterFixedTime(Action callback)
        {
            if ((m_dicFixedTimeEvent != null) && m_dicFixedTimeEvent.ContainsKey(callback))
            {
                FixedTimeEvent m_event = m_dicFixedTimeEvent[callback];
                m_FixedTimeEvent -= m_event;

                m_dicFixedTimeEvent.Remove(callback);
            }
        }


        private void __RegisterEFSwitch(Action<bool> callback)
        {
            if ((m_dicEFSwitchEvent != null) && (!m_dicEFSwitchEvent.ContainsKey(callback)))
            {
                // Identical to the other register methods except that the wrapper takes and passes
                // on a bool.
                EFSwitchEvent m_event = callback.Invoke;
                m_dicEFSwitchEvent.Add(callback, m_event);
                m_EFSwitchEvent += m_event;
            }
        }

        private void __UnregisterEFSwitch(Action<bool> callback)
        {
            if ((m_dicEFSwitchEvent != null) && m_dicEFSwitchEvent.ContainsKey(callback))
            {
                EFSwitchEvent m_event = m_dicEFSwitchEvent[callback];
                m_EFSwitchEvent -= m_event;

                m_dicEFSwitchEvent.Remove(callback);
            }
        }
        #endregion


        #region 其他

        //重置
        private void __ResetAtAll()
        {
            // Stops all audio, then unloads unused assets and forces a collection.
            ToolsManager.Instance.StopAudtioAtAll();

            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        //胜利
        private void __WinHandle()
        {
            // Only GameState.Over blocks this; any other state, including Stop, lets the win
            // sequence run.
            if (State == GameState.Over) { return; }//游戏状态：结束时候不进行

            // Moving to Stop before scheduling anything marks the game as no longer running while
            // the delayed steps play out.
            State = GameState.Stop;

            //胜利后划走地面
            __WinAfterRotaGround(30);
            ShowWinEffect();

            //胜利数据统计
            lygame.LyAnalytics.finishLevel("Level_" + PlayerPrefs.GetInt("CurLevel"), "");
            //进入选皮肤界面
            ToolsManager.Instance.DelayCall(3, () =>
           {
               // Three seconds after the win, PanelWin is shown. One second later Panel_HD is
               // shown and initialised with ChooseHDType(0, 0).
               UIManager.Instance.ShowPanel<PanelWin>(panelLevel.Normal);
               ToolsManager.Instance.DelayCall(1, () =>
              {
                  UIManager.Instance.ShowPanel<Panel_HD>(panelLevel.Normal);
                  UIManager.Instance.GetPanel<Panel_HD>().ChooseHDType(0, 0);
              });
           }
            );
        }

        /// <summary>
        /// Recursive countdown through DelayCall. Each step waits 0.1 s, calls RotaBackGround once,
        /// then schedules the next. For num = 30 it decrements to 29, rotates after 0.1 s, recurses
        /// with 29, and so on. The last rotation happens after the step with num = 1, and the call
        /// with 0 ends the chain, giving 30 rotations in total.
        /// </summary>
        private void __WinAfterRotaGround(int num)
        {
            if (num > 0)
            {
                // Decrementing before the lambda is created means the closure carries the reduced
                // count into the recursive call.
                num--;
                ToolsManager.Instance.DelayCall(0.1f, () =>
                {
                    RotaBackGround();
                    __WinAfterRotaGround(num);
                });
            }
        }


        //失败
        private void __FailHandle()
        {
            // The same Over-only guard as the win path.
            if (State == GameState.Over) { return; }//游戏状态：结束时候不进行
            State = GameState.Stop;

            // After 3 s, plays audio clip 6, hides PanelGame and shows PanelFail, in that order.
            ToolsManager.Instance.DelayCall(3, () =>
              {
                  ToolsManager.Instance.PlayAudio(6, false);
                  UIManager.Instance.HidePanel<PanelGame>();
                  UIManager.Instance.ShowPanel<PanelFail>(panelLevel.Normal);
              }
            );
        }

        //复活
        private void __Revive()
        {
            // Revive only puts State back to Runtime; it resets nothing in the handlers or
            // registries.
            State = GameState.Runtime;


        }

        #endregion
        #endregion
    }
}
