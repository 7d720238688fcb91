/*
 * Holds a shop purchase delegate and two NSMutableArray product lists in a single instance, which
 * the first getInstance call creates and every later caller shares.
 */
using UnityEngine;
using Umeng;

public class ApplePurchaseUtilis {

    public IProtocolOfShopPurchase shopDelegate { get; set; }
    public NSMutableArray productIdentifiers { get; set; }
    public NSMutableArray products { get; set; }

    static private ApplePurchaseUtilis INSTANCE = null;
    static public ApplePurchaseUtilis getInstance() {
        if (INSTANCE == null) {
            INSTANCE = new ApplePurchaseUtilis();
        }
        return INSTANCE;
    }

    public void iniStoreKit() {
    }

    public void buyItem_number(string identifier, int num) {
	}

    public void restroePurchase() {
	}
}
