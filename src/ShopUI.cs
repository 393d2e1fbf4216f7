/*
 * Builds and refreshes the shop list and its quick-buy button. OnEnable fetches playerData before
 * Start runs. Start loads price and cat data, creates one ShopItem per cat level from 1 upward,
 * colours them by unlock state and sets up quick buy. Event handlers refresh the items when a cat
 * unlocks, gold changes or a merge finishes, and a finished merge may randomly offer one cat for a
 * rewarded ad. Quick buy targets a level derived from how many levels have 8 purchases, and the
 * other-shop button unlocks at cat level 6 or after tutorial step 3.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopUI: MonoBehaviour, 
MMEventListener<MMUnlockCatEvent>,
MMEventListener<MMGoldChangeEvent>,
MMEventListener<MMFinishMergeCatEvent>
{
	private List<ShopItem> itemsList = new List<ShopItem>();
	
	private void Start()
	{
		catPrice = gameObject.GetService<DataService>().GetSingleData<CatPrice>("CAT_PRICE");
		catDataCollection = gameObject.GetService<DataService>().GetSingleData<CatDataCollection>("CAT_DATA_COLLECTION");
		templateList = gameObject.GetService<DataService>().GetSingleData<TemplateList>("TEMPLATE");
        
		SetupShopView();
		UpdateViewState();
		CheckQuickBuy();
		// Finishing tutorial step 3 unlocks the other-shop button whatever the cat level.
		if (Singleton<TutorialManager>.Instance.isFinish(3))
		{
			otherButton.interactable = true;
			otherButton.transform.GetChild(0).gameObject.SetActive(false);
			}
	}

    public void SetupShopView()
    {
        // Level 0 is skipped, and item i reads catPrice.dataArray[i - 1], so price rows sit one
        // index below cat levels.
        for (int i = 1; i < catDataCollection.list.Count; i++)
        {
            ShopItem item = Instantiate(shopItem);
            item.Setup(i, catPrice.dataArray[i - 1].Rate, catPrice.dataArray[i - 1].Price);
            item.transform.SetParent(shopContainer);
            item.shopUI = this;
            RectTransform rect = item.GetComponent<RectTransform>();
            rect.localPosition = Vector3.zero;
            rect.anchoredPosition = Vector3.zero;
            rect.localScale = Vector3.one;
            itemsList.Add(item);
        }
    }

    public void UpdateViewState()
    {
        int levelUnlock = SaveData.HighestCatUnlock();
        foreach (var item in itemsList)
        {
            // Levels above the highest unlocked one are drawn as black silhouettes.
            if (item.levelCat <= levelUnlock)
            {
                item.itemImage.color = Color.white;
            }
            else
            {
                item.itemImage.color = Color.black;
            }
        }
    }

    public void QuickBuy()
    {
        int level = FindQuickBuyCat();
        foreach (var item in itemsList)
        {
            if (item.levelCat == level)
            {
				// During the tutorial purchase the quick-buy cat is free and the first buy is
				// recorded; otherwise it is a normal gold purchase.
				if (SaveData.isTutorialBuy())
				{
					item.GenerateFreeCat();
					SaveData.AddFirstBuy();
					} else
				{
					item.GenerateCat(false);
				}
            }
        }
        CheckQuickBuy();
    }

    public void CheckQuickBuy()
    {
		// In the tutorial the button reads "Free" and stays enabled, and the price and icon are
		// left unchanged.
		if (SaveData.isTutorialBuy())
		{
			quickBuyButton.GetComponentInChildren<Text>().text = "Free";
			quickBuyButton.interactable = true; return;}
			
		var catData = catDataCollection.list.Find((x) => x.level == FindQuickBuyCat());
		var item = itemsList.Find(x => x.levelCat == FindQuickBuyCat());
		// Enabled when the discounted price is at most the player's gold.
		if (item.GetPriceWithDiscount() <= playerData.Gold)
		{
			quickBuyButton.interactable = true;
			} else 
		{
			quickBuyButton.interactable = false;
			}
		quickBuyPrice.text = "" + templateList.ParseToString(item.GetPriceWithDiscount());
		
		quickBuyIcon.sprite = catData.catIcon;
		quickBuyIcon.SetNativeSize();
    }

    public void OpenShopView()
    {
        // Clearing isNewFree lets the next finished merge roll for a new ad offer.
        isNewFree = false;
		Singleton<FacebookTracking>.Instance.SendFbEvent(FacebookTracking.SHOP_TAP);
	}
	
	public void CheckAllButton()
	{
		itemsList.ForEach(x => x.CheckUnlock());
	}

    public void OnMMEvent(MMUnlockCatEvent eventType)
    {
        UpdateViewState();
		CheckUnlockOtherShop(eventType.newLevel);
	}
	
	public void OnMMEvent(MMGoldChangeEvent eventType)
    {
        foreach (var shopItem in itemsList)
        {
            shopItem.CheckUnlock();
            // CheckUnlock runs before CheckGoldChange, so the buttons are chosen before the gold
            // check sets whether they can be clicked.
            shopItem.CheckGoldChange(eventType.newGold);
        }
        CheckQuickBuy();
    }

    public void OnMMEvent(MMFinishMergeCatEvent eventType)
    {
		Debug.Log("is new free : " + isNewFree);
		// While an ad offer is pending, merges neither refresh the items nor roll again.
		if (isNewFree) return;
        foreach (var item in itemsList)
        {
            item.CheckUnlock();
        }

        // Range(0, 100) yields 0 to 99, so the test below passes for 11 of the 100 values.
        int random = Random.Range(0, 100);
        Debug.Log("Random : " + random);

        if (random <= 10)
        {
            freeText.SetActive(true);
            // This checks the stored count of catDataCollection.list[i] but enables itemsList[i],
            // which is one level higher. For example, if level 1 has 8 purchases and level 2 has
            // 3, level 3 gets the ad.
            for (int i = 1; i < itemsList.Count; i++)
            {
                int buyTimes = PlayerPrefs.GetInt("Shopping_" + catDataCollection.list[i].catName);
                if (buyTimes < 8)
                {
                    itemsList[i].EnableAds();
                    isNewFree = true;
                    break;
                }
            }
        }
    }

    private int FindQuickBuyCat()
    {
        // Counts the levels with at least 8 purchases, plus one, and subtracts 5 when that still
        // leaves more than 1. For example, 8 such levels give 9 - 5 = 4, while 5 give 6 - 5 = 1,
        // so the result is level 1.
        int findValue = playerData.catShoppingTimes.FindAll(x => x >= 8).Count + 1;
        int result = 1;
        if (findValue - 5 > 1)
        {
            result = findValue - 5;
        }

        return result;
    }

    CatPrice catPrice;
    CatDataCollection catDataCollection;
    PlayerData playerData;

    public GameObject ShopView;
    public Transform shopContainer;
    public ShopItem shopItem;
    public GameObject fullSlotPopup;
    public Button quickBuyButton;
    public Image quickBuyIcon;
    public Text quickBuyPrice;
    public TemplateList templateList;
    public Button otherButton;
    public GameObject shopTutorial;
    public GameObject freeText;

    public Animator buildEffect;
    bool isNewFree;

    void OnEnable()
    {
		// Fetched here so that it is set before Start and the event handlers need it.
		if(playerData== null)
			playerData = gameObject.GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");
		EventRegister.MMEventStartListening<MMUnlockCatEvent>(this);
        EventRegister.MMEventStartListening<MMUnlockCatEvent>(this);
        EventRegister.MMEventStartListening<MMGoldChangeEvent>(this);
        EventRegister.MMEventStartListening<MMFinishMergeCatEvent>(this);
        CheckUnlockOtherShop(SaveData.HighestCatUnlock());
    }
    
    void OnDisable()
    {
        EventRegister.MMEventStopListening<MMUnlockCatEvent>(this);
        EventRegister.MMEventStopListening<MMUnlockCatEvent>(this);
        EventRegister.MMEventStopListening<MMGoldChangeEvent>(this);
        EventRegister.MMEventStopListening<MMFinishMergeCatEvent>(this);
    }
	
	private void CheckUnlockOtherShop (int catLevel)
	{
		Debug.Log("cat level : " + catLevel);
		// Level 6 or higher makes the button interactable and hides its first child.
		if (catLevel >= 6)
		{
			otherButton.interactable = true;
			otherButton.transform.GetChild(0).gameObject.SetActive(false);
			}
		// The tutorial overlay shows only at level 6 or higher while tutorial step 3 is
		// unfinished.
		if (catLevel < 6 || Singleton<TutorialManager>.Instance.isFinish(3))
		{
			shopTutorial.SetActive(false);
			} else
		{
			shopTutorial.SetActive(true);
			}
		}
}
