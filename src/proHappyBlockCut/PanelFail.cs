/*
 * Drives a panel whose Back and Restart buttons both return to the main panel and restart the
 * game. Its Revive button plays a rewarded video and, only if a reward is granted, switches to the
 * game panel and calls MainManager.Revive. A per-second countdown, while registered with
 * MainManager, hides the Revive button on reaching zero. __Calculation sizes and places the AdPage
 * area as thousandths of the screen. _RemoveAtAll undoes the listeners from _AddEvent and stops
 * the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    /// <summary>
    /// 结束界面
    /// </summary>
    public partial class PanelFail : BasePanel
    {
        private GameObject m_panel;
        private Button m_btnBack;
        private Button m_btnRevive;
        private Button m_btnRestart;
        private int percentWidth;
        private int percentHeight;
        private int percentLeft;
        private int percentTop;
        private Text m_txtMoney;
        private Text m_txtCountDown;

        private int countDown;

        public PanelFail()
        {
            ABpath("Panel/PanelFail");
        }

        /// <summary>
        /// 加载进度插屏广告
        /// </summary>
        public void OpenExpressAd()
        {
            __OpenExpressAd();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnBack.onClick.AddListener(__BackHome);
            m_btnRevive.onClick.AddListener(__Revive);
            m_btnRestart.onClick.AddListener(__BackHome);
        }

        private void __CountDown()
        {
            // Decrements before display, so a start of 3 shows 2, 1 and 0 over three calls, then
            // hides Revive and unregisters itself. A value already at or below zero does this on
            // the first call.
            countDown--;
            m_txtCountDown.text = countDown.ToString();
            if (countDown <= 0)
            {
                m_btnRevive.gameObject.SetActive(false);
                MainManager.Instance.UnregisterOneSecond(__CountDown);
            }
        }

        /// <summary>
        /// 返回桌面
        /// </summary>
        private void __BackHome()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button, false);
            UIManager.Instance.ShowPanel<PanelMain>(panelLevel.Normal);
            UIManager.Instance.HidePanel<PanelFail>();
            MainManager.Instance.RestartGame();
        }

        /// <summary>
        /// 计算视频按钮位置
        /// </summary>
        private void __Calculation()
        {
            RectTransform AdRect = m_myTran.Find("AdPage").GetComponent<RectTransform>();
            //解决 刘海屏问题
            Vector2 canvasSize = new Vector2(Screen.width, Screen.height);

            // A height-to-width ratio below 1.77 takes the first branch; for example 1080x1800
            // (1.67) does, and 1080x1920 (1.78) takes the second.
            if ((float)Screen.height / Screen.width < 1.77f)
            {
                // Screen.width cancels, leaving sizeDelta.x/1080*0.9*1000. On 1080x1800 a 900-wide
                // AdRect gives width 750, left ((1080-900)/2+72)/1080*1000 = 150 and top
                // (900-26)/1800*1000 = 485 after truncation.
                percentWidth = (int)((AdRect.sizeDelta.x * (float)(Screen.width / (1080f))) / Screen.width * 0.9f * 1000);
                // Screen.height cancels too, leaving sizeDelta.y/2248*1000, so a 600-high AdRect
                // gives 266 in either branch.
                percentHeight = (int)((AdRect.sizeDelta.y * (Screen.height / 2248f)) / Screen.height * 1000);
                percentLeft = (int)(((canvasSize.x - ((float)AdRect.sizeDelta.x * (float)(Screen.width / (1080f)))) / 2 + 72) / Screen.width * 1000);
                percentTop = (int)((canvasSize.y / 2 - 26) / Screen.height * 1000);
            }
            else
            {
                // Here there is no 0.9 factor and no 72 offset. On 1080x1920 a 900-wide AdRect
                // gives width 833, left 83 and top (960+106)/1920*1000 = 555.
                percentWidth = (int)((AdRect.sizeDelta.x * (float)(Screen.width / (1080f))) / Screen.width * 1000);
                percentHeight = (int)((AdRect.sizeDelta.y * (Screen.height / 2248f) / Screen.height * 1000));
                percentLeft = (int)(((canvasSize.x - ((float)AdRect.sizeDelta.x * (float)(Screen.width / (1080f)))) / 2 /Screen.width) * 1000);
                percentTop = (int)((canvasSize.y / 2 + 106) / Screen.height * 1000);
            }

        }

        /// <summary>
        /// 再来一次
        /// </summary>
        private void __Revive()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button, false);
            // The first callback reports whether a video could be shown, and only a failure gets a
            // toast. The second reports the reward; without a reward the panel stays open.
            lygame.LyGames.ShowVideoAd(isSucces =>
            {
                if (!isSucces)
                {
                    lygame.LyGames.showToast("暂无视频广告，请稍后再试");
                }
            }, isReward =>
            {
                if (isReward)
                {
                    UIManager.Instance.ShowPanel<PanelGame>(panelLevel.Normal);
                    UIManager.Instance.HidePanel<PanelFail>();
                    MainManager.Instance.Revive();
                }
            });

        }
        protected override void _RemoveAtAll()
        {
            // Stops a countdown that is still running when the panel is removed, so it cannot keep
            // updating the text and button.
            MainManager.Instance.UnregisterOneSecond(__CountDown);
            m_btnBack.onClick.RemoveListener(__BackHome);
            m_btnRevive.onClick.RemoveListener(__Revive);
            m_btnRestart.onClick.RemoveListener(__BackHome);
            __CloseExpressAd();
        }
    }
}
