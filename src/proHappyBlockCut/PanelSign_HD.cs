/*
 * Runs a sign-in panel whose claimed-day count wraps after 7. On init it reads the shared
 * HD_DataManager data, shows the sign button only when __CanSign allows it, and marks claimed days
 * on the grid. Sign, reached from __OnSignReward, stores the GegTaday value as lastSignDate,
 * increments signCount, saves to JSON and refreshes the grid. Half a second later it opens
 * Panel_HD on type 5 and calls UpdateTask(5).
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using lygame;
using UnityEngine.EventSystems;

namespace proHappyBlockCut
{
    public partial class PanelSign_HD : BasePanel
    {
        private Button btnClose;
        private Button btnSign;
        private Transform grids;
        private HD_JsonData hD_JsonData;
        private Text m_txtMoney;

        public PanelSign_HD()
        {
            ABpath("Panel_HD/PanelSign_HD");
        }

        protected override void _OnInit()
        {
            hD_JsonData = HD_DataManager.Instance.data;
            btnClose = m_myTran.Find("Panel/btnClose").GetComponent<Button>();
            btnSign = m_myTran.Find("Panel/btnSign").GetComponent<Button>();
            grids = m_myTran.Find("Panel/grids");
            m_txtMoney = m_myTran.Find("Panel/Gemstone/Text").GetComponent<Text>();
            // When signing is allowed and a full cycle of 7 has already been claimed, the count is
            // reset and saved before drawing, so the new cycle starts with an empty grid.
            if (__CanSign())
            {
                btnSign.gameObject.SetActive(true);
                if (hD_JsonData.signCount < 7)
                {
                    __UpdataGrids(hD_JsonData.signCount);
                }
                else
                {
                    hD_JsonData.signCount = 0;
                    HD_DataManager.Instance.SaveByJson();
                    __UpdataGrids(0);
                }
            }
            else
            {
                btnSign.gameObject.SetActive(false);
                __UpdataGrids(hD_JsonData.signCount);
            }
            // Refreshes the gem text once per init; later balance changes are not reflected here.
            m_txtMoney.text = DataManager.Instance.GetStrGold();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            btnClose.onClick.AddListener(__CloseSelf);
            btnSign.onClick.AddListener(__SignAD);
        }

        /// <summary>
        /// Marks the first count cells as claimed; for count 3, cells 0, 1 and 2 show their mark
        /// and the rest hide it. Each cell needs at least four children, since the mark is child
        /// index 3.
        /// </summary>
        private void __UpdataGrids(int count)
        {
            for (int i = 0; i < grids.childCount; i++)
            {
                grids.GetChild(i).GetChild(3).gameObject.SetActive(i < count);
            }
        }

        /// <summary>
        /// Signing is allowed only when JudgeTime returns false for the stored last sign date.
        /// </summary>
        private bool __CanSign()
        {
            return !HD_DataManager.Instance.JudgeTime(hD_JsonData.lastSignDate);
        }

        private void Sign()
        {
            // Rechecks eligibility so a repeated reward callback cannot sign twice for the same
            // date.
            if (__CanSign())
            {
                HD_DataManager.Instance.AddWithdrawReq(1);
                hD_JsonData.lastSignDate = HD_DataManager.Instance.GegTaday();
                hD_JsonData.signCount++;
                HD_DataManager.Instance.SaveByJson();
                __UpdataGrids(hD_JsonData.signCount);
                btnSign.gameObject.SetActive(false);
                ToolsManager.Instance.DelayCall(0.5f, () =>
                {
                    UIManager.Instance.ShowPanel<Panel_HD>();
                    UIManager.Instance.GetPanel<Panel_HD>().ChooseHDType(5);
                    HD_DataManager.Instance.UpdateTask(5);
                });
            }
        }

        private void __CloseSelf()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.HidePanel<PanelSign_HD>();
        }

        protected override void _RemoveAtAll()
        {
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
        }

        /// <summary>
        /// Signs and logs the analytics event only when the reward callback reports success.
        /// </summary>
        private void __OnSignReward(bool isReward)
        {
            if (isReward)
            {
                Sign();
                LyAnalytics.eventNum("qd_second");
            }
        }
    }
}
