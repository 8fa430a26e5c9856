// Stand-in for the Android ad SDK (com.cocoa.ad.game.GGame) and Unity's Android activity bridge
// (com.unity3d.player.UnityPlayer), reached through AndroidJavaClass. Every ad is available, and a
// displayed ad plays at once: the SDK reports it finished, then closed, to the GameObject GSdk.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace com.cocoa.ad.game
{
    public class GGame
    {
        static readonly GGame instance = new GGame();
        object context;
        readonly Dictionary<string, int> siteVisibility = new Dictionary<string, int>();

        public static GGame getInstance() { return instance; }

        public void setContext(object context) { this.context = context; }

        /// <summary>As an Android view: 0 is visible, anything else hidden.</summary>
        public void changeSiteVisibility(string adSite, int visibility)
        {
            siteVisibility[adSite] = visibility;
            Console.WriteLine("ad site " + adSite + (visibility == 0 ? " shown" : " hidden"));
        }

        public bool adAvailable(string adSite, long reqTime) { return true; }

        public void displayAd(string adSite, long reqTime)
        {
            Console.WriteLine("ad played: " + adSite);
            string param = JsonSerializer.Serialize(new Dictionary<string, object> { { "adSite", adSite }, { "adReqTime", reqTime } });
            com.unity3d.player.UnityPlayer.UnitySendMessage("GSdk", "onAdPlayCompleted", param);
            com.unity3d.player.UnityPlayer.UnitySendMessage("GSdk", "onAdClosed", param);
        }
    }
}

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static object currentActivity = new UnityPlayer();

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            UnityEngine.GameObject.Find(gameObjectName)?.SendMessage(methodName, message);
        }

        public override string ToString() { return "activity"; }
    }
}
