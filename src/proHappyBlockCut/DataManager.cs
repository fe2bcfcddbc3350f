/*
 * Forwards coin and key (Parameter1) reads and changes to a GoldHandle, and lets panels subscribe
 * to change notifications. Register calls made before Init do nothing and raise no error, because
 * the lookup dictionaries are still null. Each subscriber Action is stored as a key with a private
 * delegate wrapper, so registering twice adds one handler and Unregister removes the matching
 * wrapper. The Invoke methods fire an event with whatever value the caller passes in.
 */
using System;
using System.Collections.Generic;

namespace proHappyBlockCut
{
    /// <summary>
    /// Lazy singleton over the player's coins and counters. SetComponent and Init must run before
    /// the money calls, because GoldHandle is created in Init.
    /// </summary>
    public class DataManager
    {
        private DataManager() { }

        #region 实例
        private static DataManager instance;
        private GoldHandle GH;

        public static DataManager Instance
        {
            get
            {
                // The first read of Instance creates the object, and later reads return that same
                // object.
                if (instance == null)
                {
                    instance = new DataManager();
                }
                return instance;
            }
        }

        public MainMono Com;
        //累计收入
        public int MoneyExp;
        public int Parameter1Exp;
        public int Parameter2Exp;

        public void SetComponent(MainMono com)
        {
            Com = com;
        }

        public void Init()
        {
            // A second Init would replace these maps while the events keep their handlers, and
            // those handlers could then no longer be removed through Unregister.
            m_dicMoneyChange = new Dictionary<Action<string>, MoneyChangeEvent>();
            m_dicParameter1Change = new Dictionary<Action<int>, ParameterChangeEvent>();
            GH = new GoldHandle();
            GH.Init();
        }
        #endregion

        #region 金币
        public string GetStrGold()
        {
            return GH.GetStrGold();
        }

        /// <summary>
        /// The bool from GoldHandle is passed straight through; the shop, for example, passes 500
        /// after a rewarded video.
        /// </summary>
        public bool IncomeExpensesMoney(int InEx)
        {
            return GH.IncomeExpensesMoney(InEx);
        }

        public int GetParameter1()
        {
            return GH.GetParameter1();
        }

        public bool IncomeExpensesParameter1(int InEx)
        {
            return GH.IncomeExpensesParameter1(InEx);
        }
        #endregion

        #region ***注册、注销事件、执行事件的方法
        private delegate void MoneyChangeEvent(string str);
        private delegate void ParameterChangeEvent(int value);

        private event MoneyChangeEvent m_MoneyChangeEvent;
        private Dictionary<Action<string>, MoneyChangeEvent> m_dicMoneyChange;
        public void RegisterMoneyChange(Action<string> callback)
        {
            __RegisterMoneyChange(callback);
        }

        public void UnregisterMoneyChange(Action<string> callback)
        {
            __UnregisterMoneyChange(callback);
        }

        public void InvokeMoneyChange(string str)
        {
            // With no subscribers the event is null, and calling it would throw
            // NullReferenceException.
            if (m_MoneyChangeEvent != null)
            {
                m_MoneyChangeEvent(str);
            }
        }

        private event ParameterChangeEvent m_Parameter1ChangeEvent;
        private Dictionary<Action<int>, ParameterChangeEvent> m_dicParameter1Change;
        public void RegisterParameter1Change(Action<int> callback)
        {
            __RegisterParameter1Change(callback);
        }

        public void UnregisterParameter1Change(Action<int> callback)
        {
            __UnregisterParameter1Change(callback);
        }

        public void InvokeParameter1Change(int value)
        {
            if (m_Parameter1ChangeEvent != null)
            {
                m_Parameter1ChangeEvent(value);
            }
        }

        private event ParameterChangeEvent m_Parameter2ChangeEvent;
        public void InvokeParameter2Change(int value)
        {
            if (m_Parameter2ChangeEvent != null)
            {
                m_Parameter2ChangeEvent(value);
            }
        }

        /// <summary>
        /// Same pattern as MainManager: one wrapper per callback, kept so that unregistering removes
        /// the very wrapper that was added.
        /// </summary>
        private void __RegisterMoneyChange(Action<string> callback)
        {
            // Action keys compare by target and method, so a method group from the same object,
            // such as PanelGame's __MoneyChange, counts as the same key each time it is passed.
            if ((m_dicMoneyChange != null) && (!m_dicMoneyChange.ContainsKey(callback)))
            {
                MoneyChangeEvent m_event = callback.Invoke;
                m_dicMoneyChange.Add(callback, m_event);
                m_MoneyChangeEvent += m_event;
            }
        }

        private void __UnregisterMoneyChange(Action<string> callback)
        {
            if ((m_dicMoneyChange != null) && m_dicMoneyChange.ContainsKey(callback))
            {
                // The wrapper is taken from the dictionary before the entry is removed, because
                // that entry is the only place it is kept.
                m_MoneyChangeEvent -= m_dicMoneyChange[callback];
                m_dicMoneyChange.Remove(callback);
            }
        }

        private void __RegisterParameter1Change(Action<int> callback)
        {
            if ((m_dicParameter1Change != null) && (!m_dicParameter1Change.ContainsKey(callback)))
            {
                ParameterChangeEvent m_event = callback.Invoke;
                m_dicParameter1Change.Add(callback, m_event);
                m_Parameter1ChangeEvent += m_event;
            }
        }

        private void __UnregisterParameter1Change(Action<int> callback)
        {
            if ((m_dicParameter1Change != null) && m_dicParameter1Change.ContainsKey(callback))
            {
                m_Parameter1ChangeEvent -= m_dicParameter1Change[callback];
                m_dicParameter1Change.Remove(callback);
            }
        }
        #endregion
    }
}
