/*
 * Runs the shop's rewarded-video coin button. The first callback says whether the reward was
 * earned; the second says whether a video could play, and on failure a toast asks the player to
 * try later.
 */
using lygame;

namespace proHappyBlockCut
{
    public partial class PanelShop
    {
        /// <summary>
        /// 观看视频获取金币: 500 coins when the video rewards.
        /// </summary>
        private void __OnGet()
        {
            LyGames.playRewardVideoAd("商店界面-获取金币", (isReward) =>
            {
                if (isReward)
                {
                    DataManager.Instance.IncomeExpensesMoney(500);
                }
            }, (isSucces) =>
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            });
        }
    }
}
