/*
 * Win screen panel that advances a saved box-unlock progress and pays out coins. On init it finds
 * its child widgets and adds 20 points to the progress stored in PlayerPrefs. Depending on whether
 * progress reaches 100, it shows either Continue and Three or Get. It also picks the first unowned
 * box to show and computes an ad rectangle as fractions of the screen. Every button ends in
 * __OnBack, which pays coins, hides the panel, may open the raffle and moves to the next level.
 * Get first marks the shown box as owned in the comma-separated HasBoxType entry.
 */
using DG.Tweening;
using proHappyBlockCut;
using UnityEngine;
using UnityEngine.UI;
using lygame;

namespace proHappyBlockCut
{
    public partial class PanelWin : BasePanel
    {
        private GameObject m_panel;
        private Button m_btnBack, m_btnContinue, m_btnThree, m_btnGet;
        private Text m_txtUnlockPragress;
        private Image m_imgProgress;
        private RawImage m_rawFront;
        private GameObject m_objHighLight;

        private int percentWidth, percentHeight;
        private int percentLeft, percentTop;
        /// <summary>
        /// Delay handle that _RemoveAtAll hands to ToolsManager.RemoveDelay when it is not null.
        /// </summary>
        private strDelay m_strDelay;
        private string[] m_strSkinList;
        /// <summary>
        /// Slot of the first "0" flag in HasBoxType, or -1 when no slot is unowned.
        /// </summary>
        private int m_intCurTargetIndex;
        public PanelWin()
        {
            // Sets the resource path that Create later passes to UIManager.
            ABpath("Panel/PanelWin");
        }

        protected override void _OnInit()
        {
            // These paths must match the prefab's child names; Find returns null for a missing
            // child, and the GetComponent call that follows then throws.
            m_panel = m_myTran.Find("panel").gameObject;
            m_btnBack = m_myTran.Find("panel/btnBack").GetComponent<Button>();
            m_btnContinue = m_myTran.Find("panel/btnContinue").GetComponent<Button>();
            m_btnThree = m_myTran.Find("panel/BtnThree").GetComponent<Button>();
            m_btnGet = m_myTran.Find("panel/btnGet").GetComponent<Button>();
            m_rawFront = m_myTran.Find("panel/Progress/Front").GetComponent<RawImage>();
            m_txtUnlockPragress = m_myTran.Find("panel/Progress/Text").GetComponent<Text>();
            m_imgProgress = m_myTran.Find("panel/Progress/Progress").GetComponent<Image>();
            m_objHighLight = m_myTran.Find("panel/Progress/HighLight").gameObject;
            // Must come after the lookups above, because it toggles the buttons and writes the
            // progress text.
            __CountProgress();
            // The index is needed before __CountImage, which builds the texture path from it.
            m_intCurTargetIndex = __GetBoxData();
            __CountImage();
            ToolsManager.Instance.PlayAudio(3, false);
            m_panel.AddComponent<FitSafeArea>();
            __Calculation();
            __OpenExpressAd();
        }

        private void __CountImage()
        {
            if (m_rawFront != null && m_intCurTargetIndex >= 0)
            {
                // For example, index 2 loads "ShopImage/shop_box2"; an index of -1 skips the load
                // and keeps the current texture.
                Texture tex = ToolsManager.Instance.ResourcesLoadTexture("ShopImage/shop_box" + m_intCurTargetIndex);
                m_rawFront.texture = tex;
            }
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnBack.onClick.AddListener(__OnBack);
            m_btnContinue.onClick.AddListener(__OnContinue);
            m_btnThree.onClick.AddListener(__OnThree);
            m_btnGet.onClick.AddListener(__OnGet);
        }

        /// <summary>
        /// Pays 100 coins. If Parameter1 is at least 3, it spends 3 and opens the raffle; for
        /// example, 5 becomes 2. It always ends with EnterNext.
        /// </summary>
        private void __OnBack()
        {
            DataManager.Instance.IncomeExpensesMoney(100);
            UIManager.Instance.HidePanel<PanelWin>();
            if (DataManager.Instance.GetParameter1() >= 3)
            {
                DataManager.Instance.IncomeExpensesParameter1(-3);
                UIManager.Instance.ShowPanel<PanelRaffle>(panelLevel.Normal);
            }
            MainManager.Instance.EnterNext();
        }

        private void __OnContinue()
        {
            // Continue behaves exactly like Back.
            __OnBack();
        }

        /// <summary>
        /// 领取解锁的宝箱
        /// </summary>
        private void __OnGet()
        {
            // Ownership is saved before __OnBack, so it is already stored when the next level
            // starts.
            __SaveBoxData();
            __OnBack();
        }

