/*
 * Runs a number-pick lottery panel. The player toggles numbered grid buttons, and each pick spends
 * one stored draw count; pulling the lever then draws three balls and, after a delay, offers a
 * cash amount and a voucher amount to claim into the shared HD_DataManager data. _OnInit caches
 * the UI nodes and drum children and registers a per-frame update, and _AddEvent wires the
 * buttons, so _OnInit must run first. While a draw runs, isZhuan blocks both a new draw and
 * closing the panel. Claiming adds the rewards, saves and clears the picks, while destroying the
 * panel refunds any picks still held.
 */
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    public partial class PanelYaoJiang_HD : BasePanel
    {
        /// <summary>
        /// Shared persisted data: the draw count, both balances and the first-time flag this panel
        /// reads and changes all live here, and each change is followed by SaveByJson.
        /// </summary>
        private HD_JsonData hd_JsonData;
        #region
        private GameObject m_objPanel;
        private GameObject m_objPanel_Anim;
        private Button btnClose;
        private Button btnYaoJiang;
        private Button btnCloseTip, btnTip;
        private Button btnAddCount;
        private Button btnADLing;
        private Button btnLing;
        private Button btnTX;
        private Button btnAddCount_2;
        private Button btnCloseAdd;
        private Button btnWithdraw;
        private Button btnYaoGan;

        private GameObject Panel_Tip, Panel_Jiang,Panel_AddCount,Panel_New;

        private Transform btnGrids;
        private Transform imgTXBg;
        private Transform imgXJBg;
        private Transform imgHDBg;
        private Transform imgXJTX;

        private Text txtCount, txtXJ, txtHD, txtAward_1, txtAward_2, txtAward_3, txtMyNum,txtAwardCount,txtMoney,txtMoneyQuan;
        /// <summary>
        /// Matches in the current draw, from 0 to 2, because only the first two balls can ever come
        /// from the picked numbers; it selects both reward tiers.
        /// </summary>
        private int awardCount;
        /// <summary>
        /// Voucher reward of the last draw, kept until claimed so the claim can add it once or
        /// doubled.
        /// </summary>
        private int moneyQuan;
        /// <summary>
        /// Cash reward of the last draw, kept until claimed; a value of zero hides the cash result
        /// and skips the cash fly effect.
        /// </summary>
        private double money;
        #endregion

        #region AwardInfo
        private string myNum;
        private Text m_panelAnimTxt1;//指定的动画改变
        private Text m_panelAnimTxt2;//指定的动画改变
        private Text m_panelAnimTxt3;//指定的动画改变
        private List<Button> btnNums = new List<Button>();
        /// <summary>
        /// Zero-based grid indices the player picked, shown to the player as index + 1; each entry
        /// has already been paid for with one draw count.
        /// </summary>
        private List<int> chooseNumList = new List<int>();
        /// <summary>
        /// Rebuilt at every draw as the indices 0 to 11 that are not picked, so balls drawn from it
        /// can never match.
        /// </summary>
        private List<int> noChooseNumList = new List<int>();
        private Transform zhuan_1;
        private Transform zhuan_2;
        private Transform zhuan_3;
        /// <summary>
        /// True from the lever pull until the delayed result callback; it blocks a second draw and
        /// closing, and turns on the drum visibility pass in __Update.
        /// </summary>
        private bool isZhuan = false;
        /// <summary>
        /// Zero-based indices of the three drawn balls, read again by the delayed result callback.
        /// </summary>
        int num_1 = 0, num_2 = 0, num_3 = 0;
        int rotate_1 = 0, rotate_2 = 0, rotate_3 = 0;
        /// <summary>
        /// Children of all three drums, filled once in _OnInit and toggled by __Update.
        /// </summary>
        private List<Transform> zhuanObjs = new List<Transform>();
        #endregion
        public PanelYaoJiang_HD()
        {
            ABpath("Panel_HD/PanelYaoJiang_HD");
        }
        protected override void _OnInit()
        {
            hd_JsonData = Singleton<HD_DataManager>.Instance.data;
            #region
            m_objPanel = m_myTran.Find("Panel").gameObject;
            m_objPanel_Anim = m_myTran.Find("Panel_Anim").gameObject;
            m_panelAnimTxt1 =
                m_myTran.Find("Panel_Anim/FMachine/BallGroup/ShowBall1/Text").GetComponent<Text>();
            m_panelAnimTxt2 =
                m_myTran.Find("Panel_Anim/FMachine/BallGroup/ShowBall2/Text").GetComponent<Text>();
            m_panelAnimTxt3 =
                m_myTran.Find("Panel_Anim/FMachine/BallGroup/ShowBall3/Text").GetComponent<Text>();
            btnClose = m_myTran.Find("Panel/btnClose").GetComponent<Button>();
            btnYaoJiang = m_myTran.Find("Panel/imgBg/btnYaoJiang").GetComponent<Button>();
            btnAddCount = m_myTran.Find("Panel/imgBg/btnAddCount").GetComponent<Button>();
            zhuan_1 = m_myTran.Find("Panel/imgBg/imgBan/Image_1/zhuan_1");
            zhuan_2 = m_myTran.Find("Panel/imgBg/imgBan/Image_2/zhuan_2");
            zhuan_3 = m_myTran.Find("Panel/imgBg/imgBan/Image_3/zhuan_3");


            txtMoneyQuan = m_myTran.Find("Panel/imgTXBg/txtMoneyQuan").GetComponent<Text>();
            btnWithdraw = m_myTran.Find("Panel/imgTXBg/btnWithdraw").GetComponent<Button>();
            imgTXBg = m_myTran.Find("Panel/imgTXBg");
            imgXJBg= m_myTran.Find("Panel_Jiang/imgBg/CenterBG/imgXJBg");
            imgHDBg= m_myTran.Find("Panel_Jiang/imgBg/CenterBG/imgHDBg");
            imgXJTX = m_myTran.Find("Panel/imgDi/Image");

            btnTip = m_myTran.Find("Panel/imgBg/imgBan/btnTip").GetComponent<Button>();
            Panel_Tip = m_myTran.Find("Panel_Tip").gameObject;
            Panel_New = m_myTran.Find("Panel_New").gameObject;
            Panel_Jiang = m_myTran.Find("Panel_Jiang").gameObject;
            btnCloseTip = m_myTran.Find("Panel_Tip/btnCloseTip").GetComponent<Button>();
            btnGrids = m_myTran.Find("Panel/imgBg/btnGrids");
            txtCount = m_myTran.Find("Panel/imgBg/txtCount").GetComponent<Text>();
            txtXJ = m_myTran.Find("Panel_Jiang/imgBg/CenterBG/imgXJBg/txtXJ").GetComponent<Text>();
            txtHD = m_myTran.Find("Panel_Jiang/imgBg/CenterBG/imgHDBg/txtHD").GetComponent<Text>();
            btnADLing = m_myTran.Find("Panel_Jiang/imgBg/btnADLing").GetComponent<Button>();
            btnYaoGan = m_myTran.Find("Panel/imgBg/btnYaoGan").GetComponent<Button>();
            btnLing = m_myTran.Find("Panel_Jiang/imgBg/btnLing").GetComponent<Button>();
            txtAward_1 = m_myTran.Find("Panel_Jiang/imgBg/txtAward_1").GetComponent<Text>();
            txtAward_2 = m_myTran.Find("Panel_Jiang/imgBg/txtAward_2").GetComponent<Text>();
            txtAward_3 = m_myTran.Find("Panel_Jiang/imgBg/txtAward_3").GetComponent<Text>();
            txtMyNum = m_myTran.Find("Panel_Jiang/imgBg/txtMyNum").GetComponent<Text>();
            txtAwardCount = m_myTran.Find("Panel_Jiang/imgBg/txtAwardCount").GetComponent<Text>();
            txtMoney = m_myTran.Find("Panel/imgDi/txtMoney").GetComponent<Text>();

            btnTX = m_myTran.Find("Panel/imgDi/btnTX").GetComponent<Button>();
            btnAddCount_2= m_myTran.Find("Panel_AddCount/Image/btnAddCount_2").GetComponent<Button>();
            btnCloseAdd= m_myTran.Find("Panel_AddCount/btnCloseAdd").GetComponent<Button>();
            Panel_AddCount = m_myTran.Find("Panel_AddCount").gameObject;


            // Collects the children of all three drums into one list so __Update can handle them
            // in a single loop.
            for (int i = 0; i < zhuan_1.childCount; i++)
            {
                zhuanObjs.Add(zhuan_1.GetChild(i));
            }
            for (int i = 0; i < zhuan_2.childCount; i++)
            {
                zhuanObjs.Add(zhuan_2.GetChild(i));
            }
            for (int i = 0; i < zhuan_3.childCount; i++)
            {
                zhuanObjs.Add(zhuan_3.GetChild(i));
            }

            // First-time guide: the first child stays visible until the first number click swaps
            // it for the second, and the first draw then hides that and clears the saved flag.
            if (hd_JsonData.isNewYaoJiang)
            {
                Panel_New.SetActive(true);
                Panel_New.transform.GetChild(0).gameObject.SetActive(true);
                Panel_New.transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                Panel_New.SetActive(false);
            }

            // Paired with UnregisterUpdate in _RemoveAtAll; the count and balance texts are
            // refreshed every frame rather than on each change.
            MainManager.Instance.RegisterUpdate(__Update);
            #endregion
        }

        protected override void _AddEvent()
        {
            #region
            btnYaoJiang.onClick.AddListener(__BtnYaoJiang);
            btnYaoGan.onClick.AddListener(__BtnYaoJiang);
            btnClose.onClick.AddListener(__BtnClose);
            btnTip.onClick.AddListener(__BtnTip);
            btnCloseTip.onClick.AddListener(__BtnCloseTip);
            btnAddCount.onClick.AddListener(__BtnADAddCount);
            // This button also closes the prompt that __BtnNum opens when no counts are left.
            btnAddCount_2.onClick.AddListener(()=> { __BtnADAddCount(); Panel_AddCount.SetActive(false); });
            btnADLing.onClick.AddListener(__BtnADLingAward);
            btnCloseAdd.onClick.AddListener(()=> { ToolsManager.Instance.PlayAudio((int)AudioClas.UI, false); Panel_AddCount.SetActive(false); });
            btnLing.onClick.AddListener(()=> { __BtnLingAward(); });
            btnTX.onClick.AddListener(() => { ToolsManager.Instance.PlayAudio((int)AudioClas.UI, false);   PathologicalGames.PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(9); });
            // Buttons are stored in child order, so a button's position in btnNums is the index
            // __BtnNum records. btn is declared inside the loop body, so each lambda captures its
            // own button.
            for (int i = 0; i < btnGrids.childCount; i++)
            {
                Button btn = btnGrids.GetChild(i).GetComponent<Button>();
                btnNums.Add(btn);
                btn.onClick.AddListener(() => { __BtnNum(btn); });
            }
            btnWithdraw.onClick.AddListener(() => {
                ToolsManager.Instance.PlayAudio((int)AudioClas.UI, false);
                UIManager.Instance.ShowPanel<PanelWithdraw_HD>(panelLevel.Normal); });
            #endregion
        }
        /// <summary>
        /// Claims the rewards held from the last draw; isDouble is true only from the ad reward
        /// callback. After both balances are added and saved, __ResBtnsInfo clears the picks
        /// without a refund, which is what finally consumes the counts spent while picking.
        /// </summary>
        private void __BtnLingAward(bool isDouble= false)
        {
            ToolsManager.Instance.PlayAudio((int)AudioClas.UI, false);
            if (isDouble) {
                hd_JsonData.money_yaojiang += money * 2;
                hd_JsonData.moneyQuan += moneyQuan * 2;
            }else
            {
                hd_JsonData.money_yaojiang += money;
                hd_JsonData.moneyQuan += moneyQuan;
            }
            Singleton<HD_DataManager>.Instance.SaveByJson();
            // The voucher fly effect plays on every claim, because GetHDCount never returns zero,
            // while the cash fly effect plays only when money > 0.
            PathologicalGames.PoolManager.Pools["UIPool"].Spawn("HD_Fly").GetComponent<HD_FlyCtrl>().Fly(imgHDBg.transform.position, imgTXBg.position);
            if (money>0)
            {
                var y = PathologicalGames.PoolManager.Pools["UIPool"].Spawn("XJ_Fly");
                Money_FlyCtrl flyCtrl = y.GetComponent<Money_FlyCtrl>();
                y.GetComponent<Money_FlyCtrl>().Fly(imgXJBg.transform.position, imgXJTX.position);
            }
            Panel_Jiang.SetActive(false);

            __ResBtnsInfo();

        }

        /// <summary>
        /// Handles both the draw button and the lever. It spends no count itself, because each pick
        /// was paid for in __BtnNum. It picks all three numbers at once, shows the animation, and
        /// leaves the rewards to a callback that runs seven seconds later.
        /// </summary>
        private void __BtnYaoJiang()
        {

            // First draw after the guide: hides its second step and saves the cleared flag so the
            // guide does not show again.
            if (Panel_New.transform.GetChild(1).gameObject.activeSelf)
            {
                Panel_New.transform.GetChild(1).gameObject.SetActive(false);
                hd_JsonData.isNewYaoJiang = false;
                Singleton<HD_DataManager>.Instance.SaveByJson();
            }

            if (hd_JsonData.yaoJiangCount < 0) return;
            // A draw with no picks shows tip 8, and a draw while one is running shows tip 7;
            // neither changes any state.
            if (chooseNumList.Count == 0)
            {
                PathologicalGames.PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(8);
                return;
            }
            if (isZhuan)
            {
                PathologicalGames.PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(7);
                return;
            }
            isZhuan = true;
            awardCount = 0;

            // Tilts the lever by -120 degrees on the world X axis, then adds +120 when that
            // finishes, so the lever ends at its starting angle.
            btnYaoGan.transform.DORotate(new Vector3(-120f, 0f, 0f), 0.2f, RotateMode.WorldAxisAdd).OnComplete(()=> {
                btnYaoGan.transform.DORotate(new Vector3(120, 0, 0), 0.2f, RotateMode.WorldAxisAdd);

            });

            ToolsManager.Instance.PlayAudio((int)AudioClas.YaoJiangChoose, false);
            Singleton<HD_DataManager>.Instance.UpdateTask((int)TaskEnum.GetXJ);
            Singleton<HD_DataManager>.Instance.AddWithdrawReq(3);
            myNum = "";
            noChooseNumList.Clear();
            // Rebuilds the unpicked pool from the 12 grid indices on every draw, since the picks
            // may have changed.
            for (int i = 0; i < 12; i++)
            {
                noChooseNumList.Add(i);
            }
            for (int i = 0; i < chooseNumList.Count; i++)
            {
                noChooseNumList.Remove(chooseNumList[i]);
            }
            // Once the stored cash reaches 29, the first two balls also come from unpicked
            // numbers, so awardCount stays 0 and only the zero-match voucher reward is paid.
            if (hd_JsonData.money_yaojiang >= 29)
            {
                num_1 = noChooseNumList[UnityEngine.Random.Range(0, noChooseNumList.Count)];
                num_2 = noChooseNumList[UnityEngine.Random.Range(0, noChooseNumList.Count)];
            }
            else
            {
                // Range(1, 101) yields 1 to 100, so the first ball matches with 20% per pick: 60%
                // with 3 picks, and 100% with 5. Both matching balls may land on the same picked
                // number and still count as two matches.
                if (UnityEngine.Random.Range(1, 101) <= 20 * chooseNumList.Count)
                {
                    num_1 = chooseNumList[UnityEngine.Random.Range(0, chooseNumList.Count)];
                    awardCount++;
                }
                else
                {
                    num_1 = noChooseNumList[UnityEngine.Random.Range(0, noChooseNumList.Count)];
                }
                // The second ball uses 5% per pick, for example 25% with 5 picks, and is rolled
                // independently of the first.
                if (UnityEngine.Random.Range(1, 101) <= 5 * chooseNumList.Count)
                {
                    num_2 = chooseNumList[UnityEngine.Random.Range(0, chooseNumList.Count)];
                    awardCount++;
                }
                else
                {
                    num_2 = noChooseNumList[UnityEngine.Random.Range(0, noChooseNumList.Count)];
                }
            }

            // The third ball is always unpicked, so it never adds to awardCount.
            num_3 = noChooseNumList[UnityEngine.Random.Range(0, noChooseNumList.Count)];

            m_objPanel_Anim.SetActive(true);
            // The animation balls show the one-based labels, the same ones the grid uses.
            m_panelAnimTxt1.text = (num_1 + 1).ToString();
            m_panelAnimTxt2.text = (num_2 + 1).ToString();
            m_panelAnimTxt3.text = (num_3 + 1).ToString();

            ToolsManager.Instance.PlayAudio((int)AudioClas.YaoJiangMachine, false);
            // The ball sound plays at 3.5 s, halfway to the result at 7 s.
            ToolsManager.Instance.DelayCall(3.5f, () => {
                ToolsManager.Instance.PlayAudio((int)AudioClas.YaoJiangBall, false);
            });

            // Only this callback resets isZhuan, so closing and a new draw stay blocked for the
            // full 7 seconds.
            ToolsManager.Instance.DelayCall(7f, () => {
                ToolsManager.Instance.PlayAudio((int)AudioClas.YaoJiangCancle, false);

                // The rewards are computed here rather than at the pull, and GetXJCount also
                // reports task progress as a side effect.
                moneyQuan = GetHDCount(awardCount);
                money = GetXJCount(awardCount);
                isZhuan = false;
                Panel_Jiang.SetActive(true);
                m_objPanel_Anim.SetActive(false);

                txtAward_1.text = (num_1 + 1).ToString();
                txtAward_2.text = (num_2 + 1).ToString();
                txtAward_3.text = (num_3 + 1).ToString();
                txtMyNum.text = myNum;
                txtAwardCount.text = awardCount + "";
                txtXJ.text = money + "";
                txtHD.text = moneyQuan + "";
                // Each result background is hidden when its amount is zero; cash is zero whenever
                // awardCount is 0.
                imgXJBg.gameObject.SetActive(money > 0);
                imgHDBg.gameObject.SetActive(moneyQuan > 0);


                // Replaces the text with the picks as a comma list; for example, indices [0, 4, 9]
                // become "1,5,10".
                if (chooseNumList != null && chooseNumList.Count > 0)
                {
                    string txt = "";
                    for (int i = 0; i < chooseNumList.Count; i++)
                    {
                        if (i == 0)
                        {
                            txt += (chooseNumList[i] + 1).ToString();
                        }
                        else
                        {
                            txt = txt + "," + (chooseNumList[i] + 1).ToString();
                        }
                    }
                    txtMyNum.text = txt;
                }
            });

        }

        /// <summary>
        /// Cash tier. Zero matches pays nothing and reports no task. One or two matches report
        /// their task, then take a float from a band that shrinks as money_yaojiang grows (up to
        /// 15, up to 25, above 25), rounded to one decimal through the "f1" string. For example, 2
        /// matches with money_yaojiang 20 uses Range(0.5, 1.1); a roll of 0.87 becomes "0.9" and
        /// then 0.9.
        /// </summary>
        private double GetXJCount(int _awardCount)
        {
            if (_awardCount == 0) return 0;
            if (_awardCount == 1)
            {
                Singleton<HD_DataManager>.Instance.UpdateTask((int)TaskEnum.GetCount1Money);
                if (hd_JsonData.money_yaojiang <= 15)
                {
                    return Convert.ToDouble(UnityEngine.Random.Range(0.5f, 1.1f).ToString("f1"));
                }
                else if (hd_JsonData.money_yaojiang > 15 && hd_JsonData.money_yaojiang <= 25)
                {
                    return Convert.ToDouble(UnityEngine.Random.Range(0.2f, 0.6f).ToString("f1"));
                }
                else
                {
                    return Convert.ToDouble(UnityEngine.Random.Range(0.1f, 0.3f).ToString("f1"));
                }
            }
            Singleton<HD_DataManager>.Instance.UpdateTask((int)TaskEnum.GetCount2Money);
            if (hd_JsonData.money_yaojiang <= 15)
            {
                return Convert.ToDouble(UnityEngine.Random.Range(1f, 1.6f).ToString("f1"));
            }
            else if (hd_JsonData.money_yaojiang > 15 && hd_JsonData.money_yaojiang <= 25)
            {
                return Convert.ToDouble(UnityEngine.Random.Range(0.5f, 1.1f).ToString("f1"));
            }
            else
            {
                return Convert.ToDouble(UnityEngine.Random.Range(0.2f, 0.6f).ToString("f1"));
            }
        }
        /// <summary>
        /// Voucher tier. The integer Range excludes its upper bound, so zero matches give 30 to 50,
        /// one match 100 to 300, and two matches 300 to 600.
        /// </summary>
        private int GetHDCount(int _awardCount)
        {
            if (_awardCount == 0)
            {
                return UnityEngine.Random.Range(30, 51);
            }
            if (_awardCount == 1)
            {
                return UnityEngine.Random.Range(100, 301);
            }
            return UnityEngine.Random.Range(300, 601);
        }

        /// <summary>
        /// Runs every frame. While a draw runs, each drum child is shown only while its world z
        /// lies strictly between -1 and 0.4, and is scaled to zero otherwise. Only exact zero or
        /// one scales are switched, so other scales are left alone; after the draw the children
        /// keep their last state.
        /// </summary>
        private void __Update()
        {
            txtCount.text = "当前次数:" + hd_JsonData.yaoJiangCount + "次";
            txtMoney.text = hd_JsonData.money_yaojiang + "";
            txtMoneyQuan.text = hd_JsonData.moneyQuan + "";
            if (isZhuan)
            {
                for (int i = 0; i < zhuanObjs.Count; i++)
                {
                    if (-1 < zhuanObjs[i].position.z && zhuanObjs[i].position.z < 0.4f)
                    {
                        if (zhuanObjs[i].localScale == Vector3.zero)
                        {
                            zhuanObjs[i].localScale = Vector3.one;
                        }
                    }
                    else
                    {
                        if (zhuanObjs[i].localScale == Vector3.one)
                        {
                            zhuanObjs[i].localScale = Vector3.zero;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds three draw counts and saves; it is called only from the ad reward callback.
        /// </summary>
        private void AddCount()
        {

            hd_JsonData.yaoJiangCount += 3;
            Singleton<HD_DataManager>.Instance.SaveByJson();

        }

        /// <summary>
        /// Hides each button's second child, which is the picked marker, and empties the picks
        /// without a refund.
        /// </summary>
        private void __ResBtnsInfo()
        {
            for (int i = 0; i < btnNums.Count; i++)
            {
                if (btnNums[i].transform.GetChild(1).gameObject.activeSelf)
                {
                    btnNums[i].transform.GetChild(1).gameObject.SetActive(false);
                }
            }
            chooseNumList.Clear();
        }
        /// <summary>
        /// Toggles one grid number, found by reference in btnNums. Deselecting refunds one count.
        /// Selecting needs fewer than five picks, since Count &lt;= 4 still allows the fifth, and
        /// at least one count; with no counts left it opens the add-count prompt instead. With five
        /// picks already, it shows tip 6. Each change is saved at once.
        /// </summary>
        private void __BtnNum(Button btn)
        {
            ToolsManager.Instance.PlayAudio((int)AudioClas.YaoJiangChoose, false);
            if (Panel_New.transform.GetChild(0).gameObject.activeSelf)
            {
                Panel_New.transform.GetChild(0).gameObject.SetActive(false);
                Panel_New.transform.GetChild(1).gameObject.SetActive(true);
            }
            for (int i = 0; i < btnNums.Count; i++)
            {
                if (btnNums[i] == btn)
                {
                    if (btn.transform.GetChild(1).gameObject.activeSelf)
                    {
                        btn.transform.GetChild(1).gameObject.SetActive(false);
                        chooseNumList.Remove(i);
                        hd_JsonData.yaoJiangCount += 1;
                        Singleton<HD_DataManager>.Instance.SaveByJson();
                    }
                    else
                    {
                        if (chooseNumList.Count <= 4)
                        {

                            if (hd_JsonData.yaoJiangCount > 0)
                            {
                                btn.transform.GetChild(1).gameObject.SetActive(true);

                                chooseNumList.Add(i);
                                hd_JsonData.yaoJiangCount -= 1;
                                Singleton<HD_DataManager>.Instance.SaveByJson();
                            }
                            else
                            {
                                Panel_AddCount.SetActive(true);
                            }
                        }
                        else
                        {
                            PathologicalGames.PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(6);
                            Debug.Log("每次最多选择五个数字");
                        }
                    }
                    break;
                }
            }

            
        }
        /* 关闭帮助 */
        private void __BtnCloseTip()
        {
            ToolsManager.Instance.PlayAudio((int)AudioClas.UI, false);
            Panel_Tip.SetActive(false);
        }
        /* 打开帮助 */
        private void __BtnTip()
        {
            ToolsManager.Instance.PlayAudio((int)AudioClas.UI, false);
            Panel_Tip.SetActive(true);
        }

        /// <summary>
        /// Closing is refused with tip 7 while a draw runs, so the delayed result callback never
        /// updates a hidden panel.
        /// </summary>
        private void __BtnClose()
        {
            ToolsManager.Instance.PlayAudio((int)AudioClas.UI, false);
            if (isZhuan)
            {
                PathologicalGames.PoolManager.Pools["UIPool"].Spawn("Tip").GetComponent<UITipCol>().TxtId(7);
                Debug.Log("正在进行中");
                return;
            }
            __CloseSelf();
        }
        private void __CloseSelf()
        {
            UIManager.Instance.HidePanel<PanelYaoJiang_HD>();
        }



        /// <summary>
        /// Removes the per-frame callback registered in _OnInit.
        /// </summary>
        protected override void _RemoveAtAll()
        {
            MainManager.Instance.UnregisterUpdate(__Update);
        }
        /// <summary>
        /// Refunds picks that were never drawn or claimed; for example, closing with 3 picks held
        /// returns 3 counts before the base teardown.
        /// </summary>
        protected override void _OnDestroy()
        {
            if(chooseNumList.Count > 0)
            {
                hd_JsonData.yaoJiangCount += chooseNumList.Count;
                Singleton<HD_DataManager>.Instance.SaveByJson();
            }
            base._OnDestroy();
        }
        /// <summary>
        /// Ad callback: only when the reward is granted does it log the event and claim doubled
        /// rewards.
        /// </summary>
        void OnDoubleAwardAdResult(bool isReward)
        {
            if (isReward)
            {
                welvabex.LyAnalytics.eventNum("yj_Double");
                __BtnLingAward(true);
            }
        }
        /// <summary>
        /// Ad callback: only when the reward is granted does it log the event and add three draw
        /// counts.
        /// </summary>
        void OnAddCountAdResult(bool isReward)
        {
            if(isReward)
            {
                welvabex.LyAnalytics.eventNum("yj_second");
                AddCount();
            }
        }
    }

}
