// Stands in for the mobile services plugin that src/ reaches through the SA.* and UM_* types:
// game services (sign-in, leaderboards, achievements), in-app billing and sharing. Nothing here
// talks to a store: services connect when asked and keep what they are given; billing is unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
    // One component per type: a scene's own copy registers itself in Awake, otherwise Instance
    // makes a GameObject holding one.
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = this as T;
            }
        }
    }
}

namespace SA.Common.Models
{
    public class Error
    {
        public int Code;
        public string Description;

        public Error(int code, string description)
        {
            this.Code = code;
            this.Description = description;
        }
    }
}

public enum UM_ConnectionState
{
    DISCONNECTED,
    CONNECTED
}

public class UM_LeaderboardResult
{
    public bool IsSucceeded;
    public SA.Common.Models.Error Error;

    public UM_LeaderboardResult(bool isSucceeded, SA.Common.Models.Error error)
    {
        this.IsSucceeded = isSucceeded;
        this.Error = error;
    }
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected = delegate { };
    public static event Action OnPlayerDisconnected = delegate { };
    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted = delegate { };

    public UM_ConnectionState ConnectionSate = UM_ConnectionState.DISCONNECTED;
    // The last score submitted to each leaderboard id.
    public Dictionary<string, long> submittedScores = new Dictionary<string, long>();
    public List<string> unlockedAchievements = new List<string>();

    public void Connect()
    {
        this.ConnectionSate = UM_ConnectionState.CONNECTED;
        Debug.Log("Game services: player connected");
        OnPlayerConnected();
    }

    public void ShowLeaderBoardsUI()
    {
        Debug.Log("Game services: leaderboards UI asked for (" + this.ConnectionSate + ")");
    }

    public void SubmitScore(string leaderboardId, long score)
    {
        this.submittedScores[leaderboardId] = score;
        Debug.Log("Game services: score " + score + " submitted to " + leaderboardId);
        ActionScoreSubmitted(new UM_LeaderboardResult(true, null));
    }

    public void UnlockAchievement(string achievementId)
    {
        if (!this.unlockedAchievements.Contains(achievementId))
        {
            this.unlockedAchievements.Add(achievementId);
        }
        Debug.Log("Game services: achievement " + achievementId + " unlocked");
    }
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
    public string message;
}

public class UM_InAppProduct
{
    public string id;
    public double ActualPriceValue;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    // 0 when paid, 1 when the purchase was not paid.
    public int ResponceCode;
    public UM_InAppProduct product;
}

// Billing: it connects, nothing is ever owned, and every purchase finishes as failed. Only a test may
// hand in a client of its own that answers paid, through Finish.
public class UM_InAppPurchaseManager
{
    public static UM_InAppPurchaseManager Client = new UM_InAppPurchaseManager();

    public event Action<UM_PurchaseResult> OnPurchaseFinished = delegate { };
    public event Action<UM_BillingConnectionResult> OnServiceConnected = delegate { };

    // Every product id asked for through Purchase, in order.
    public List<string> purchaseRequests = new List<string>();

    public void Connect()
    {
        Debug.Log("Billing: connected");
        this.OnServiceConnected(new UM_BillingConnectionResult { isSuccess = true, message = "connected" });
    }

    public bool IsProductPurchased(string productId)
    {
        return false;
    }

    public virtual void Purchase(string productId)
    {
        this.purchaseRequests.Add(productId);
        Debug.Log("Billing: purchase of " + productId + " failed, not paid");
        this.Finish(new UM_PurchaseResult { isSuccess = false, ResponceCode = 1, product = new UM_InAppProduct { id = productId } });
    }

    protected void Finish(UM_PurchaseResult result)
    {
        this.OnPurchaseFinished(result);
    }

    public void RestorePurchases()
    {
        Debug.Log("Billing: restore asked for, nothing is owned");
    }
}

public class AndroidInAppPurchaseManager
{
    public static AndroidInAppPurchaseManager Client = new AndroidInAppPurchaseManager();

    public void Consume(string productId)
    {
        Debug.Log("Billing: consume " + productId);
    }
}

public static class UM_ShareUtility
{
    public static string lastTwitterText;
    public static Texture2D lastTwitterImage;

    public static void TwitterShare(string status, Texture2D image)
    {
        lastTwitterText = status;
        lastTwitterImage = image;
        Debug.Log("Share to Twitter: " + status);
    }
}
