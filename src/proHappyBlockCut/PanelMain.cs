/*
 * Drives the main menu: _OnInit finds each widget by its path under "panel", then fills the level
 * strip, the gold text and the two promotion buttons. _AddEvent wires the buttons and subscribes
 * to money changes, and it relies on the fields _OnInit has already found. The level strip shows
 * three level numbers around the saved "CurLevel" key, with a highlight marker and a fill bar. The
 * sound switches store "true" or "false" strings under "BGSoundSwitch" and "FMouseSwitch", the
 * same keys PanelSetting uses. Start shows PanelGame and PanelTryOut, then hides this panel.
 */
using DG.Tweening;
using lygame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace proHappyBlockCut {
    public class PanelMain : BasePanel {
        GameObject m_panel;
        GameObject m_pageSet;
        /// <summary>
        /// The highlight markers are the children of "panel/currentLvtip" in sibling order.
        /// __RefreshLevel indexes 0 to 2, so there must be at least three of them.
        /// </summary>
        List<GameObject> m_currentLvtip;

        Button m_btnStart, m_btnSetting, m_btnMusic, m_btnVibration, m_btnSkin,m_btnByAd;

        Text m_txtMoney;
        Text m_txtLv0, m_txtLv1, m_txtLv2;
        Image m_imgLvSld;

        bool m_isPlatform; // 是否是平台登录

        Button m_btnProtocol, m_btnPrivacy, m_btnFeedBack;//用户协议，隐私策略，用户反馈
        Button m_btnpromo1,m_btnpromo2;//导流按钮
        /// <summary>
        /// __CheckSDKButtonStatus refills these. A null value means that slot has no promotion, and
        /// its button is hidden.
        /// </summary>
        IPromoteAppData iPromoteAppData_1,iPromoteAppData_2;
        /// <summary>
        /// Lets callers outside this panel rebuild the level strip from the saved level.
        /// </summary>
        public void RefreshLevel() {
            __RefreshLevel();
        }

        public void UpdateMoneyTxt() {
            __UpdateMoneyTxt();
        }
        #region Award exp

        /// <summary>
        /// Gives the base class this panel's asset path before any init runs.
        /// </summary>
        public PanelMain() {
            ABpath("Panel/PanelMain");
        }

        /// <summary>
        /// Transform.Find returns null for a missing path, so each path below must exist in the
        /// asset or the chained call throws. The refresh calls come last because they read the
        /// fields found here.
        /// </summary>
        protected override void _OnInit() {
            m_panel = m_myTran.Find("panel").gameObject;
            m_pageSet = m_myTran.Find("panel/pageSet").gameObject;
            m_currentLvtip = new List<GameObject>();
            // Enumerating a Transform yields its direct children in hierarchy order, so list index
            // matches sibling index.
            foreach (Transform tip in m_myTran.Find("panel/currentLvtip")) {
                m_currentLvtip.Add(tip.gameObject);
            }
            m_btnStart = m_myTran.Find("panel/btnStart").GetComponent<Button>();
            m_btnSetting = m_myTran.Find("panel/btnSetting").GetComponent<Button>();
            m_btnMusic = m_myTran.Find("panel/pageSet/btnMusic").GetComponent<Button>();
            m_btnVibration = m_myTran.Find("panel/pageSet/btnVibration").GetComponent<Button>();
            m_btnSkin = m_myTran.Find("panel/btnSkin").GetComponent<Button>();
            m_btnByAd = m_myTran.Find("panel/btnByAd").GetComponent<Button>();
            m_txtMoney = m_myTran.Find("panel/txtMoney").GetComponent<Text>();
            m_txtLv0 = m_myTran.Find("panel/txtLv0").GetComponent<Text>();
            m_txtLv1 = m_myTran.Find("panel/txtLv1").GetComponent<Text>();
            m_txtLv2 = m_myTran.Find("panel/txtLv2").GetComponent<Text>();
            m_imgLvSld = m_myTran.Find("panel/imgLvSld").GetComponent<Image>();
            m_btnProtocol = m_myTran.Find("panel/btnProtocol").GetComponent<Button>();
            m_btnPrivacy = m_myTran.Find("panel/btnPrivacy").GetComponent<Button>();
            m_btnFeedBack = m_myTran.Find("panel/btnFeedBack").GetComponent<Button>();
            m_btnpromo1 = m_myTran.Find("panel/btnpromo1").GetComponent<Button>();
            m_btnpromo2 = m_myTran.Find("panel/btnpromo2").GetComponent<Button>();
            __RefreshLevel();
            __UpdateMoneyTxt();
            __CheckSDKButtonStatus();
        }

        /// <summary>
        /// The money subscription made here is undone by the matching unregister in _RemoveAtAll.
        /// </summary>
        protected override void _AddEvent() {
            base._AddEvent();
            m_btnProtocol.onClick.AddListener(__OpenUserProtocol);
            m_btnPrivacy.onClick.AddListener(__OpenPrivacyPolicy);
            m_btnFeedBack.onClick.AddListener(__OpenFeedBackPanel);
            m_btnStart.onClick.AddListener(__StartGame);
            m_btnSetting.onClick.AddListener(__OpenSetPage);
            m_btnMusic.onClick.AddListener(__MusicCol);
            m_btnVibration.onClick.AddListener(__SFXCol);
            m_btnSkin.onClick.AddListener(__OpenPanelSkin);
            m_btnpromo1.onClick.AddListener(__Promo1);
            m_btnpromo2.onClick.AddListener(__Promo2);
            DataManager.Instance.RegisterMoneyChange(__MoneyChange);
            #region 观看视频获取金币
            m_btnByAd.onClick.AddListener(__OnAddMoneyAD);
            #endregion
        }
        #region 观看视频获取金币
        /// <summary>
        /// Plays a rewarded video. The first callback adds 500 gold when the reward is granted. The
        /// second callback reports whether an ad could play: on failure it shows a toast, and on
        /// success it disables the button, which nothing in this panel re-enables.
        /// </summary>
        private void __OnAddMoneyAD()
        {
            LyGames.playRewardVideoAd("商店界面-获取金币",(isReward)=>{
                if (isReward)
                {
                    DataManager.Instance.IncomeExpensesMoney(500);
                }
            },(isSucces)=>{
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
                else
                {
                    m_btnByAd.interactable = false;
                }
            });;
        }
        #endregion
        /// <summary>
        /// Receives the already formatted money string from DataManager. The null check covers a
        /// call that comes before _OnInit has found the text.
        /// </summary>
        private void __MoneyChange(string obj) {
            if (m_txtMoney != null)
                m_txtMoney.text = obj;
        }

        protected override void _OnShow() {
            base._OnShow();
            // Sets the shared game state to Stop each time the menu is shown.
            MainManager.Instance.State = GameState.Stop;
        }

        //刷新关卡显示
        void __RefreshLevel() {
            // The saved level is zero-based, and a missing key reads as 0, so lv is the 1-based
            // level. Levels are grouped in threes, and lv % 3 picks the slot: 1 is the first, 2
            // the middle, 0 the last. For example, CurLevel 6 gives lv 7, and 7 % 3 = 1, so the
            // labels are 7, 8, 9 with the first marker on.
            int lv = PlayerPrefs.GetInt("CurLevel") + 1;
            // Levels 1 to 3 use fixed labels, and the marker index is lv - 1.
            if (lv < 4) {
                m_txtLv0.text = "1";
                m_txtLv1.text = "2";
                m_txtLv2.text = "3";
                for (int i = 0; i < 3; i++) {
                    if (lv - 1 == i) {
                        m_currentLvtip[i].SetActive(true);
                    } else {
                        m_currentLvtip[i].SetActive(false);
                    }
                }

                // The fill marks the slot inside the window: 0 for the first, 0.5 for the middle,
                // 1.0 for the last.
                if (lv == 1) {
                    m_imgLvSld.fillAmount = 0.0f;
                } else if (lv == 2) {
                    m_imgLvSld.fillAmount = 0.5f;
                } else {
                    m_imgLvSld.fillAmount = 1.0f;
                }
            } else {
                // For example, lv 8 gives 8 % 3 = 2, so the labels are 7, 8, 9 with the middle
                // marker on and fill 0.5. lv 9 gives the same labels with the last marker and fill
                // 1.0.
                if (lv % 3 == 1) {
                    m_txtLv0.text = lv.ToString();
                    m_txtLv1.text = (lv + 1).ToString();
                    m_txtLv2.text = (lv + 2).ToString();

                    // A marker is switched only when its state differs, and in each branch exactly
                    // one marker ends up on.
                    if (m_currentLvtip[0].activeSelf == false) {
                        m_currentLvtip[0].SetActive(true);
                    }
                    if (m_currentLvtip[1].activeSelf == true) {
                        m_currentLvtip[1].SetActive(false);
                    }
                    if (m_currentLvtip[2].activeSelf == true) {
                        m_currentLvtip[2].SetActive(false);
                    }
                    m_imgLvSld.fillAmount = 0.0f;
                } else if (lv % 3 == 2) {
                    m_txtLv0.text = (lv - 1).ToString();
                    m_txtLv1.text = lv.ToString();
                    m_txtLv2.text = (lv + 1).ToString();

                    if (m_currentLvtip[0].activeSelf == true) {
                        m_currentLvtip[0].SetActive(false);
                    }
                    if (m_currentLvtip[1].activeSelf == false) {
                        m_currentLvtip[1].SetActive(true);
                    }
                    if (m_currentLvtip[2].activeSelf == true) {
                        m_currentLvtip[2].SetActive(false);
                    }
                    m_imgLvSld.fillAmount = 0.5f;
                } else if (lv % 3 == 0) {
                    m_txtLv0.text = (lv - 2).ToString();
                    m_txtLv1.text = (lv - 1).ToString();
                    m_txtLv2.text = lv.ToString();

                    if (m_currentLvtip[0].activeSelf == true) {
                        m_currentLvtip[0].SetActive(false);
                    }
                    if (m_currentLvtip[1].activeSelf == true) {
                        m_currentLvtip[1].SetActive(false);
                    }
                    if (m_currentLvtip[2].activeSelf == false) {
                        m_currentLvtip[2].SetActive(true);
                    }
                    m_imgLvSld.fillAmount = 1.0f;
                }
            }
        }

        //刷新钻石数量
        void __UpdateMoneyTxt() {
            // DataManager supplies the display string; this method does no formatting.
            m_txtMoney.text = DataManager.Instance.GetStrGold();
        }

        //开始游戏
        void __StartGame() {
            // Clip 0 is the click sound played by most buttons in this panel.
            ToolsManager.Instance.PlayAudio(0);
            // The game panels are shown before this one is hidden.
            UIManager.Instance.ShowPanel<PanelGame>();
            UIManager.Instance.ShowPanel<PanelTryOut>();
            UIManager.Instance.HidePanel<PanelMain>();
        }

        void __OpenPanelSkin() {
            ToolsManager.Instance.PlayAudio(0);
        }

        /// <summary>
        /// Flips the settings page's visibility, then redraws both switch icons from the stored
        /// values.
        /// </summary>
        void __OpenSetPage() {
            ToolsManager.Instance.PlayAudio(0);
            if (m_pageSet.gameObject.activeSelf) {
                m_pageSet.gameObject.SetActive(false);
            } else {
                m_pageSet.gameObject.SetActive(true);
            }

            // Defaults are written only when "BGSoundSwitch" is missing. A stored value other than
            // "true" or "false" hides both icons of that button below.
            if (!PlayerPrefs.HasKey("BGSoundSwitch")) {
                PlayerPrefs.SetString("BGSoundSwitch", "true");
                PlayerPrefs.SetString("FMouseSwitch", "true");
            }

            // Child 0 is the "on" icon and child 1 the "off" icon.
            m_btnMusic.transform.GetChild(0).gameObject.SetActive(PlayerPrefs.GetString("BGSoundSwitch") == "true");
            m_btnMusic.transform.GetChild(1).gameObject.SetActive(PlayerPrefs.GetString("BGSoundSwitch") == "false");

            m_btnVibration.transform.GetChild(0).gameObject.SetActive(PlayerPrefs.GetString("FMouseSwitch") == "true");
            m_btnVibration.transform.GetChild(1).gameObject.SetActive(PlayerPrefs.GetString("FMouseSwitch") == "false");
        }

        /// <summary>
        /// Any stored value other than "true" counts as off, so that value turns on. The icons are
        /// then redrawn from the newly stored value.
        /// </summary>
        protected void __MusicCol() {
            ToolsManager.Instance.PlayBgAudio(0);
            if (PlayerPrefs.GetString("BGSoundSwitch") == "true") {
                PlayerPrefs.SetString("BGSoundSwitch", "false");
                ToolsManager.Instance.SwitchBgAudio(false);
            } else {
                PlayerPrefs.SetString("BGSoundSwitch", "true");
                ToolsManager.Instance.SwitchBgAudio(true);
            }

            m_btnMusic.transform.GetChild(0).gameObject.SetActive(PlayerPrefs.GetString("BGSoundSwitch") == "true");
            m_btnMusic.transform.GetChild(1).gameObject.SetActive(PlayerPrefs.GetString("BGSoundSwitch") == "false");
        }

        /// <summary>
        /// Flips "FMouseSwitch" and passes the new state to ToolsManager.SwitchAudioAtAll. The
        /// icons are redrawn the same way as for music.
        /// </summary>
        protected void __SFXCol() {
            ToolsManager.Instance.PlayAudio(0);
            if (PlayerPrefs.GetString("FMouseSwitch") == "true") {
                PlayerPrefs.SetString("FMouseSwitch", "false");
                ToolsManager.Instance.SwitchAudioAtAll(false);
            } else {
                PlayerPrefs.SetString("FMouseSwitch", "true");
                ToolsManager.Instance.SwitchAudioAtAll(true);
            }

            m_btnVibration.transform.GetChild(0).gameObject.SetActive(PlayerPrefs.GetString("FMouseSwitch") == "true");
            m_btnVibration.transform.GetChild(1).gameObject.SetActive(PlayerPrefs.GetString("FMouseSwitch") == "false");
        }
        #region 隐私协议
        /// <summary>
        /// Opens the user agreement through the LyGames SDK, after the click sound.
        /// </summary>
        private void __OpenUserProtocol()
        {
            ToolsManager.Instance.PlayAudio(0);
            LyGames.openUserAgreement();
        }
        private void __OpenPrivacyPolicy()
        {
            ToolsManager.Instance.PlayAudio(0);
            LyGames.openPrivacyPolicy();
        }
        #endregion
        #region 意见反馈
        /// <summary>
        /// Shows PanelFeedBack without hiding this panel.
        /// </summary>
        private void __OpenFeedBackPanel()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelFeedBack>();
        }
        #endregion
        #region 导流入口奖励
        /// <summary>
        /// Requires iPromoteAppData_1 to be non-null, which holds while its button is visible. The
        /// open result is written to the map as "1" or "0". Both slots are then fetched again so
        /// the buttons match the SDK's current data.
        /// </summary>
        private void __Promo1()
        {
            Dictionary<string, string> paramMap = new Dictionary<string, string>();
            if (iPromoteAppData_1.open() == true) {
                paramMap.Add("success", "1");
            } else {
                paramMap.Add("success", "0");
            }
            __CheckSDKButtonStatus();
        }

        /// <summary>
        /// Same as __Promo1, for slot "2".
        /// </summary>
        private void __Promo2()
        {
            Dictionary<string, string> paramMap = new Dictionary<string, string>();
            if (iPromoteAppData_2.open() == true) {
                paramMap.Add("success", "1");
            } else {
                paramMap.Add("success", "0");
            }
            __CheckSDKButtonStatus();
        }
        /// <summary>
        /// Runs at init and after each promotion click. Each slot that has data shows its button
        /// and passes the icon path to MainManager.CheckSDKButtonCoroutine. A slot without data
        /// hides its button.
        /// </summary>
        private void __CheckSDKButtonStatus()
        {
            //导流检查
            iPromoteAppData_1 = LyGames.fetchPromoteAppData("1");
            iPromoteAppData_2 = LyGames.fetchPromoteAppData("2");
            if (iPromoteAppData_1 != null) {
                m_btnpromo1.gameObject.SetActive(true);
                string promoteurl = iPromoteAppData_1.getIconPath();
                MainManager.Instance.CheckSDKButtonCoroutine(m_btnpromo1, promoteurl);
            } else {
                m_btnpromo1.gameObject.SetActive(false);
            }

            if (iPromoteAppData_2 != null) {
                m_btnpromo2.gameObject.SetActive(true);
                string promoteurl = iPromoteAppData_2.getIconPath();
                MainManager.Instance.CheckSDKButtonCoroutine(m_btnpromo2, promoteurl);
            } else {
                m_btnpromo2.gameObject.SetActive(false);
            }
        }
        #endregion

        /// <summary>
        /// Pairs with the registration in _AddEvent, so DataManager stops calling __MoneyChange on
        /// this panel.
        /// </summary>
        protected override void _RemoveAtAll() {
            DataManager.Instance.UnregisterMoneyChange(__MoneyChange);
        }
        #endregion
    }
}
