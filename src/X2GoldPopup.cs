/*
 * Lets the player start the double-gold boost by watching a rewarded ad or spending 3 gems, and
 * shows the boost's remaining time. Each opening loads the shared GoldX2Data and PlayerData if
 * they are not yet held, sets the gem button and clears isWatchedAd. Update then redraws the
 * countdown and bar every frame from currentCoolDown over maxTime. A successful purchase calls
 * GoldController.EnableX2Gold, swaps in the active sprite and sets isWatchedAd, which Openx2Effect
 * checks before showing the success popup.
 */
using System;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

public class X2GoldPopup : MonoBehaviour
{
	public Text timeText;

	public ProcessBarCustom processBarCustom;

	public Button gemButton;

	public GameObject successPopup;

	public Image x2Image;

	public Sprite x2Sprite;

	private GoldX2Data goldX2Data;

	private GoldController goldController;

	private PlayerData playerData;

	private bool isWatchedAd;

	private void OnEnable()
	{
		if (goldX2Data == null)
		{
			goldX2Data = gameObject.GetService<DataService>().GetSingleData<GoldX2Data>("X2_DATA");
		}
		if (playerData == null)
		{
			playerData = gameObject.GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");
		}
		if (playerData.Gem < 3)
		{
			gemButton.GetComponent<CanvasGroup>().alpha = 0.6f;
			gemButton.interactable = false;
		}
		else
		{
			gemButton.GetComponent<CanvasGroup>().alpha = 1f;
			gemButton.interactable = true;
		}
		// This is cleared on each opening, so the success effect follows only a boost bought
		// during this visit.
		isWatchedAd = false;
		SetProgress();
	}

	private void Start()
	{
		goldController = UnityEngine.Object.FindObjectOfType<GoldController>();
		playerData = gameObject.GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");
	}

	public void WatchAds()
	{
		Singleton<FacebookTracking>.Instance.SendFbEvent(FacebookTracking.GOLD2_TAP);
		if (Application.isEditor)
		{
			goldController.EnableX2Gold();
			processBarCustom.SetCurrentProcess(goldX2Data.currentCoolDown / goldX2Data.maxTime);
			MMEventManager.TriggerEvent(default(WatchAdsEvent));
			x2Image.sprite = x2Sprite;
			isWatchedAd = true;
		}
		Singleton<GoogleMobileAdsBehaviour>.Instance.ShowAdmobReward(delegate(bool x)
		{
			if (x)
			{
				goldController.EnableX2Gold();
				processBarCustom.SetCurrentProcess(goldX2Data.currentCoolDown / goldX2Data.maxTime);
				MMEventManager.TriggerEvent(default(WatchAdsEvent));
				x2Image.sprite = x2Sprite;
				isWatchedAd = true;
				Singleton<FacebookTracking>.Instance.SendFbEvent(FacebookTracking.AD2_DONE);
			}
		});
	}

	public void UseDiamond()
	{
		// The balance is checked again before spending, and the button is then set for the new
		// balance.
		if (playerData.Gem >= 3)
		{
			goldController.EnableX2Gold();
			processBarCustom.SetCurrentProcess(goldX2Data.currentCoolDown / goldX2Data.maxTime);
			playerData.Gem -= 3;
			MMEventManager.TriggerEvent(new MMGemChangeEvent(playerData.Gem));
			x2Image.sprite = x2Sprite;
			isWatchedAd = true;
		}
		if (playerData.Gem < 3)
		{
			gemButton.interactable = false;
		}
		else
		{
			gemButton.interactable = true;
		}
	}

	private void Update()
	{
		SetProgress();
	}

	private void SetProgress()
	{
		// Remaining seconds are truncated and shown as minutes and seconds, so 125.7 reads 02:05.
		int totalSeconds = (int)goldX2Data.currentCoolDown;
		TimeSpan timeSpan = TimeSpan.FromSeconds(totalSeconds);
		timeText.text = timeSpan.ToString("mm\\:ss");
		processBarCustom.SetCurrentProcess(goldX2Data.currentCoolDown / goldX2Data.maxTime);
	}

	public void Openx2Effect()
	{
		if (isWatchedAd)
		{
			successPopup.gameObject.SetActive(value: true);
			SoundManager.PlaySFX("Bonus_Gold");
		}
	}
}
