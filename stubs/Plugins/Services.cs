/*
 * Stand-ins for the services the game talks to; each only tells the host what it was asked:
 * SWorker (native share: no Twitter app here, LINE posts), the ad SDK (AdfurikunManager banners
 * and interstitials, AdfurikunMovieManager movies, always prepared), analytics (AnalyticsManager),
 * the game's server (Client: keeps the paid magatama count it is sent and answers with it) and
 * the vibration plug-in (VibrateScript).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SWorker
{
    public enum SocialWorkerResult { Success, NotAvailable, Error }

    public static class SocialWorker
    {
        public static void PostTwitter(string message, string imagePath, Action<SocialWorkerResult> onResult)
        {
            onResult?.Invoke(SocialWorkerResult.NotAvailable);
        }

        public static void PostLine(string message, string imagePath, Action<SocialWorkerResult> onResult)
        {
            Engine.Print("line: " + message.Replace("\n", " "));
            onResult?.Invoke(SocialWorkerResult.Success);
        }
    }
}

public class AdfurikunManager : MonoBehaviour
{
    public void ShowAdfurikunBannerAd(int index) { Engine.Print("ad: banner " + index + " shown"); }
    public void HideAdfurikunBannerAd(int index) { Engine.Print("ad: banner " + index + " hidden"); }
    public void ShowAdfurikunIntersAd(int index, string message) { Engine.Print("ad: interstitial " + index); }
}

public class AdfurikunMovieManager : MonoBehaviour
{
    public bool IsPreparedMovieReward() { return true; }
    public bool IsPreparedMovieInterstitial() { return true; }
    public void PlayAdfurikunMovieReward() { Engine.Print("ad: reward movie played"); }
    public void PlayAdfurikunMovieInterstitial() { Engine.Print("ad: interstitial movie played"); }
}

public class AnalyticsManager : MonoBehaviour
{
    public void SendEventFlg(int no) { Engine.Print("analytics: event " + no); }
    public void SendMagatamaEvent(string no) { Engine.Print("analytics: magatama " + no); }
    public void SendScene(string screenName) { Engine.Print("analytics: scene " + screenName); }
    public void SendShare(string sns) { Engine.Print("analytics: share " + sns); }
    public void SendAdsPlay(string place) { Engine.Print("analytics: ads " + place); }
}

public class Client
{
    public delegate void Receiver(IDictionary response);

    private static Client instance;
    private string magatamaCount = "0";

    public static Client GetInstance() { return instance ??= new Client(); }

    public void SetMagatamaCount(string count, Receiver receiver)
    {
        magatamaCount = count;
        Engine.Print("server: magatama " + count);
        receiver?.Invoke(new Dictionary<string, object> { { "magatama", magatamaCount } });
    }
}

public static class VibrateScript
{
    public static void vibrate(int seconds) { Engine.Print("vibrate: " + seconds); }
}
