/*
 * Builds a list of booster rows from the stored booster collection, keeps each row's buy state
 * current after purchases, and shows the player's active fishing-earnings and shop-discount
 * bonuses. Start loads the collection and creates the rows once. OnEnable refreshes the two bonus
 * texts and reorders the rows so buyable ones come first each time the popup opens. Each row's
 * OnBuyItem event lights the notify marker and makes every row re-check its state.
 */
using System.Collections.Generic;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using TalnoNex.Booster;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoosterPopup : MonoBehaviour
{
	private List<BoosterItem> boosters = new List<BoosterItem>();

	public BoosterCollection boosterCollection;

	public BoosterItem boosterItemPrefab;

	public RectTransform container;

	public GameObject notify;

	public Text fishingEarningText;

	public Text discountText;

	private PlayerData playerData;

	private void Start()
	{
		boosterCollection = gameObject.GetService<DataService>().GetSingleData<BoosterCollection>("BOOSTER_COLLECTION");
		SetupPopup();
	}

	private void SetupPopup()
	{
		for (int i = 0; i < boosterCollection.list.Count; i++)
		{
			BoosterItem item = Instantiate(boosterItemPrefab);
			boosters.Add(item);
			item.transform.SetParent(container);
			// Both handlers stay subscribed for the life of the row, and nothing shown here
			// removes the rows once they are created.
			item.OnBuyItem += UpdateNotify;
			item.OnBuyItem += CheckAllItems;
			RectTransform rect = item.GetComponent<RectTransform>();
			rect.localPosition = Vector3.zero;
			rect.anchoredPosition = Vector3.zero;
			rect.localScale = Vector3.one;
			item.Setup(boosterCollection.list[i]);
		}
		Sort();
	}

	private void OnEnable()
	{
		if (playerData == null)
		{
			playerData = gameObject.GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");
		}
		if (playerData.fishingEarnLevel > 0)
		{
			Booster booster = boosterCollection.list.Find((Booster x) => x.level == playerData.fishingEarnLevel && x.boosterType == BoosterType.FishingGoldEarn);
			// The bonus for the current level is stored as a fraction, so 0.25 becomes 25, and the
			// int cast drops any fractional percent.
			fishingEarningText.text = "- FISHING EARNINGS INCREASE " + (int)(booster.value * 100f) + "%";
		}
		else
		{
			fishingEarningText.text = "- NO FISHING EARNINGS BONUS";
		}
		if (playerData.discountShopLevel > 0)
		{
			Booster discountBooster = boosterCollection.list.Find((Booster x) => x.level == playerData.discountShopLevel && x.boosterType == BoosterType.ShopDiscount);
			discountText.text = "- ALL CATS " + (int)(discountBooster.value * 100f) + "% OFF";
		}
		else
		{
			discountText.text = "- NO DISCOUNT IN SHOP";
		}
		// OnEnable runs before Start on the first activation, so the rows don't exist yet and
		// sorting waits until later openings.
		if (boosters != null && boosters.Count > 0)
		{
			Sort();
		}
	}

	private void UpdateNotify()
	{
		notify.SetActive(true);
	}

	private void CheckAllItems()
	{
		// A purchase spends gold and opens the next level of its track, so every row re-checks
		// its buy button.
		boosters.ForEach((BoosterItem x) => x.CheckState());
	}

	private void Sort()
	{
		// Each buyable row in turn moves to the top, so the last one found ends first: buyable A
		// and B give B, A, then the rest.
		List<BoosterItem> buyable = boosters.FindAll((BoosterItem x) => x.isCanBuy());
		for (int i = 0; i < buyable.Count; i++)
		{
			buyable[i].transform.SetAsFirstSibling();
		}
	}

	public BoosterItem GetFirst()
	{
		// Returns the first row created, which need not be the first row shown after sorting.
		return boosters[0];
	}
}
