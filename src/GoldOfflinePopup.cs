/*
 * Offers the gold earned while away, either as it is, doubled after a rewarded ad, or tripled for
 * 3 gems. Setup stores the amount and wires up the buttons, and each choice adds gold through
 * GoldController and closes the popup.
 */
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GoldOfflinePopup : MonoBehaviour
{
	public Text valueText;

	public Button x2Btn;

	public Button x3Btn;

	private PlayerData playerData;

	private double currentValue;

	private void Start()
	{
	}

	public void Setup(double _value)
	{
		currentValue = _value;
		if (playerData == null)
		{
			playerData = gameObject.GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");
		}
		// Tripling costs three gems, so below that balance the button is dimmed and disabled.
		if (playerData.Gem >= 3)
		{
			x3Btn.GetComponent<CanvasGroup>().alpha = 1f;
			x3Btn.interactable = true;
		}
		else
		{
			x3Btn.GetComponent<CanvasGroup>().alpha = 0.6f;
			x3Btn.interactable = false;
		}
		// Setup runs at start and again when focus returns, so the old listeners are removed first.
		x2Btn.onClick.RemoveAllListeners();
		x3Btn.onClick.RemoveAllListeners();
		x2Btn.onClick.AddListener(delegate
		{
			WatchAdsToX2();
		});
		x3Btn.onClick.AddListener(delegate
		{
			SpendDiamondToX3();
		});
	}

	private void WatchAdsToX2()
	{
		Singleton<GoogleMobileAdsBehaviour>.Instance.ShowAdmobReward(delegate(bool x)
		{
			// A failed or skipped ad closes the popup without paying out any gold.
			if (x)
			{
				Singleton<GoldController>.Instance.AddGold(currentValue * 2.0);
				base.gameObject.SetActive(value: false);
			}
			else
			{
				base.gameObject.SetActive(value: false);
			}
		});
	}

	private void SpendDiamondToX3()
	{
		// The balance is not checked again here, so this relies on Setup having disabled the
		// button below 3 gems.
		playerData.Gem -= 3;
		MMEventManager.TriggerEvent(new MMGemChangeEvent(playerData.Gem));
		Singleton<GoldController>.Instance.AddGold(currentValue * 3.0);
		base.gameObject.SetActive(value: false);
	}

	public void AddGoldClose()
	{
		Singleton<GoldController>.Instance.AddGold(currentValue);
		base.gameObject.SetActive(value: false);
	}
}