        /// <summary>
        /// 获取第一个未拥有的宝箱索引
        /// </summary>
        private int __GetBoxData()
        {
            // The value is a list of flags such as "1,1,0,0", which yields 2. A missing key reads
            // as "", which splits into [""], so the method returns -1.
            string[] allKeys = PlayerPrefs.GetString("HasBoxType").Split(',');
            if (allKeys != null && allKeys.Length > 0)
            {
                for (int i = 0; i < allKeys.Length; i++)
                {
                    if (allKeys[i] == "0")
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        private void __CountProgress()
        {
            int intCurProgress = PlayerPrefs.GetInt("UnlockBoxProgress");
            // Each win adds 20 points, so the Get branch is reached on the fifth win after a
            // reset.
            intCurProgress += 20;
            // For example, a stored 80 becomes 100. The stored value is reset to 0, and only the
            // Get button is shown.
            if (intCurProgress >= 100)
            {
                PlayerPrefs.SetInt("UnlockBoxProgress", 0);
                __SwitchObj(m_btnContinue.gameObject, false);
                __SwitchObj(m_btnThree.gameObject, false);
                __SwitchObj(m_btnGet.gameObject, true);
                m_txtUnlockPragress.text = "100%";
                m_txtUnlockPragress.gameObject.SetActive(false);
                m_imgProgress.fillAmount = 0;
                ToolsManager.Instance.PlayAudio(5, false);
            }
            else
            {
                PlayerPrefs.SetInt("UnlockBoxProgress", intCurProgress);
                __SwitchObj(m_btnContinue.gameObject, true);
                __SwitchObj(m_btnThree.gameObject, true);
                __SwitchObj(m_btnGet.gameObject, false);
                m_txtUnlockPragress.text = intCurProgress + "%";
                // The fill shrinks as progress grows: at 80, fillAmount is 1 - 0.8 = 0.2.
                m_imgProgress.fillAmount = 1 - intCurProgress / 100.0f;
            }
        }
        /// <summary>
        /// 保存宝箱数据
        /// </summary>
        private void __SaveBoxData()
        {
            // The index came from this same stored string in __GetBoxData, so it addresses an
            // existing slot.
            if (m_intCurTargetIndex >= 0)
            {
                string[] hasBoxType = PlayerPrefs.GetString("HasBoxType").Split(',');
                hasBoxType[m_intCurTargetIndex] = "1";
                __SaveData(hasBoxType, "HasBoxType");
            }
            else
            {
                Debug.Log("索引不对");
            }
        }

        private void __SaveData(string[] strs, string key)
        {
            // Joins the items with commas, for example ["1","0"] becomes "1,0". An empty array
            // leaves the key unchanged.
            if (strs != null && strs.Length > 0)
            {
                string strGetID = "";
                for (int i = 0; i < strs.Length; i++)
                {
                    if (i == 0)
                    {
                        strGetID += strs[i];
                    }
                    else
                    {
                        strGetID += "," + strs[i];
                    }
                }
                PlayerPrefs.SetString(key, strGetID);
            }
        }

        private void __SwitchObj(GameObject obj, bool bo)
        {
            // SetActive is called only when the state actually changes.
            if (obj != null && obj.activeSelf != bo)
            {
                obj.SetActive(bo);
            }
        }

        /// <summary>
        /// Stores the AdPage rect in thousandths of the screen size. Its sizeDelta is scaled by
        /// Screen.width/1080 horizontally and by Screen.height/2248 vertically.
        /// </summary>
        private void __Calculation()
        {
            var convertRect = m_myTran.Find("AdPage").GetComponent<RectTransform>();
            Vector2 p1 = new Vector2(Screen.width, Screen.height);
            // Screens with a height-to-width ratio below 1.77 get 90% of the width, a left edge
            // shifted by 72 pixels, and a top edge 26 pixels above the middle.
            if ((float)Screen.height / Screen.width < 1.77f)
            {
                percentWidth = (int)((convertRect.sizeDelta.x * (Screen.width * 1.0f / 1080)) / Screen.width * 0.9f * 1000f);
                percentHeight = (int)((convertRect.sizeDelta.y * (Screen.height * 1.0f / 2248)) / Screen.height * 1000f);
                percentLeft = (int)(((p1.x - convertRect.sizeDelta.x * (Screen.width * 1.0f / 1080)) * 0.5f + 72) / Screen.width * 1000f);
                percentTop = (int)((p1.y * 0.5f - 26) / Screen.height * 1000f);
            }
            else
            {
                percentWidth = (int)((convertRect.sizeDelta.x * (Screen.width * 1.0f / 1080)) / Screen.width * 1000f);
                percentHeight = (int)((convertRect.sizeDelta.y * (Screen.height * 1.0f / 2248)) / Screen.height * 1000f);
                percentLeft = (int)((p1.x - convertRect.sizeDelta.x * (Screen.width * 1.0f / 1080)) * 0.5f / Screen.width * 1000f);
                // Example for 1080x2248 with sizeDelta.x 900: percentWidth is 833 and percentLeft
                // is 83. percentTop is (1124 + 106) / 2248 * 1000, which truncates to 547.
                percentTop = (int)((p1.y * 0.5f + 106) / Screen.height * 1000f);
            }

        }

        /// <summary>
        /// Runs when the panel is removed, so the ad closes and any pending delay is dropped.
        /// </summary>
        protected override void _RemoveAtAll()
        {
            __CloseExpressAd();
            if (m_strDelay != null)
            {
                ToolsManager.Instance.RemoveDelay(m_strDelay);
            }
        }

        private void __OnRewardVideoResult(bool isSucces)
        {
            // On failure only a toast appears, and the panel stays open.
            if (!isSucces)
            {
                LyGames.showToast("暂无视频广告，请稍后再试");
            }
            else
            {
                // On success the total payout is 300 coins: these 200 plus the 100 that __OnBack
                // adds.
                DataManager.Instance.IncomeExpensesMoney(200);
                __OnBack();
            }
        }
    }
}
