/*
 * Holds the player's money, best score and two counters named Parameter1 and Parameter2 in memory,
 * each mirrored to its own PlayerPrefs integer key; Init must run first to load them. Public
 * methods forward to private ones. The IncomeExpenses methods share one rule: a non-negative
 * amount is added, counted into DataManager's matching total and saved, while a negative one is
 * applied only if the balance covers it. Every one of these calls raises DataManager's change
 * event, with money passing its formatted string and the counters their count. SetGold overwrites
 * money and then saves all three balances.
 */
using UnityEngine;

namespace proHappyBlockCut
{
    public class GoldHandle
    {
        private int m_myMoney;
        private int m_myBest;
        private int m_myParameter1;
        private int m_myParameter2;

        public int GetParameter1()
        {
            return __GetParameter1();
        }

        public bool IncomeExpensesParameter1(int InEx)
        {
            return __IncomeExpensesParameter1(InEx);
        }

        public int GetParameter2()
        {
            return __GetParameter2();
        }

        public bool IncomeExpensesParameter2(int InEx)
        {
            return __IncomeExpensesParameter2(InEx);
        }

        public int GetMyBest()
        {
            return m_myBest;
        }
        public void SetMyBest(int source)
        {
            __SetBest(source);
        }
        public int GetGold()
        {
            return __GetMoney();
        }
        public void SetGold(int i)
        {
            __SetGold(i);
        }
        public bool IncomeExpensesMoney(int InEx)
        {
            return __IncomeExpensesMoney(InEx);
        }
        public string GetStrGold()
        {
            return __GetStrGold();
        }
        public void Init()
        {
            __Init();
        }

        public string CountStringGold(int money)
        {
            return __CountStringGold(money);
        }


        public void SaveMoneyData()
        {
            __SaveMoneyData();
        }


        private int __GetMoney()
        {
            return m_myMoney;
        }

        private void __SetGold(int i)
        {
            m_myMoney = i;
            __SaveMoneyData();
        }

        private int __GetParameter1()
        {
            return m_myParameter1;
        }

        /// <summary>
        /// Changes only the in-memory count; PlayerPrefs receives it on the next save of
        /// Parameter1.
        /// </summary>
        private void __SetKey(int key)
        {
            m_myParameter1 = key;
        }

        private void __SetParameter2(int Parameter2)
        {
            m_myParameter2 = Parameter2;
        }

        private int __GetParameter2()
        {
            return m_myParameter2;
        }

        private string __GetStrGold()
        {
            return __CountStringGold(m_myMoney);
        }

        /// <summary>
        /// Writes all three balances; the best score is saved separately by __SetBest.
        /// </summary>
        private void __SaveMoneyData()
        {
            __SaveMyMoney();
            __SaveMyParameter1();
            __SaveMyParameter2();
        }

        /// <summary>
        /// Example: holding 50, an amount of -50 leaves 0 and returns true, -80 returns false and
        /// keeps 50, and +30 gives 80 and adds 30 to MoneyExp. Spending never changes MoneyExp.
        /// </summary>
        private bool __IncomeExpensesMoney(int InEx)
        {
            if (InEx >= 0)
            {
                m_myMoney += InEx;
                DataManager.Instance.MoneyExp += InEx;
                DataManager.Instance.InvokeMoneyChange(__GetStrGold());
                __SaveMyMoney();
            }
            else
            {
                if (m_myMoney >= Mathf.Abs(InEx))
                {
                    m_myMoney += InEx;
                    DataManager.Instance.InvokeMoneyChange(__GetStrGold());
                    __SaveMyMoney();
                }
                else
                {
                    // The event fires even on refusal, carrying the unchanged balance.
                    DataManager.Instance.InvokeMoneyChange(__GetStrGold());
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule as money, but listeners receive the raw count and earnings go into
        /// Parameter1Exp.
        /// </summary>
        private bool __IncomeExpensesParameter1(int InEx)
        {
            if (InEx >= 0)
            {
                m_myParameter1 += InEx;
                DataManager.Instance.Parameter1Exp += InEx;
                DataManager.Instance.InvokeParameter1Change(m_myParameter1);
                __SaveMyParameter1();
            }
            else
            {
                if (m_myParameter1 >= Mathf.Abs(InEx))
                {
                    m_myParameter1 += InEx;
                    DataManager.Instance.InvokeParameter1Change(m_myParameter1);
                    __SaveMyParameter1();
                }
                else
                {
                    DataManager.Instance.InvokeParameter1Change(m_myParameter1);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule again, with earnings counted into Parameter2Exp.
        /// </summary>
        private bool __IncomeExpensesParameter2(int InEx)
        {
            if (InEx >= 0)
            {
                m_myParameter2 += InEx;
                DataManager.Instance.Parameter2Exp += InEx;
                DataManager.Instance.InvokeParameter2Change(m_myParameter2);
                __SaveMyParameter2();
            }
            else
            {
                if (m_myParameter2 >= Mathf.Abs(InEx))
                {
                    m_myParameter2 += InEx;
                    DataManager.Instance.InvokeParameter2Change(m_myParameter2);
                    __SaveMyParameter2();
                }
                else
                {
                    DataManager.Instance.InvokeParameter2Change(m_myParameter2);
                    return false;
                }
            }
            return true;
        }

        private void __Init()
        {
            __ReadMyData();
        }


        /// <summary>
        /// Stores the given value unconditionally, so any comparison with the previous best is left
        /// to the caller.
        /// </summary>
        private void __SetBest(int source)
        {
            m_myBest = source;
            PlayerPrefs.SetInt("MyBest", m_myBest);
        }

        private void __SaveMyMoney()
        {
            PlayerPrefs.SetInt("MyMoney", m_myMoney);
        }

        private void __SaveMyParameter1()
        {
            PlayerPrefs.SetInt("MyParameter1", m_myParameter1);
        }

        private void __SaveMyParameter2()
        {
            PlayerPrefs.SetInt("MyParameter2", m_myParameter2);
        }

        private void __ReadMyData()
        {
            // PlayerPrefs.GetInt returns 0 for an absent key, so a first run starts every value at
            // 0.
            m_myMoney = PlayerPrefs.GetInt("MyMoney");
            m_myBest = PlayerPrefs.GetInt("MyBest");
            m_myParameter1 = PlayerPrefs.GetInt("MyParameter1");
            m_myParameter2 = PlayerPrefs.GetInt("MyParameter2");
        }


        /// <summary>
        /// Amounts up to 1000, and negative ones, stay plain. Above 1000 the amount is truncated to
        /// one decimal of thousands, and from 500,000 to one decimal of millions. Examples: 1000
        /// gives "1000", 12345 becomes 123 hundreds shown as "12.3K", 750000 gives "0.7M", and
        /// 2345678 gives "2.3M".
        /// </summary>
        public string __CountStringGold(int _money)
        {
            float money = _money;
            string n = money.ToString();
            if (money > 1000 && money < 500 * 1000)
            {
                n = (((int)(money / 100f)) * 0.1f).ToString("0.0") + "K";
            }
            else if (money >= 500 * 1000)
            {
                n = (((int)(money / 100000f)) * 0.1f).ToString("0.0") + "M";
            }
            return n;
        }
    }
}
