// Stand-ins for the game's outside services, named as the scripts name them: ads (AdsControl),
// Facebook sign-in and share (Fbcontrol), Google Analytics (GAControl) and Firebase (FireBaseControl).
// Plain classes with a ready Instance: nothing to put in a scene, nothing sent anywhere.
using System;
using System.Linq;
using UnityEngine;

/// <summary>Stands in for the ad network: no ads exist, so a rewarded ad counts as watched.</summary>
public class AdsControl
{
    public static readonly AdsControl Instance = new AdsControl();

    /// <summary>Grants the reward at once (onRewarded, once); onFail is never needed.</summary>
    public void ShowReward(Action onRewarded, Action onFail = null)
    {
        Debug.Log("Ads: rewarded ad counted as watched (no ad network)");
        onRewarded();
    }

    /// <summary>An interstitial shows nothing; after "remove_ads" is bought it is not even asked for.</summary>
    public void ShowAdUnit()
        => Debug.Log(PlayerPrefs.GetInt("remove_ads") == 1 ? "Ads: interstitial skipped (ads removed)" : "Ads: interstitial (no ad network, nothing shown)");
}

/// <summary>
/// Stands in for the Facebook SDK: sign-in is kept in PlayerPrefs ("fblogin"), a share is only logged.
/// As the SDK's callbacks did, login and logout tell the active settings panel by message
/// (changeImg after login, ChangetoLogin after logout) so its button shows the state.
/// </summary>
public class Fbcontrol
{
    public static readonly Fbcontrol Instance = new Fbcontrol();

    public bool CheckLogin() => PlayerPrefs.GetInt("fblogin") == 1;

    public void FbLogin()
    {
        PlayerPrefs.SetInt("fblogin", 1);
        Debug.Log("Facebook: logged in (local)");
        Tell("changeImg");
    }

    public void FbLogout()
    {
        PlayerPrefs.SetInt("fblogin", 0);
        Debug.Log("Facebook: logged out (local)");
        Tell("ChangetoLogin");
    }

    public void ShareFb() => Debug.Log("Facebook: share recorded, nothing sent");

    static void Tell(string method)
    {
        foreach (var b in Engine.Behaviours().Where(b => b.isActiveAndEnabled && Engine.HasMethod(b, method)))
            Engine.Invoke(b, method, null);
    }
}

/// <summary>Stands in for Google Analytics: each event goes to the log.</summary>
public class GAControl
{
    public static readonly GAControl Instance = new GAControl();

    public void CheckEventScreenAction(string category, string action, string label = "", long value = 0)
        => Debug.Log("GA event: " + category + " / " + action + " / " + label + " / " + value);
}

/// <summary>Stands in for Firebase Analytics: each user property goes to the log.</summary>
public class FireBaseControl
{
    public static readonly FireBaseControl Instance = new FireBaseControl();

    public void SetUserProperties(string name, string value) => Debug.Log("Firebase user property: " + name + " = " + value);
}
