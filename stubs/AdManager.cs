// Stand-in for the game's ad manager and the ad network behind it, which cannot be had here.
// Ad 0 is the rewarded continue video, ad 1 the interstitial. A loaded ad is ready; a shown ad is
// used up and plays at once to its end; the rewarded one then hands back to the continue button's
// script, as the ad's close callback would, with onAdFinished telling whether it played.
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static bool onAdFinished;
    public movements Movements;

    readonly string[] names = { "rewarded video", "interstitial" };
    readonly bool[] loaded = new bool[2];

    public void LoadPlayerAd(int ad)
    {
        loaded[ad] = true;
        Console.WriteLine("ad: " + names[ad] + " loaded");
    }

    public bool IsRewardVideoLoaded()
    {
        return loaded[0];
    }

    public void ShowPlayerAd(int ad)
    {
        bool played = loaded[ad];
        loaded[ad] = false;
        Console.WriteLine("ad: " + names[ad] + (played ? " played to its end" : " not loaded, not shown"));
        if (ad == 0)
        {
            onAdFinished = played;
            Movements.ContinueAdClosed();
        }
    }
}
