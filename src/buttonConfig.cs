/*
 * Settings button whose type selects one of five behaviours. triggerEvent performs the action for
 * that type, then checkState reads the resulting setting and tints the child Image white or grey
 * to match. Sound and music state come from SoundManager_JW, and the ad-removal and battery flags
 * are integers kept in ZENNEMEXGameModel. A successful purchase callback refreshes the tint again.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class buttonConfig : UIEvents, ProtocolOfIAP
{
	/// <summary>
	/// Assigned in Awake by whichever SaveBattery button wakes last.
	/// </summary>
	public static buttonConfig batteryBtn;
	public eConfigButtonType type;
	[HideInInspector]
	private Image im;
	
	private void Awake ()
	{
		if (this.type == eConfigButtonType.SaveBattery) {
			buttonConfig.batteryBtn = this;
		}
		this.im = base.GetComponentInChildren<Image> ();
	}
	
	/// <summary>
	/// Refetches im when it is missing and does nothing when there is no child Image.
	/// </summary>
	public void checkState ()
	{
		if (this.im == null) {
			this.im = base.GetComponentInChildren<Image> ();
		}
		if (this.im == null) {
			return;
		}
		// Grey means the option named by the type is in effect: with sound off, the NoSound button
		// shows grey.
		if (this.type == eConfigButtonType.NoSound) {
			if (SoundManager_JW.getInstance ().getIsSoundOn ())
				this.normal ();
			else
				setOn ();
		} else if (this.type == eConfigButtonType.NoMusic) {
			if (SoundManager_JW.getInstance ().getIsMusicOn ())
				this.normal ();
			else
				setOn ();
		} else if (this.type == eConfigButtonType.NoAds) {
			// Any positive stored value counts as ads removed and also switches
			// IntegratedAdsNetWork off, keeping it in step with the flag.
			int adsplayed = ZENNEMEXGameModel.getInstance ().getIntData ("fajw9084jioadjflg");
			if (adsplayed > 0) {
				IntegratedAdsNetWork.getInstance ().isAdsEnabled = false;
				setOn ();
			} else {
				IntegratedAdsNetWork.getInstance ().isAdsEnabled = true;
				normal ();
			}
		} else if (this.type == eConfigButtonType.RestorePurchase) {
			setOn ();
		} else if (this.type == eConfigButtonType.SaveBattery) {
			int saveBatteryState = ZENNEMEXGameModel.getInstance ().getIntData ("UJ(*GD>@#SHsiog3");
			if (saveBatteryState > 0) {
				// The frame rate changes only when the scene does not fix it. 30 fps gives
				// gamePlayDeltaTime 1/30, about 0.033 s, and 60 gives about 0.017 s. Bloom is
				// toggled either way.
				if (!UIScene.INSTANCE.isFixedFrameRate) {
					Application.targetFrameRate = 30;
					UIScene.gamePlayDeltaTime = 1f / (float)Application.targetFrameRate;
				}
				UIScene.INSTANCE.mainNavCamera.realCamera.GetComponent<BloomOptimized> ().enabled = false;
				setOn ();
			} else {
				if (!UIScene.INSTANCE.isFixedFrameRate) {
					Application.targetFrameRate = 60;
					UIScene.gamePlayDeltaTime = 1f / (float)Application.targetFrameRate;
				}
				UIScene.INSTANCE.mainNavCamera.realCamera.GetComponent<BloomOptimized> ().enabled = true;
				normal ();
			}
		}
	}
	
	private void normal ()
	{
		if (this.im == null) {
			return;
		}
		this.im.color = new Color (1, 1, 1, 1);
	}
	
	private void setOn ()
	{
		if (this.im == null) {
			return;
		}
		this.im.color = new Color (0.6f, 0.6f, 0.6f, 1);
	}
	
	public override void triggerEvent ()
	{
		if (this.type == eConfigButtonType.NoSound) {
			this.soundPressed ();
		} else if (this.type == eConfigButtonType.NoMusic) {
			this.musicPressed ();
		} else if (this.type == eConfigButtonType.NoAds) {
			this.NoAdsPurchase ();
		} else if (this.type == eConfigButtonType.RestorePurchase) {
			this.shopRestorPurchase ();
		} else if (this.type == eConfigButtonType.SaveBattery) {
			// Flips the stored flag: any positive value becomes 0, and anything else becomes 1.
			int saveBatteryState = ZENNEMEXGameModel.getInstance ().getIntData ("UJ(*GD>@#SHsiog3");
			if (saveBatteryState > 0) {
				ZENNEMEXGameModel.getInstance ().changeData_intValue ("UJ(*GD>@#SHsiog3", 0);
			} else {
				ZENNEMEXGameModel.getInstance ().changeData_intValue ("UJ(*GD>@#SHsiog3", 1);
			}
		}
		checkState ();
	}
	
	/// <summary>
	/// Turning music on stops any current track first and then plays bg1; turning it off only
	/// clears the flag.
	/// </summary>
	public void musicPressed ()
	{
		if (!SoundManager_JW.getInstance ().getIsMusicOn ()) {
			SoundManager_JW.getInstance ().stopBgMusic ();
			SoundManager_JW.getInstance ().setIsMusicOn (true);
			SoundManager_JW.getInstance ().playBgMusic ("bg1", false);
		} else {
			SoundManager_JW.getInstance ().setIsMusicOn (false);
		}
	}
	
	public void soundPressed ()
	{
		SoundManager_JW.getInstance ().setIsSoundOn (!SoundManager_JW.getInstance ().getIsSoundOn ());
	}
	
	public void shopRestorPurchase ()
	{
		IAPUtils_JW.INSTANCE.restorePurchase (true);
	}
	
	public void NoAdsPurchase ()
	{
		IAPUtils_JW.INSTANCE.makePurchase ("removealladsNew", this, "removealladsNew");
	}
	
	public void IAP_FinishedWith (bool result, string pname)
	{
		if (result)
			checkState ();
	}
}
