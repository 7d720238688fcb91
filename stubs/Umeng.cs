// Stands in for the analytics SDK in namespace Umeng that Analytics_JW reports to. Nothing is sent:
// each event is kept in Analytics.events as "name:arg1,arg2,..." and logged.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static string appKey;
        public static string channelId;
        public static List<string> events = new List<string>();

        protected static void keep(string name, params object[] args)
        {
            string entry = name + ":" + string.Join(",", args);
            events.Add(entry);
            Debug.Log("Analytics event " + entry);
        }

        public static void StartWithAppKeyAndChannelId(string key, string channel)
        {
            appKey = key;
            channelId = channel;
            Debug.Log("Analytics started for channel " + channel);
        }

        public static void Event(string eventId, string label)
        {
            keep(eventId, label);
        }
    }

    public class GA : Analytics
    {
        public enum PaySource
        {
            AppStore
        }

        public enum BonusSource
        {
            Source2
        }

        public static void Pay(double cash, PaySource source, string item, int amount, double price)
        {
            keep("Pay", cash, source, item, amount, price);
        }

        public static void Bonus(double coin, BonusSource source)
        {
            keep("Bonus", coin, source);
        }

        public static void Bonus(string item, int amount, double price, BonusSource source)
        {
            keep("Bonus", item, amount, price, source);
        }

        public static void Use(string item, int amount, double price)
        {
            keep("Use", item, amount, price);
        }

        public static void Buy(string item, int amount, double price)
        {
            keep("Buy", item, amount, price);
        }

        public static void StartLevel(string level)
        {
            keep("StartLevel", level);
        }

        public static void FinishLevel(string level)
        {
            keep("FinishLevel", level);
        }

        public static void FailLevel(string level)
        {
            keep("FailLevel", level);
        }
    }
}
