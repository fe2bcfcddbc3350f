/*
 * Sets up the fail panel: finds its controls under "panel" and starts the revive countdown at 10
 * seconds. It shows the coin balance and opens the express ad. The countdown is driven by
 * MainManager's once-a-second callback, which is registered here.
 */
using lygame;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    public partial class PanelFail
    {
        /// <summary>
        /// The revive offer counts down from 10, one tick a second.
        /// </summary>
        protected override void _OnInit()
        {
            m_panel = m_myTran.Find("panel").gameObject;
            m_btnBack = m_myTran.Find("panel/btnBack").GetComponent<Button>();
            m_btnRevive = m_myTran.Find("panel/btnRevive").GetComponent<Button>();
            m_btnRestart = m_myTran.Find("panel/btnRestart").GetComponent<Button>();
            m_txtMoney = m_myTran.Find("panel/Gemstone/Text").GetComponent<Text>();
            m_txtCountDown = m_myTran.Find("panel/txtCountDown").GetComponent<Text>();
            countDown = 10;
            m_txtCountDown.text = countDown.ToString();
            // From here on, MainManager's one-second tick calls __CountDown.
            MainManager.Instance.RegisterOneSecond(__CountDown);
            m_txtMoney.text = DataManager.Instance.GetStrGold();
            __Calculation();
            OpenExpressAd();
        }

        private void __OpenExpressAd()
        {
            LyGames.showExpressAd(percentLeft, percentTop, percentWidth, percentHeight);
        }

        private void __CloseExpressAd()
        {
            LyGames.closeExpressAd();
        }
    }
}
