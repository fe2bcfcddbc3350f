// Stand-in for the ad, analytics and sign-in SDK (lygame, welvabex, SdkDoPlatform): a plain
// stand-in that lets the game run. Every ad plays and rewards; toasts, agreement, privacy,
// analytics and express-ad calls print a line; there is no sign-in server, so no server date.
using System;
using System.IO;

namespace lygame
{
    public static class AdConstants
    {
        public const string TYPE_AD_REWARD_VIDEO = "reward_video";
    }

    public interface IPromoteAppData
    {
        string getIconPath();
        bool open();
    }

    class PromoteAppData : IPromoteAppData
    {
        readonly string m_Key;
        public PromoteAppData(string key) { m_Key = key; }
        public string getIconPath() => Path.Combine(AppContext.BaseDirectory, "Sdk", "promote_icon.png");
        public bool open() { Console.WriteLine("[sdk] open promoted app " + m_Key); return true; }
    }

    public static class LyGames
    {
        public static void showToast(string text) => Console.WriteLine("[toast] " + text);
        public static void setUserAgreement(bool agreed) => Console.WriteLine("[sdk] user agreement " + agreed);
        public static void openUserAgreement() => Console.WriteLine("[sdk] open user agreement");
        public static void openPrivacyPolicy() => Console.WriteLine("[sdk] open privacy policy");
        public static IPromoteAppData fetchPromoteAppData(string key) => new PromoteAppData(key);

        /// <summary>The ad plays (onPlay true), then rewards (onReward true).</summary>
        public static void playRewardVideoAd(string place, Action<bool> onReward, Action<bool> onPlay)
        {
            Console.WriteLine("[sdk] reward video " + place);
            onPlay(true);
            onReward(true);
        }

        public static void ShowVideoAd(Action<bool> onPlay, Action<bool> onReward) => playRewardVideoAd("", onReward, onPlay);

        public static void openAd(string type, Action<bool> onPlay, Action<bool> onReward) => playRewardVideoAd(type, onReward, onPlay);

        public static void showExpressAd(int left, int top, int width, int height) =>
            Console.WriteLine($"[sdk] express ad at {left},{top} size {width}x{height} (thousandths of the screen)");

        public static void closeExpressAd() => Console.WriteLine("[sdk] express ad closed");
    }

    public static class LyAnalytics
    {
        public static void eventNum(string name) => Console.WriteLine("[analytics] " + name);
        public static void finishLevel(string level, string info) => Console.WriteLine("[analytics] finish " + level);
    }
}

namespace welvabex
{
    public static class LyAnalytics
    {
        public static void eventNum(string name) => lygame.LyAnalytics.eventNum(name);
    }

    public static class GameSign
    {
        /// <summary>No server date: -1, so the game uses the device date.</summary>
        public static int getCurrentDate() => -1;

        /// <summary>Days from a to b, each read as yyyyMMdd; -1 where one does not read as a date.</summary>
        public static int getIntervalDay(int a, int b)
        {
            bool Parse(int v, out DateTime d) => DateTime.TryParseExact(v.ToString(), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out d);
            return Parse(a, out var da) && Parse(b, out var db) ? (int)(db - da).TotalDays : -1;
        }
    }
}

public class SdkDoPlatform
{
    static readonly SdkDoPlatform s_Instance = new SdkDoPlatform();
    public static SdkDoPlatform GetInstance() => s_Instance;

    public void lyShowVideoRewardedAd(Action<bool> onReward, Action<bool> onPlay) => lygame.LyGames.playRewardVideoAd("", onReward, onPlay);
}
