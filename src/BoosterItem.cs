/*
 * Shows one booster in a shop list and handles buying it. Setup fills the labels from a Booster
 * and wires the buy button. CheckState then sets the owned, locked and buy visuals from
 * PlayerData, and it runs again on every enable. BuyBooster raises the matching booster level,
 * records the ID as unlocked, spends gold and notifies listeners through OnBuyItem. isCanBuy
 * repeats the unlock test from CheckState but does not check gold.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using TalnoNex.Booster;

public class BoosterItem : MonoBehaviour
{
    public Text boosterName;
    public Text boosterDescription;
    public Button buyButton;
    public Image boosterIcon;
    public GameObject ownedIcon;
    public GameObject lockedIcon;
    public Text priceText;
	public Action OnBuyItem;

	[HideInInspector]
	public Booster booster;

    PlayerData playerData;
    TemplateList templateList;
	
	/// <summary>
	/// PlayerData is fetched here, so OnEnable can fire before Setup; the null-booster guard in
	/// CheckState makes that first call do nothing.
	/// </summary>
	void OnEnable()
    {
		if(playerData== null)
			playerData = gameObject.GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");
		
		CheckState();
    }
	
    public void Setup(Booster _booster)
    {
        templateList = gameObject.GetService<DataService>().GetSingleData<TemplateList>("TEMPLATE");
		
        booster = _booster;

        boosterName.text = booster.boosterName;
        boosterDescription.text = booster.description;
        boosterIcon.sprite = _booster.image;
		// A cost of 0 shows "FREE" instead of a formatted amount.
		if (booster.cost != 0)
		{
			priceText.text = templateList.ParseToString(booster.cost);
			}
		else
		{
			priceText.text = "FREE";
			}
        boosterIcon.SetNativeSize();
        buyButton.onClick.AddListener(BuyBooster);
        CheckState();
    }

    public void CheckState()
    {
        // Returns early until Setup has assigned a booster.
        if (booster == null) return;

        var containBooster = playerData.boostersUnlocked.Contains(booster.ID);
        if(containBooster == false)
        {
            ownedIcon.SetActive(false);
            // A booster is offered only up to one level above the player's current level of that
            // type. For example, fishingEarnLevel 2 makes level 3 buyable (2 + 1 >= 3) but keeps
            // level 4 locked.
            if ((booster.boosterType == BoosterType.FishingGoldEarn && playerData.fishingEarnLevel + 1 >= booster.level) || 
				(booster.boosterType == BoosterType.ShopDiscount && playerData.discountShopLevel + 1 >= booster.level))
            {
                buyButton.gameObject.SetActive(true);
                lockedIcon.SetActive(false);

				// A free booster stays clickable whatever the player's gold.
				if (booster.cost <= playerData.Gold || booster.cost == 0)
                    buyButton.interactable = true;
                else
                    buyButton.interactable = false;
            }
            else
            {
                buyButton.gameObject.SetActive(false);
                lockedIcon.SetActive(true);
            }
        }

        else
        {
            ownedIcon.SetActive(true);
            buyButton.gameObject.SetActive(false);
            lockedIcon.SetActive(false);
        }
    }

    public void BuyBooster()
    {
		// Any type other than FishingGoldEarn raises discountShopLevel, which ShopItem.GetDiscount
		// reads.
		if (booster.boosterType == BoosterType.FishingGoldEarn)
		{
			playerData.fishingEarnLevel++;
			} else {playerData.discountShopLevel++;}
		
		MMEventManager.TriggerEvent(new BuyBoosterEvent());
        playerData.boostersUnlocked.Add(booster.ID);
        // Appends "-" plus the ID to the stored string, so buying ID 3 and then ID 5 from empty
        // gives "-3-5".
        PlayerPrefs.SetString("NewBooster", PlayerPrefs.GetString("NewBooster") + "-" + booster.ID);
        Singleton<GoldController>.Instance.SpendGold(booster.cost);
        ownedIcon.SetActive(true);
		buyButton.gameObject.SetActive(false);
		buyButton.transform.localScale = Vector3.one;
		
		// Listeners run after ownership and gold are updated, but before the gold display
		// refreshes.
		OnBuyItem?.Invoke();
		
		Singleton<GoldController>.Instance.UpdateGoldInfo();
	}
	
	/// <summary>
	/// Returns true when the booster is not owned and its level is reachable; cost and gold are
	/// ignored.
	/// </summary>
	public bool isCanBuy()
	{
		var containBooster = playerData.boostersUnlocked.Contains(booster.ID);
        if(containBooster == false)
        {
            if ((booster.boosterType == BoosterType.FishingGoldEarn && playerData.fishingEarnLevel + 1 >= booster.level) || 
			(booster.boosterType == BoosterType.ShopDiscount && playerData.discountShopLevel + 1 >= booster.level))
			{
				return true;
			}
		}
		return false;
	}
}
