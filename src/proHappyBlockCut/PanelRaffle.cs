/*
 * Runs a key-based box raffle. The player starts with three keys, and each box clicked in
 * "panel/BoxGroup" uses one, hides that box and shows a reward in the show slot at the same index.
 * A draw of 10 or less on a 0 to 100 scale tries to award an unowned knife or tail skin. Any other
 * draw, or a case where every skin is owned, grants 20, 30 or 50 gold. Owned skins are
 * comma-separated "0"/"1" flags in PlayerPrefs, rewritten when one is won. With no keys left the
 * button group appears, and a rewarded ad refills the keys until eight boxes are opened.
 */
using lygame;
using PathologicalGames;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    public class PanelRaffle : BasePanel
    {
        Transform m_tranPanel;

        //宝箱
        Transform m_objBoxGroup;
        /// <summary>
        /// Buttons in sibling order. A button's index picks the RawImage in m_listRawShow, so
        /// ShowGroup needs at least as many children as BoxGroup.
        /// </summary>
        List<Button> m_listBtn;

        //钻石数量
        Text m_txtMoney;

        //奖品列表
        GameObject m_objThePrize;
        RawImage m_rawThePrize;

        //钥匙组
        Transform m_objKeyGroup;
        GameObject m_objKeyGroupBG;
        List<GameObject> m_listKey;

        //展示区
        Transform m_tranShowGroup;
        Transform m_tranBtnGroup;
        List<RawImage> m_listRawShow;

        Button m_btnBack;
        Button m_btnGet;
        Button m_btnContinue;

        /// <summary>
        /// Keys currently held, from 0 to 3.
        /// </summary>
        int m_intHasKey;
        /// <summary>
        /// Boxes opened so far, reset only in _OnInit. It controls when the refill button is
        /// hidden.
        /// </summary>
        int m_intOpenBox;

        GameObject m_objLabel;

        /// <summary>
        /// One flag per skin. Index i maps to the texture "ShopImage/box_jz" + i for knives or
        /// "ShopImage/box_tw" + i for tails.
        /// </summary>
        string[] m_listHasKnife;
        string[] m_listHasTail;

        public PanelRaffle()
        {
            ABpath("Panel/PanelRaffle");
        }

        protected override void _OnInit()
        {
            //除去按钮
            m_tranPanel = m_myTran.Find("panel");


            //宝箱初始化
            m_objBoxGroup = m_myTran.Find("panel/BoxGroup");
            m_listBtn = new List<Button>();

            foreach (Transform item in m_objBoxGroup)
            {
                Button btn = item.GetComponent<Button>();
                m_listBtn.Add(btn);
                // The foreach variable is new on each pass, so each listener captures its own
                // button.
                btn.onClick.AddListener(() =>
                {
                    __OnClickBtn(btn);
                });
            }

            //其它
            m_txtMoney = m_myTran.Find("panel/Gemstone/Text").GetComponent<Text>();

            m_objThePrize = m_myTran.Find("panel/ThePrize").gameObject;

            m_rawThePrize = m_myTran.Find("panel/ThePrize/Reward").GetComponent<RawImage>();

            //钥匙初始化
            m_objKeyGroup = m_myTran.Find("panel/KeyGroup");

            m_objKeyGroupBG = m_myTran.Find("panel/KeyGroupBG").gameObject;

            m_btnBack = m_myTran.Find("panel/btnBack").GetComponent<Button>();

            m_objLabel = m_myTran.Find("panel/Label").gameObject;

            m_listKey = new List<GameObject>();

            foreach (Transform item in m_objKeyGroup)
            {
                m_listKey.Add(item.gameObject);
            }

            //奖励展示区
            m_tranBtnGroup = m_myTran.Find("panel/BtnGroup");
            
            m_btnGet = m_myTran.Find("panel/BtnGroup/BtnGet").GetComponent<Button>();

            m_btnContinue = m_myTran.Find("panel/BtnGroup/BtnContinue").GetComponent<Button>();
           

            m_tranShowGroup = m_myTran.Find("panel/ShowGroup");
            m_listRawShow = new List<RawImage>();
            // Enumerating a Transform yields object, which is why each child is cast.
            foreach (var item in m_tranShowGroup)
            {
                RawImage _raw = ((Transform)item).GetComponent<RawImage>();
                m_listRawShow.Add(_raw);
            }


            m_txtMoney.text = DataManager.Instance.GetStrGold();
            // Starts with three keys and no opened boxes, then draws the key icons.
            m_intHasKey = 3;
            m_intOpenBox = 0;
            __CountKeyShow();

            __GetKnifeData();
            __GetTailData();
        }

        void __OnClickBtn(Button btn)
        {
            // Does nothing when no keys are left. A clicked box is hidden, so it cannot be opened
            // twice.
            if (m_intHasKey > 0 && btn != null && m_listBtn != null && m_listBtn.Count > 0)
            {
                m_intHasKey--;
                m_intOpenBox++;
                int index = m_listBtn.IndexOf(btn);
                btn.gameObject.SetActive(false);
                __RaffleHandle(index);
                __CountKeyShow();
                ToolsManager.Instance.PlayAudio(1);
            }    
        }

        void __RaffleHandle(int index)
        {
            // Random.Range with float bounds can return both ends, so this branch covers about 10%
            // of draws.
            if (UnityEngine.Random.Range(0, 100f) <= 10)
            {
                __RaffleGift(index);
            }
            else
            {
                __GetMoney(index);
            }
        }

        void __CountKeyShow()
        {
            // Key icons fill from the left; with 2 keys, icons 0 and 1 show and icon 2 hides.
            m_listKey[0].SetActive(m_intHasKey >= 1);
            m_listKey[1].SetActive(m_intHasKey >= 2);
            m_listKey[2].SetActive(m_intHasKey >= 3);

            // The button group appears only at zero keys. The key background and label show only
            // while keys remain.
            m_tranBtnGroup.gameObject.SetActive(m_intHasKey == 0);
            m_objKeyGroupBG.SetActive(m_intHasKey != 0);

            //判断获得第八次奖励
            if (m_intOpenBox >=8)
            {
                // The ad button hides once eight boxes are opened. Trace: 3 opens, refill, 6
                // opens, refill, 9 opens. So two refills allow nine boxes, if the group holds that
                // many.
                m_btnGet.gameObject.SetActive(false);
            }

            m_objLabel.gameObject.SetActive(m_intHasKey != 0);
        }

        protected override void _AddEvent()
        {
            base._AddEvent();

            m_btnBack.onClick.AddListener(__OnBack);
            m_btnGet.onClick.AddListener(__OnGet);
            m_btnContinue.onClick.AddListener(__OnContinue);
            // Unregistered in _RemoveAtAll.
            DataManager.Instance.RegisterMoneyChange(__OnMoneyChange);
        }

        private void __OnMoneyChange(String str)
        {
            m_txtMoney.text = str;
        }
        #region 观看视频延时
        /// <summary>
        /// The reward callback is empty. The keys refill only when the second callback reports that
        /// the ad played.
        /// </summary>
        void __OnGet()
        {
            LyGames.playRewardVideoAd("抽奖界面-再来3次",(isReward)=>{},(isSucces)=>{
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
                else
                {
                    m_intHasKey = 3;
                    __CountKeyShow();
                }
            });
        }
        #endregion
        /// <summary>
        /// Hides this panel without changing any state.
        /// </summary>
        void __OnBack()
        {
            UIManager.Instance.HidePanel<PanelRaffle>();
        }

        void __OnContinue()
        {
            UIManager.Instance.HidePanel<PanelRaffle>();
        }

        /// <summary>
        /// A missing key reads as "" and splits to a single "" entry that never equals "0". So no
        /// knife can be won, and such draws fall back to tails or gold.
        /// </summary>
        void __GetKnifeData()
        {
            string str = PlayerPrefs.GetString("HasKnifeType");
            m_listHasKnife = str.Split(',');
        }

        void __GetTailData()
        {
            string str = PlayerPrefs.GetString("HasTailType");
            m_listHasTail = str.Split(',');
        }

        /// <summary>
        /// A coin flip decides whether knives or tails are tried first, with the other as the
        /// fallback. Gold is given when neither list has an unowned flag.
        /// </summary>
        void __RaffleGift(int RawIndex)
        {
            if (UnityEngine.Random.Range(0,100f) < 50)
            {
                bool choose = false;
                choose = __RaffleKnife(RawIndex);
                if (!choose)
                {
                    choose = __RaffleTail(RawIndex);
                }

                if (choose)
                {
                    return;
                }
            }
            else
            {
                bool choose = false;
                choose = __RaffleTail(RawIndex);
                if (!choose)
                {
                    choose = __RaffleKnife(RawIndex);
                }

                if (choose)
                {
                    return;
                }
            }

            __GetMoney(RawIndex);
        }

        /// <summary>
        /// Thresholds: below 33.3 gives 20, below 66.6 gives 30, anything else gives 50; for
        /// example a draw of 50.0 gives 30. Adding gold through DataManager also fires the
        /// money-change callback that updates m_txtMoney.
        /// </summary>
        void __GetMoney(int index)
        {
            m_listRawShow[index].gameObject.SetActive(true);
            float random = UnityEngine.Random.Range(0,100f);
            int a = 0;
            if (random < 33.3)
            {
                a = 20;
            }
            else if (random < 66.6f)
            {
                a = 30;
            }
            else
            {
                a = 50;
            }

            //加钻石
            DataManager.Instance.IncomeExpensesMoney(a);

            //飞钻石效果开始
            Text txt = m_listRawShow[index].transform.Find("Text").GetComponent<Text>();
            if (txt != null)
            {
                txt.gameObject.SetActive(true);
                txt.text = a.ToString();
            }

            // Takes a diamond from the "UIPool" pool and flies it from the show slot to the money
            // text.
            Transform diamond = PoolManager.Pools["UIPool"].Spawn("HD_Diamond");
            diamond.localPosition = m_listRawShow[index].transform.position;
            diamond.GetComponent<HD_FlyCtrl>().Fly(m_listRawShow[index].transform.position, m_txtMoney.transform.position);
        }

        /// <summary>
        /// Awards the first "0" flag in index order. It marks the flag in memory, saves the whole
        /// list, and shows the skin in both the prize popup and the show slot. Returns false when
        /// every flag is "1".
        /// </summary>
        bool __RaffleKnife(int RawIndex)
        {
            for (int i = 0; i < m_listHasKnife.Length; i++)
            {
                if (m_listHasKnife[i] == "0")
                {
                    m_listHasKnife[i] = "1";
                    Texture texture = ToolsManager.Instance.ResourcesLoadTexture("ShopImage/box_jz" + i);

                    //设置奖励界面奖励
                    m_objThePrize.SetActive(true);
                    m_rawThePrize.texture = texture;

                    //设置展示界面奖励
                    m_listRawShow[RawIndex].gameObject.SetActive(true);
                    m_listRawShow[RawIndex].texture = texture;

                    //保存数据
                    __SaveData(m_listHasKnife, "HasKnifeType");
                    ToolsManager.Instance.PlayAudio(2);
                    
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same as __RaffleKnife, for tails under "HasTailType".
        /// </summary>
        bool __RaffleTail(int RawIndex)
        {
            for (int i = 0; i < m_listHasTail.Length; i++)
            {
                if (m_listHasTail[i] == "0")
                {
                    m_listHasTail[i] = "1";
                    Texture texture = ToolsManager.Instance.ResourcesLoadTexture("ShopImage/box_tw" + i);

                    //设置奖励界面奖励
                    m_objThePrize.SetActive(true);
                    m_rawThePrize.texture = texture;

                    //设置展示界面奖励
                    m_listRawShow[RawIndex].gameObject.SetActive(true);
                    m_listRawShow[RawIndex].texture = texture;

                    //保存数据
                    __SaveData(m_listHasTail, "HasTailType");
                    ToolsManager.Instance.PlayAudio(2);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reverses the Split in __GetKnifeData and __GetTailData; for example ["1","0","1"]
        /// becomes "1,0,1". A null or empty array leaves the key unchanged.
        /// </summary>
        void __SaveData(string[] strs,string key)
        {
            if (strs == null || strs.Length == 0)
            {
                return;
            }

            string str = "";
            for (int i = 0; i < strs.Length; i++)
            {
                if (i == 0)
                {
                    str += strs[i];
                }
                else
                {
                    str += "," + strs[i];
                }
            }

            PlayerPrefs.SetString(key, str);
        }

        /// <summary>
        /// Removes the listeners added in _AddEvent and the money subscription.
        /// </summary>
        protected override void _RemoveAtAll()
        {
            m_btnBack.onClick.RemoveListener(__OnBack);
            m_btnGet.onClick.RemoveListener(__OnGet);
            m_btnContinue.onClick.RemoveListener(__OnContinue);
            DataManager.Instance.UnregisterMoneyChange(__OnMoneyChange);

        }
        protected override void _OnDestroy()
        {
            base._OnDestroy();
        }
    }
}
