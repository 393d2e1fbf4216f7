/*
 * Drives one cat entry in the shop. It shows the icon, level, name and price, and turns a gold,
 * gem or rewarded-ad request into a new egg cat on the first empty spot. The price grows
 * geometrically with the stored purchase count and is cut by the current shop-discount booster.
 * UpdatePrice must run before GetPriceWithDiscount is read. CheckUnlock picks which of the lock,
 * gold, gem and ad buttons appear; EnableAds forces the ad button, and hasAd stops CheckUnlock
 * from overriding it until the item is enabled or disabled again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour 
{
    /// <summary>
    /// Data is cached in Awake because OnEnable, which follows it, already needs templateList and
    /// playerData for the price.
    /// </summary>
    private void Awake()
    {
        templateList = gameObject.GetService<DataService>().GetSingleData<TemplateList>("TEMPLATE");
        catData = gameObject.GetService<DataService>().GetSingleData<CatDataCollection>("CAT_DATA_COLLECTION");
        playerData = gameObject.GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");
        boosterCollection = gameObject.GetService<DataService>().GetSingleData<BoosterCollection>("BOOSTER_COLLECTION");
    }

    private void OnEnable()
    {
        // The price is recomputed on each enable so that a discount level bought meanwhile is
        // shown; clearing hasAd hands the buttons back to CheckUnlock.
        UpdatePrice();
        priceText.text = "" + templateList.ParseToString(GetPriceWithDiscount());
		SetDiscountText();
        hasAd = false;
    }
	
	/// <summary>
	/// _level indexes catData.list directly and also becomes levelCat. The purchase count is
	/// restored from PlayerPrefs under "Shopping_" plus the cat name, so it survives restarts.
	/// </summary>
	public void Setup(int _level, float _ratioPrice, double _originValue)
    {
		level = _level;
        levelCat = level;
        itemImage.sprite = catData.list[level].catIcon;
        itemImage.SetNativeSize();
    
        ratioPrice = _ratioPrice;
        originValue = _originValue;
        shoppingTimes = PlayerPrefs.GetInt("Shopping_" + catData.list[level].catName);
        UpdatePrice();
        priceText.text = "" + templateList.ParseToString(GetPriceWithDiscount());
        levelText.text = "" + levelCat;
        nameText.text = "" + catData.list[level].catName;
		
		SetDiscountText();
        CheckUnlock();
    }

	void SetDiscountText()
	{
		float discountValue = GetDiscount();
		if (discountValue > 0)
		{
			// Shown as a whole percent: a value of 0.15 gives "15%" over "OFF". With no discount
			// the whole badge parent is hidden.
			discountText.text = "<b><size=30>" + (int)(discountValue * 100) + "%</size></b><size=20>\nOFF</size>";
			discountText.transform.parent.gameObject.SetActive(true);
			}
		else
		{
			discountText.transform.parent.gameObject.SetActive(false);
			}
	}

    public void CheckGoldChange(double gold)
    {
        // Gold equal to the price is enough to enable buying.
        if (gold < GetPriceWithDiscount())
        {
            buyButton.interactable = false;
        }
        else
        {
            buyButton.interactable = true;
        }
    }

    public void CheckUnlock()
    {
        if(hasAd)
            return;
			
        // The highest unlocked level shows only the lock button, whatever else is set.
        if(levelCat == SaveData.HighestCatUnlock())
        {
            gemButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(false);
            lockButton.gameObject.SetActive(true);
            return;
        }
        
        
		// While the ad button is active, gold and gem buying are hidden and the lock button is
		// left as it is.
		if (adsButton.gameObject.activeInHierarchy)
		{
			gemButton.gameObject.SetActive(false);
			buyButton.gameObject.SetActive(false);
			} else 
		{
			lockButton.gameObject.SetActive(false);
			if (levelCat <= SaveData.HighestCatUnlock())
			{
				// Level 1 always sells for gold. A higher level sells for gems until the level
				// below it has 8 stored gold purchases; for example, level 3 with level 2 at count
				// 5 shows the gem button.
				if (levelCat == 1)
				{
					buyButton.gameObject.SetActive(true);
					}
				else
				{
					if (PlayerPrefs.GetInt("Shopping_" + catData.list[levelCat - 1].catName) < 8)
					{
						gemButton.gameObject.SetActive(true);
						buyButton.gameObject.SetActive(false);
					} else 
					{
						buyButton.gameObject.SetActive(true);
						gemButton.gameObject.SetActive(false);
						}
					}
				} else
				{
					buyButton.gameObject.SetActive(false);
					gemButton.gameObject.SetActive(false);
					}
			// 5 gems is the gem price, the same figure that GenerateCat checks and BuyCatBuyGem
			// deducts.
			if (playerData.Gem < 5)
			{
				gemButton.interactable = false;
				} else
				{
					gemButton.interactable = true;
					}
			}
    }

    public void EnableAds()
    {
        buyButton.gameObject.SetActive(false);
        gemButton.gameObject.SetActive(false);
        adsButton.gameObject.SetActive(true);
        hasAd = true;
    }

    /// <summary>
    /// Checks affordability first, then needs an empty spot. The cat comes from the pool as an egg
    /// 2.5 units above the spot, and the assign and buy events fire before payment. With no spot,
    /// the full popup opens and nothing is charged; in both cases ShopUI refreshes quick buy and
    /// all buttons.
    /// </summary>
    public void GenerateCat(bool useGem)
    {
        if (!useGem && Singleton<GoldController>.Instance.GetGold() < GetPriceWithDiscount()) return;
        if(useGem && playerData.Gem < 5) return;
		
		var spots = SpotManager.Instance.FindEmptySpots();
        if (spots != null && spots.Count > 0)
        {
            Cat cat = PoolingSystem.Instance.CreateNewObjectInPool(PoolID.Cat).GetComponent<Cat>();
            cat.isEgg = true;
            cat.isFishing = false;
            cat.SetLevel(levelCat);

            cat.transform.position = spots[0].transform.position + new Vector3(0f, 2.5f);
            MMEventManager.TriggerEvent(new MMAssignCatToSpotEvent
                (cat, spots[0]));
            MMEventManager.TriggerEvent(new MMBuyCatEvent(cat));

            if (!useGem) BuyCat();
            else BuyCatBuyGem();
            
        }
        else
        {
            shopUI.fullSlotPopup.SetActive(true);
        }
        shopUI.CheckQuickBuy();
        shopUI.CheckAllButton();
    }

    /// <summary>
    /// Charges nothing and sets neither isEgg nor isFishing. With no spot, it only opens the full
    /// popup if that popup is not already showing.
    /// </summary>
    public void GenerateFreeCat()
    {
        var spots = SpotManager.Instance.FindEmptySpots();
        if (spots != null && spots.Count > 0)
        {
            Cat cat = PoolingSystem.Instance.CreateNewObjectInPool(PoolID.Cat).GetComponent<Cat>();
            cat.SetLevel(levelCat);
            cat.transform.position = spots[0].transform.position + new Vector3(0f, 2.5f);
            MMEventManager.TriggerEvent(new MMAssignCatToSpotEvent
                (cat, spots[0]));
            MMEventManager.TriggerEvent(new MMBuyCatEvent(cat));
            return;
        }

        if (!shopUI.fullSlotPopup.activeSelf)
        {
            shopUI.fullSlotPopup.SetActive(true);
            return;
        }
    }

    private void BuyCat()
    {
        // The current discounted price is spent before the count rises. The price is then
        // recalculated, so each purchase makes the next one dearer.
        Singleton<GoldController>.Instance.SpendGold(GetPriceWithDiscount());
        shoppingTimes++;
		// Only the eighth purchase exactly calls SetQuickBuy with the next level; this is the same
		// 8-purchase count that CheckUnlock reads for the level above.
		if (shoppingTimes == 8)
		{
			SaveData.SetQuickBuy(levelCat + 1);
			}
        playerData.AddShoppingTimes(level);

        PlayerPrefs.SetInt("Shopping_" + catData.list[levelCat].catName, shoppingTimes);
        UpdatePrice();
        priceText.text = "" + templateList.ParseToString(GetPriceWithDiscount());
        PlayEffectBuy();
    }

    /// <summary>
    /// Gem buys leave shoppingTimes unchanged, so they neither raise the gold price nor count
    /// toward the 8 purchases.
    /// </summary>
    private void BuyCatBuyGem()
    {
        playerData.Gem -= 5;
        PlayEffectBuy();
        MMEventManager.TriggerEvent(new MMGemChangeEvent(playerData.Gem));
    }

    private void PlayEffectBuy()
    {
        // The effect plays only while the shop view is open. The animator's parent is moved to
        // this item's button, and CrossFade with duration 0 switches straight to "Play".
        if (shopUI.ShopView.activeSelf)
        {
            shopUI.buildEffect.gameObject.transform.parent.position = buyButton.transform.position;
            shopUI.buildEffect.gameObject.SetActive(true);
            shopUI.buildEffect.CrossFade("Play", 0);
        }
    }
    public void WatchAd()
    {
		// In the editor a cat is spawned at once without an ad. The reward request below is
		// outside this branch, so it still runs afterwards.
		if (Application.isEditor)
		{
			var spots = SpotManager.Instance.FindEmptySpots();
			if (spots != null && spots.Count > 0)
			{
				Cat cat = PoolingSystem.Instance.CreateNewObjectInPool(PoolID.Cat).GetComponent<Cat>();
				cat.isEgg = true;
				cat.isFishing = false;
				cat.SetLevel(levelCat);

				cat.transform.position = spots[0].transform.position + new Vector3(0f, 2.5f);
				MMEventManager.TriggerEvent(new MMAssignCatToSpotEvent
					(cat, spots[0]));
				MMEventManager.TriggerEvent(new MMBuyCatEvent(cat));
				
				PlayEffectBuy();
			}
			else
			{
				shopUI.fullSlotPopup.SetActive(true);
			}
			}
        Singleton<GoogleMobileAdsBehaviour>.Instance.ShowAdmobReward(
            x =>
            {
                // The callback's flag tells whether the reward was earned; only then is a cat
                // spawned and the tracking event sent.
                if (x)
                {
                    var spots = SpotManager.Instance.FindEmptySpots();
                    if (spots != null && spots.Count > 0)
                    {
                        Cat cat = PoolingSystem.Instance.CreateNewObjectInPool(PoolID.Cat).GetComponent<Cat>();
                        cat.isEgg = true;
                        cat.isFishing = false;
                        cat.SetLevel(levelCat);

                        cat.transform.position = spots[0].transform.position + new Vector3(0f, 2.5f);
                        MMEventManager.TriggerEvent(new MMAssignCatToSpotEvent
                            (cat, spots[0]));
                        MMEventManager.TriggerEvent(new MMBuyCatEvent(cat));
                        
                        PlayEffectBuy();
						Singleton<FacebookTracking>.Instance.SendFbEvent(FacebookTracking.FREECAT_TAP);
                    }
                    else
                    {
                        shopUI.fullSlotPopup.SetActive(true);
                    }
                }
            });
    }

    public void OpenCatInfomation()
    {
        Singleton<MainGameUI>.Instance.ShowInfoPopup(catData.list[level]);
    }

    private void  UpdatePrice()
    {
        // For example, originValue 100, ratio 1.2 and 2 purchases give 100 * 1.44 = 144.
        shoppingPrice = originValue * Mathf.Pow(ratioPrice, shoppingTimes);

    }
	
	public double GetPriceWithDiscount()
	{
		// The discount is a fraction: 144 with a discount of 0.1 gives 129.6.
		return shoppingPrice * (1 - GetDiscount())  ;
		}
		
	public float GetDiscount()
	{
		// Discount level 0 means no discount. Otherwise the ShopDiscount booster at exactly that
		// level supplies the fraction.
		int maxLevelDiscount = playerData.discountShopLevel;
		if (maxLevelDiscount == 0)
		{
			return 0;
			}
			
		var booster = boosterCollection.list.Find(x => x.boosterType == BoosterType.ShopDiscount && x.level == maxLevelDiscount);
		return booster.value;
		}

    public ShopUI shopUI;
    public float ratioPrice;
    public double originValue;
    public int shoppingTimes;
    public double shoppingPrice;
    public bool canBuyByGold;
    private TemplateList templateList;

    public Image itemImage;
    public Text priceText;
    public Text levelText;
    public Text nameText;
	public Text discountText;
    public Button buyButton;
    public Button gemButton;
    public Button infomation;
    public Button lockButton;
    public Button adsButton;
    int level;
    bool hasAd;

    public int levelCat;
    CatDataCollection catData;
    PlayerData playerData;
    BoosterCollection boosterCollection;
	
	private void OnDisable()
    {
        // Disabling drops the forced ad offer, so the next time it opens the item shows its normal
        // buttons.
        hasAd = false;
        adsButton.gameObject.SetActive(false);
    }
}
