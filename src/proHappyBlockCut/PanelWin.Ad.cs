/*
 * Holds the win panel's ad calls. The triple-claim button plays a rewarded video, and the express
 * ad opens and closes at the panel's percent layout.
 */
using lygame;

namespace proHappyBlockCut
{
    public partial class PanelWin
    {
        /// <summary>
        /// 三倍领取: a reward video; its play result goes to __OnRewardVideoResult.
        /// </summary>
        private void __OnThree()
        {
            ToolsManager.Instance.PlayAudio(AudioPath.Button, false);
            // The reward callback is empty, so anything granted for this video comes through
            // __OnRewardVideoResult.
            LyGames.playRewardVideoAd("胜利界面-三倍领取", (isReward) => { }, __OnRewardVideoResult);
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
