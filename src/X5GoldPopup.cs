/*
 * Grants the five-times gold boost for a rewarded ad and closes the popup. In the editor the
 * reward applies at once; on a device it applies only when the ad callback reports success. Either
 * way characterMovement is reset and the popup hides.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class X5GoldPopup: MonoBehaviour 
{
	private void Start()
	{
	}

	public void X5GoldWatchAds()
    {
		Singleton<FacebookTracking>.Instance.SendFbEvent(FacebookTracking.GOLD5_TAP);
		if (Application.isEditor)
		{
			Singleton<GoldController>.Instance.EnableX5Gold();
			MMEventManager.TriggerEvent(new WatchAdsEvent());
			characterMovement.Reset();
			x5Image.sprite = x5Sprite;
			successPopup.SetActive(true);
			this.gameObject.SetActive(false);
		}
		else 
		{
			Singleton<GoogleMobileAdsBehaviour>.Instance.ShowAdmobReward((x) =>
		    {
			    // Success also swaps the multiplier image, opens the success popup and plays the
			    // bonus sound.
			    if (x)
			    {
				    Singleton<GoldController>.Instance.EnableX5Gold();
					MMEventManager.TriggerEvent(new WatchAdsEvent());
                    characterMovement.Reset();
				    x5Image.sprite = x5Sprite;
				    successPopup.SetActive(true);
				    this.gameObject.SetActive(false);
					Singleton<FacebookTracking>.Instance.SendFbEvent(FacebookTracking.AD5_DONE);
				    SoundManager.PlaySFX("Bonus_Gold");
				}
			    else
			    {
				    // A failed or skipped ad closes the popup without granting anything.
				    characterMovement.Reset();
					this.gameObject.SetActive(false);
			    }
		    });
		}
	}
	public CharacterMovement characterMovement;
	public GameObject successPopup;
	public Image x5Image;
	public Sprite x5Sprite;
}
