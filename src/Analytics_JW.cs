/*
 * Sends game events to both Unity Analytics and Umeng. Each public method logs to the console,
 * builds a parameter dictionary for Analytics.CustomEvent, then makes a matching GA or
 * Umeng.Analytics.Event call. Callers reach it through the static INSTANTCE, which Start sets
 * while also starting Umeng, so calls made before Start find it null. IntegratedAdsNetWork reports
 * ad results through showRewardAds and showInterstitialAds, passing the AdsType name as the place.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;
using Umeng;
using System.Collections.Generic;
using Analytics = UnityEngine.Analytics.Analytics;

public class Analytics_JW : MonoBehaviour {

    public static Analytics_JW INSTANTCE = null;
    private string platFormStr = "Default";
    /// <summary>
    /// Umeng event names for successful ad shows; failures use literal names instead.
    /// </summary>
    const string c_rewardAdsID = "showRewardAds";
    const string c_showInterstitialAdsID = "showInterstitialAds";

	// Use this for initialization
	void Start () {
        platFormStr = "ANDROID";
        // INSTANTCE is set only here, so every caller depends on this Start having run.
        INSTANTCE = this;

        Umeng.Analytics.StartWithAppKeyAndChannelId( "YOUR_UMENG_APP_KEY", "App Store");
	}

    /// <summary>
    /// A successful payment goes to Unity Analytics as Pay and to GA.Pay along with singleCoin. A
    /// failed payment goes to Unity Analytics as PayFail and to Umeng as a PayFail event keyed by
    /// the source; singleCoin is not sent in that case.
    /// </summary>
    public void Pay(double cash, GA.PaySource source, string itemName, int amount, double singleCoin, Boolean isOK) {
        Debug.Log("Analytics:Pay,isOK:" + isOK + " price:" + singleCoin);
        if (isOK) {
            string paraID = "Pay";
            var parameters = new Dictionary<string, object>();
            parameters.Add("cash", cash);
            parameters.Add("source", source.ToString());
            parameters.Add("itemName", itemName);
            parameters.Add("amount", amount);
            Analytics.CustomEvent(paraID, parameters);

            GA.Pay(cash,source,itemName,amount,singleCoin);
        }
        else {
            string paraID = "PayFail";
            var parameters = new Dictionary<string, object>();
            parameters.Add("cash", cash);
            parameters.Add("source", source.ToString());
            parameters.Add("itemName", itemName);
            parameters.Add("amount", amount);
            Analytics.CustomEvent(paraID, parameters);
            
            Umeng.Analytics.Event("PayFail", source.ToString());
        }
    }


    public void GainCoin(int coin , string place) {
        Debug.Log("Analytics:GainCoin:" + coin);
        // The place is part of the event name, so each place becomes its own Unity Analytics
        // event; for example, place shop gives GainCoin shop. GA.Bonus always records Source2,
        // whatever the place.
        string paraID = "GainCoin " + place;
        var parameters = new Dictionary<string, object>();
        parameters.Add("coin", coin);
        parameters.Add("source", place);
        Analytics.CustomEvent(paraID, parameters);

        GA.Bonus( (double )coin, GA.BonusSource.Source2);
    }

    /// <summary>
    /// Price goes only to GA.Bonus; Unity Analytics gets the item, the amount and the source name.
    /// </summary>
    public void GainItem(string item, int amount , double price , GA.BonusSource source ) {
        Debug.Log("Analytics:GainItem:" + item);
        string paraID = "GainItem";
        var parameters = new Dictionary<string, object>();
        parameters.Add("item", item);
        parameters.Add("amount", amount);
        parameters.Add("source", source.ToString());
        Analytics.CustomEvent(paraID, parameters);

        GA.Bonus(item, amount, price, source);
    }

    /// <summary>
    /// singlePrice goes only to GA.Use.
    /// </summary>
    public void UseItem(string item, int amount ,double singlePrice) {
        Debug.Log("Analytics:UseItem:" + item);
        string paraID = "UseItem";
        var parameters = new Dictionary<string, object>();
        parameters.Add("item", item);
        parameters.Add("amount", amount);
        Analytics.CustomEvent(paraID, parameters);

        GA.Use(item, amount , singlePrice);
    }

    public void buyWihtCoin(string buyItem, int amount, double singlePrice) {
        Debug.Log("Analytics:buyWihtCoin:" + buyItem);
        // Unity Analytics receives this under the UseItem event name with singlePrice added, while
        // GA receives it through GA.Buy.
        string paraID = "UseItem";
        var parameters = new Dictionary<string, object>();
        parameters.Add("item", buyItem);
        parameters.Add("amount", amount);
        parameters.Add("singlePrice", singlePrice);
        Analytics.CustomEvent(paraID, parameters);

        GA.Buy (buyItem, amount, singlePrice);
    }

    /// <summary>
    /// StartLevel, FinishLevel and FailLevel each send the level string under their own event name
    /// to Unity Analytics and to the GA call of the same name.
    /// </summary>
    public void StartLevel(string level) {
        Debug.Log("Analytics:StartLevel:" + level);
        string paraID = "StartLevel";
        var parameters = new Dictionary<string, object>();
        parameters.Add("level", level);
        Analytics.CustomEvent(paraID, parameters);
        GA.StartLevel(level);
    }
    public void FinishLevel(string level) {
        Debug.Log("Analytics:FinishLevel:" + level);
        string paraID = "FinishLevel";
        var parameters = new Dictionary<string, object>();
        parameters.Add("level", level);
        Analytics.CustomEvent(paraID, parameters);
        GA.FinishLevel(level);
    }
    public void FailLevel(string level) {
        Debug.Log("Analytics:FailLevel:" + level);
        string paraID = "FailLevel";
        var parameters = new Dictionary<string, object>();
        parameters.Add("level", level);
        Analytics.CustomEvent(paraID, parameters);
        GA.FailLevel(level);
    }
    
    
    /// <summary>
    /// On success it sends RewardAdsOK to Unity Analytics and the showRewardAds event to Umeng. On
    /// failure it sends RewardAdsFail to both. The place is the only parameter.
    /// </summary>
    public void showRewardAds(string place, Boolean isOk) {
        Debug.Log("Analytics:showRewardAds:" + place + " isOk:" + isOk);
        if (isOk) {
            string paraID = "RewardAdsOK";
            var parameters = new Dictionary<string, object>();
            parameters.Add("place", place);
            Analytics.CustomEvent(paraID, parameters);
            Umeng.Analytics.Event(c_rewardAdsID, place);
        }
        else {
            string paraID = "RewardAdsFail";
            var parameters = new Dictionary<string, object>();
            parameters.Add("place", place);
            Analytics.CustomEvent(paraID, parameters);
            Umeng.Analytics.Event("RewardAdsFail", place);
        }
    }

    /// <summary>
    /// Follows the same pattern as showRewardAds. The Umeng failure event is named
    /// interstitialAdsFail, while the Unity Analytics one is InterstitialAdsFail.
    /// </summary>
    public void showInterstitialAds(string place, Boolean isOk) {
        Debug.Log("Analytics:showInterstitialAds:" + place + " isOk:" + isOk);

        if (isOk) {
            string paraID = "InterstitialAdsOK";
            var parameters = new Dictionary<string, object>();
            parameters.Add("place", place);
            Analytics.CustomEvent(paraID, parameters);
            Umeng.Analytics.Event(c_showInterstitialAdsID, place);
        }
        else {
            string paraID = "InterstitialAdsFail";
            var parameters = new Dictionary<string, object>();
            parameters.Add("place", place);
            Analytics.CustomEvent(paraID, parameters);
            Umeng.Analytics.Event("interstitialAdsFail", place);
        }
    }
}
