using lygame;

namespace proHappyBlockCut
{
    public partial class PanelSign_HD
    {
        /// <summary>
        /// 签到: a reward video; the reward goes to __OnSignReward.
        /// </summary>
        private void __SignAD()
        {
            ToolsManager.Instance.PlayAudio(0);
            LyGames.playRewardVideoAd("签到界面-签到", __OnSignReward, (isSucces) =>
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            });
        }
    }
}
