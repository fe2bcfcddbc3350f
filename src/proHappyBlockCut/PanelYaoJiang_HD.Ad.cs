/*
 * Runs the lottery panel's two rewarded-video buttons, one adding draws and one doubling a prize.
 * Each plays the UI sound and passes its own reward handler. Both share __OnAdPlay, which shows a
 * try-later toast when no video could play.
 */
using lygame;

namespace proHappyBlockCut
{
    public partial class PanelYaoJiang_HD
    {
        /// <summary>
        /// 看视频加次数: the reward goes to OnAddCountAdResult.
        /// </summary>
        private void __BtnADAddCount()
        {
            ToolsManager.Instance.PlayAudio((int)AudioClas.UI, false);
            LyGames.playRewardVideoAd("摇奖界面-增加次数", OnAddCountAdResult, __OnAdPlay);
        }

        /// <summary>
        /// 看视频双倍领取: the reward goes to OnDoubleAwardAdResult.
        /// </summary>
        private void __BtnADLingAward()
        {
            ToolsManager.Instance.PlayAudio((int)AudioClas.UI, false);
            LyGames.playRewardVideoAd("摇奖界面-双倍领取", OnDoubleAwardAdResult, __OnAdPlay);
        }

        private void __OnAdPlay(bool isSucces)
        {
            if (!isSucces)
            {
                LyGames.showToast("暂无视频广告，请稍后再试");
            }
        }
    }
}
