// The host's part: builds in code the objects and references that the game's Unity scene would
// hold, with its buttons wired as the scene's listeners would be. Art is blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using BansheeGz.BGSpline.Curve;
using DG.Tweening;
using Spine.Unity;
using TalnoNex;
using TalnoNex.Game;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in code and wires references directly or by reflection. Build is the
/// entry point. Every helper returns a new object placed under the given parent, and Build hands
/// the results to other components' fields as it goes.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The pond's fishing spot positions from left to right, 1.6 units apart at height 4. Build
    /// makes one fishing spot per entry, so this array's length sets how many there are. The first
    /// two go to preDefineFishingSpot and any later ones go to orderUnlockFishing.
    /// </summary>
    public static readonly Vector2[] FishingSpotPositions = { new Vector2(-1.6f, 4f), new Vector2(0f, 4f), new Vector2(1.6f, 4f) };

    /// <summary>
    /// Creates a plain GameObject and adds each listed component in the order given.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        // With false, the child keeps its default local position, rotation and scale, so it starts
        // at its parent's origin until a position is set.
        go.transform.SetParent(parent, false);
        foreach (var type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    // A UI object: its transform is a RectTransform.
    static GameObject UI(string name, Transform parent, params Type[] components)
    {
        // Passing RectTransform to the constructor makes the transform a RectTransform from the
        // start, which Unity's UI components require before Text or Image is added.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        foreach (var type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    /// <summary>
    /// Top-level objects start inactive, so none of their components wake while Build is still
    /// filling in references. Build switches them on at the end in a fixed order.
    /// </summary>
    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static T Get<T>(GameObject go) where T : Component
    {
        return go.GetComponent<T>();
    }

    /// <summary>
    /// An empty label is left out of the host's show command, because that command lists only
    /// non-empty texts.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        var label = UI(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Every button gets an Image and a Button. With a null target no listener is added, and the
    /// click does nothing. Otherwise the named method on target becomes a listener with the
    /// optional argument. For example, ShopButton's target is ShopView's GameObject with method
    /// SetActive and argument true, so a click shows the view.
    /// </summary>
    static Button Button(string name, Transform parent, UnityEngine.Object target, string method, object argument = null)
    {
        var button = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (target != null)
        {
            button.onClick.AddPersistentListener(target, method, argument);
        }
        return button;
    }

    /// <summary>
    /// A Sprite with only its name set and no texture.
    /// </summary>
    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    // A popup that shows and hides through PopupAnimation; the hide clip ends by disabling it.
    static GameObject Popup(string name, Transform parent, params Type[] components)
    {
        // Animator and PopupAnimation are added before any extra components, so every popup
        // carries both whatever the caller passes.
        var popup = UI(name, parent, typeof(Animator), typeof(PopupAnimation));
        foreach (var type in components)
        {
            popup.AddComponent(type);
        }
        var animation = popup.GetComponent<PopupAnimation>();
        // "Hide" here is the same key registered in clipEndMessages below, so the hide clip's end
        // sends DisableObject to this popup.
        animation.EnableAnimation = "Show";
        animation.DisableAniamtion = "Hide";
        popup.GetComponent<Animator>().clipEndMessages["Hide"] = "DisableObject";
        // Each popup gets its own CloseButton wired to AnimationDisable. The double-gold popup
        // later finds this button by name with transform.Find and adds a second listener to it.
        Button("CloseButton", popup.transform, animation, "AnimationDisable");
        Label("Title", popup.transform, name);
        // It is deactivated only after its children exist, so the popup and everything in it start
        // hidden.
        popup.SetActive(false);
        return popup;
    }

    /// <summary>
    /// Writes an instance field by name, public or not, on the object's runtime type. If no field
    /// has that name, GetField returns null and the call fails.
    /// </summary>
    static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>
    /// Places the curve object at position and appends the points in order. Each fish path has five
    /// points whose first and last are equal, so the path closes into a loop.
    /// </summary>
    static BGCurve Curve(string name, Transform parent, Vector2 position, params Vector3[] points)
    {
        var curve = Make(name, parent, typeof(BGCurve)).GetComponent<BGCurve>();
        curve.transform.position = position;
        curve.points.AddRange(points);
        return curve;
    }

    /// <summary>
    /// Builds the scene with every object inactive, then activates it in the scripts' order.
    /// </summary>
    public static void Build()
    {
        // Services is the first root so it can be activated first. Its service list is filled
        // before that.
        var services = Root("Services");
        var serviceCenter = services.AddComponent<ServiceCenter>();
        // The list is written through reflection under the field name "services", with the data,
        // object-reference and tracking services in that order.
        SetField(serviceCenter, "services", new List<IGameService> { new DataProviderService(), new ObjectReferenceService(), new TrackingService() });
        services.AddComponent<GoogleMobileAdsBehaviour>();
        services.AddComponent<FacebookTracking>();
        services.AddComponent<ShareSupport>();

        var dataLoad = Root("DataLoad");
        // DataLoad gets the service center directly. It stays inactive until Services has been
        // switched on.
        dataLoad.AddComponent<DataLoadSupport>().serviceCenter = serviceCenter;

        var game = Root("Game");
        var camera = Make("Main Camera", game.transform, typeof(Camera));
        camera.tag = "MainCamera";
        // The camera sits 10 units back on z, so the board at z 0 lies in front of it. The host
        // turns world positions into screen points for taps and drags through the main camera.
        camera.transform.position = new Vector3(0, 0, -10);
        Make("EventSystem", game.transform, typeof(EventSystem));
        Make("TutorialManager", game.transform, typeof(TutorialManager));
        Make("DataController", game.transform, typeof(DataController));

        // Prefabs: the pooled cat and effects, the shop and booster rows.
        var pool = Make("PoolingSystem", game.transform, typeof(PoolingSystem)).GetComponent<PoolingSystem>();
        var catPrefab = BuildCatPrefab();
        // Three empty effect objects are made into prefabs. UnlockEffect and CollectCoin go into
        // the pool, and RecycleEffect is handed to Recycle further down.
        var unlockEffect = new GameObject("UnlockEffect");
        Engine.MakePrefab(unlockEffect);
        var collectCoin = new GameObject("CollectCoin");
        Engine.MakePrefab(collectCoin);
        var recycleEffect = new GameObject("RecycleEffect");
        Engine.MakePrefab(recycleEffect);
        // The pool stores the cat's GameObject, not the Cat component that BuildCatPrefab returns.
        pool.prefabs.Add(new PoolPrefab { id = PoolID.Cat, prefab = catPrefab.gameObject });
        pool.prefabs.Add(new PoolPrefab { id = PoolID.UnlockCat, prefab = unlockEffect });
        pool.prefabs.Add(new PoolPrefab { id = PoolID.CollectCoin, prefab = collectCoin });

        // The board: normal spots in a grid (the last row hidden until unlocked) and the pond's
        // fishing spots (two from the start, the third unlocked later).
        var spotManager = Make("SpotManager", game.transform, typeof(SpotManager)).GetComponent<SpotManager>();
        var board = Make("Board", game.transform);
        spotManager.spots = new List<Spot>();
        spotManager.fishingSpots = new List<Spot>();
        spotManager.preDefineFishingSpot = new List<Spot>();
        spotManager.orderUnlockFishing = new List<Spot>();
        // Grid ids run 1 to 12, row by row. Fishing spots take ids from 101 up, so the two ranges
        // never meet.
        int id = 1;
        for (int row = 0; row < 4; row++)
        {
            for (int column = 0; column < 3; column++)
            {
                // The columns give x values -1.6, 0 and 1.6, and the rows give y values 2, 0.4,
                // -1.2 and -2.8. For example, id 5 is row 1, column 1, at (0, 0.4).
                var spot = BuildSpot("Spot" + id, board.transform, id, new Vector2(-1.6f + 1.6f * column, 2f - 1.6f * row));
                // Only rows 0 to 2 start active, so ids 10 to 12 stay hidden.
                spot.gameObject.SetActive(row < 3);
                spotManager.spots.Add(spot);
                id++;
            }
        }
        for (int i = 0; i < FishingSpotPositions.Length; i++)
        {
            // Ids are 101, 102 and 103. Each fishing spot goes into both spots and fishingSpots,
            // so spots ends with 15 entries. Index 0 and 1 are predefined and index 2 waits to be
            // unlocked.
            var spot = BuildFishingSpot("FishingSpot" + (i + 1), board.transform, 100 + i + 1, FishingSpotPositions[i]);
            spotManager.spots.Add(spot);
            spotManager.fishingSpots.Add(spot);
            (i < 2 ? spotManager.preDefineFishingSpot : spotManager.orderUnlockFishing).Add(spot);
        }
        for (int i = 0; i < 3; i++)
        {
            var fish = Make("Fish" + (i + 1), board.transform, typeof(SpriteRenderer), typeof(Fish)).GetComponent<Fish>();
            // All three paths are centred on (0, 3.2), and i scales the offsets at the loop's
            // ends. Fish1's ends sit at y 0, and Fish3's start at y 0.6 and pass through -0.6.
            fish.BGCurve = Curve("FishPath" + (i + 1), board.transform, new Vector2(0, 3.2f), new Vector3(-2, 0.3f * i), new Vector3(0, 0.5f), new Vector3(2, -0.3f * i), new Vector3(0, -0.5f), new Vector3(-2, 0.3f * i));
        }

        var goldController = Make("GoldController", game.transform, typeof(GoldController)).GetComponent<GoldController>();
        // GoldController is given spotManager's fishingSpots list as assigned here.
        goldController.fishingSpot = spotManager.fishingSpots;
        goldController.goldEffect = Make("GoldEffect", game.transform);
        // The gold effect starts hidden.
        goldController.goldEffect.SetActive(false);
        Make("GameSetup", game.transform, typeof(GameSetup)).GetComponent<GameSetup>().catPrefab = catPrefab;
        var recycle = Make("Recycle", game.transform, typeof(Recycle)).GetComponent<Recycle>();
        // Recycle sits at y -4.6, below the grid's lowest row at -2.8.
        recycle.transform.position = new Vector3(0, -4.6f, 0);
        recycle.recycleEffect = recycleEffect;
        Make("Skip", game.transform, typeof(Skip)).GetComponent<Skip>().timeToSkip = 3600;

        var canvas = UI("Canvas", game.transform);
        // Screens must be built before the character. BuildRoom, called from BuildScreens, creates
        // Room under game, and BuildCharacter finds it with game.Find("Room").
        BuildScreens(canvas.transform, game.transform);
        BuildCharacter(game.transform, canvas.transform);

        // Script order: the services and the data first, then the scene.
        services.SetActive(true);
        dataLoad.SetActive(true);
        // The popup's reference to the Booster Collection asset: the one the data service holds.
        game.GetComponentInChildren<BoosterPopup>(true).boosterCollection = serviceCenter.GetService<DataService>().GetSingleData<BoosterCollection>("BOOSTER_COLLECTION");
        // Game is activated last, after the BoosterPopup field is filled. The lookup above passes
        // true because everything under game is still inactive and would otherwise not be found.
        game.SetActive(true);
    }

    /// <summary>
    /// Builds the cat once as a prefab root with two spine children, OnSpot and Fishing, and
    /// returns its Cat component. CatGraphic, CatMovement and SpinePlayInFrame all point at this
    /// Cat or at the Fishing animation.
    /// </summary>
    static Cat BuildCatPrefab()
    {
        var root = new GameObject("Cat");
        Engine.MakePrefab(root);
        var cat = root.AddComponent<Cat>();
        var onSpot = Make("OnSpot", root.transform, typeof(SkeletonAnimation), typeof(MeshRenderer));
        var fishing = Make("Fishing", root.transform, typeof(SkeletonAnimation), typeof(MeshRenderer));
        var graphic = root.AddComponent<CatGraphic>();
        graphic.cat = cat;
        graphic._animationOnSpot = Get<SkeletonAnimation>(onSpot);
        graphic._animationFishing = Get<SkeletonAnimation>(fishing);
        // The unlock button is part of the prefab, and its listener calls Unlock on this prefab's
        // Cat.
        graphic.unlockButton = Button("UnlockButton", root.transform, cat, "Unlock").gameObject;
        graphic.highlight = Make("Highlight", root.transform);
        // Highlight and Waiting both start hidden.
        graphic.highlight.SetActive(false);
        graphic.waiting = Make("Waiting", root.transform);
        graphic.waiting.SetActive(false);
        root.AddComponent<SpinePlayInFrame>().skeletonAnimation = Get<SkeletonAnimation>(fishing);
        root.AddComponent<DOTweenAnimation>();
        root.AddComponent<SpriteRenderer>();
        root.AddComponent<CatMovement>().cat = cat;
        return cat;
    }

    /// <summary>
    /// catNumber stores the Number child's GameObject, not its TextMeshPro.
    /// </summary>
    static Spot BuildSpot(string name, Transform parent, int id, Vector2 position)
    {
        var go = Make(name, parent, typeof(Spot));
        // The position is set after parenting, so it is a world position. Board sits at the game
        // root's origin, so local and world positions agree.
        go.transform.position = position;
        var spot = go.GetComponent<Spot>();
        spot.ID = id;
        spot.catNumber = Make("Number", go.transform, typeof(TextMeshPro));
        return spot;
    }

    /// <summary>
    /// Builds on a normal spot by flagging it, adding an economy with hidden gold text, and adding
    /// a basket. The basket and the economy reference each other.
    /// </summary>
    static Spot BuildFishingSpot(string name, Transform parent, int id, Vector2 position)
    {
        var spot = BuildSpot(name, parent, id, position);
        spot.isFishingSpot = true;
        var economy = spot.gameObject.AddComponent<FishingSpotEconomy>();
        economy.goldValueText = Make("GoldText", spot.transform, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        economy.goldValueText.gameObject.SetActive(false);
        var basketObject = Make("Basket", spot.transform, typeof(SpriteRenderer), typeof(Basket));
        var basket = basketObject.GetComponent<Basket>();
        basket.fishingSpotEconomy = economy;
        basket.basketImagesLevel = new List<Sprite>();
        // Five basket level sprites, named Basket0 to Basket4.
        for (int i = 0; i < 5; i++)
        {
            basket.basketImagesLevel.Add(Art("Basket" + i));
        }
        basket.fullEffect = Make("FullEffect", basketObject.transform);
        // The jump path is placed at the spot's world position. Its points start 0.5 below it,
        // rise to 0.4 above it, and end level with it 0.6 to the right.
        basket.BGCurve = Curve("JumpPath", basketObject.transform, position, new Vector3(0, -0.5f), new Vector3(0.3f, 0.4f), new Vector3(0.6f, 0));
        basket.waterEffect = Get<SkeletonAnimation>(Make("Water", basketObject.transform, typeof(SkeletonAnimation)));
        basket.fish = Make("JumpFish", basketObject.transform, typeof(SpriteRenderer));
        basket.fish.SetActive(false);
        economy.basket = basket;
        return spot;
    }

    /// <summary>
    /// Builds every canvas screen and popup and fills FeatureHighlight's button fields as each
    /// button is made. It ends with the Skip button, which needs the Skip object Build made under
    /// game.
    /// </summary>
    static void BuildScreens(Transform canvas, Transform game)
    {
        var mainGameUI = UI("MainGameUI", canvas, typeof(MainGameUI)).GetComponent<MainGameUI>();
        var highlight = UI("FeatureHighlight", canvas, typeof(FeatureHighlight)).GetComponent<FeatureHighlight>();

        // Shop: the list of cats, quick buy and the full-board popup.
        var shopUI = UI("Shop", canvas, typeof(ShopUI)).GetComponent<ShopUI>();
        shopUI.ShopView = UI("ShopView", shopUI.transform);
        shopUI.shopContainer = UI("Container", shopUI.ShopView.transform).transform;
        // The shop view's close button calls SetActive(false) on the view itself, with no hide
        // animation.
        Button("CloseButton", shopUI.ShopView.transform, shopUI.ShopView, "SetActive", false);
        shopUI.shopItem = BuildShopItemPrefab();
        shopUI.fullSlotPopup = Popup("FullSlotPopup", canvas);
        shopUI.quickBuyButton = Button("QuickBuyButton", shopUI.transform, shopUI, "QuickBuy");
        shopUI.quickBuyPrice = Label("Price", shopUI.quickBuyButton.transform);
        shopUI.quickBuyIcon = Get<Image>(UI("Icon", shopUI.quickBuyButton.transform, typeof(Image)));
        // With no target, the other shop button has no listener. It is also made non-interactable
        // and given a Lock child.
        shopUI.otherButton = Button("OtherShopButton", shopUI.transform, null, null);
        shopUI.otherButton.interactable = false;
        UI("Lock", shopUI.otherButton.transform);
        shopUI.shopTutorial = UI("ShopTutorial", shopUI.transform);
        shopUI.freeText = UI("FreeText", shopUI.transform);
        shopUI.freeText.SetActive(false);
        var buildEffectHolder = UI("BuildEffectHolder", shopUI.ShopView.transform);
        shopUI.buildEffect = Get<Animator>(UI("BuildEffect", buildEffectHolder.transform, typeof(Animator)));
        shopUI.buildEffect.gameObject.SetActive(false);
        // One click runs two listeners: the view's SetActive(true) is added first and OpenShopView
        // second.
        var shopButton = Button("ShopButton", canvas, shopUI.ShopView, "SetActive", true);
        shopButton.onClick.AddPersistentListener(shopUI, "OpenShopView");
        highlight.shopBtn = shopButton;

        // Cat info.
        var info = Popup("InfoPopup", canvas, typeof(InfoPopup)).GetComponent<InfoPopup>();
        info.catName = Label("Name", info.transform);
        info.catLevel = Label("Level", info.transform);
        info.revenueProgress = Get<Image>(UI("Revenue", info.transform, typeof(Image)));
        info.fishingRateProgress = Get<Image>(UI("FishingRate", info.transform, typeof(Image)));
        info.lockImage = Get<Image>(UI("Lock", info.transform, typeof(Image)));
        info.lockImage.gameObject.SetActive(false);
        info.iconAnimation = Get<SkeletonGraphic>(UI("Icon", info.transform, typeof(SkeletonGraphic)));
        Button("NextButton", info.transform, info, "Next");
        Button("PrevButton", info.transform, info, "Prev");
        mainGameUI.infoPopup = info;

        // Fusion.
        var fusion = UI("FusionPopup", canvas, typeof(FusionPopup)).GetComponent<FusionPopup>();
        fusion.cat1 = Get<Image>(UI("Cat1", fusion.transform, typeof(Image)));
        fusion.cat2 = Get<Image>(UI("Cat2", fusion.transform, typeof(Image)));
        fusion.fusionFinish = Button("Fusion", fusion.transform, fusion, "FusionFinish").gameObject;
        fusion.infoPanel = UI("InfoPanel", fusion.transform);
        fusion.resultCat = Get<Image>(UI("ResultCat", fusion.infoPanel.transform, typeof(Image)));
        fusion.nameText = Label("Name", fusion.infoPanel.transform);
        fusion.levelText = Label("Level", fusion.infoPanel.transform);
        fusion.progressRevenue = Get<Image>(UI("Revenue", fusion.infoPanel.transform, typeof(Image)));
        fusion.progressSpeed = Get<Image>(UI("Speed", fusion.infoPanel.transform, typeof(Image)));
        fusion.shareButton = Button("ShareButton", fusion.transform, fusion, "Share").gameObject;
        // The fusion screen is not made with Popup, so it closes by plain deactivation and is
        // hidden by hand below.
        fusion.closeButton = Button("CloseButton", fusion.transform, fusion.gameObject, "SetActive", false).gameObject;
        fusion.gameObject.SetActive(false);

        // Double gold.
        var x2 = Popup("X2GoldPopup", canvas, typeof(X2GoldPopup)).GetComponent<X2GoldPopup>();
        x2.timeText = Label("Time", x2.transform);
        x2.processBarCustom = Get<ProcessBarCustom>(UI("ProgressBar", x2.transform, typeof(ProcessBarCustom)));
        x2.processBarCustom.fillImage = Get<Image>(UI("Fill", x2.processBarCustom.transform, typeof(Image)));
        Button("AdButton", x2.transform, x2, "WatchAds");
        x2.gemButton = Button("GemButton", x2.transform, x2, "UseDiamond");
        x2.gemButton.gameObject.AddComponent<CanvasGroup>();
        // The CloseButton that Popup made gets a second listener, so closing this popup also calls
        // Openx2Effect.
        x2.transform.Find("CloseButton").GetComponent<Button>().onClick.AddPersistentListener(x2, "Openx2Effect");
        x2.successPopup = Popup("X2SuccessPopup", canvas);
        x2.x2Sprite = Art("X2Active");
        var x2Button = Button("X2Button", canvas, x2.gameObject, "SetActive", true);
        x2.x2Image = x2Button.GetComponent<Image>();
        highlight.goldX2Btn = x2Button;

        // Offline gold.
        var offline = UI("CheckingGoldOffline", canvas, typeof(CheckingGoldOffline)).GetComponent<CheckingGoldOffline>();
        var offlinePopup = UI("OfflinePopup", canvas, typeof(GoldOfflinePopup)).GetComponent<GoldOfflinePopup>();
        offline.offLineGoldPopup = offlinePopup.gameObject;
        // The checker and the offline popup share one Earn label, so a write through either field
        // changes the same text.
        offline.earnText = offlinePopup.valueText = Label("Earn", offlinePopup.transform);
        Button("CollectButton", offlinePopup.transform, offlinePopup, "AddGoldClose");
        // The X2 and X3 buttons get no listener here.
        offlinePopup.x2Btn = Button("X2Button", offlinePopup.transform, null, null);
        offlinePopup.x3Btn = Button("X3Button", offlinePopup.transform, null, null);
        offlinePopup.x3Btn.gameObject.AddComponent<CanvasGroup>();
        offlinePopup.gameObject.SetActive(false);

        // Boosters and the room.
        var boosterPopup = Popup("BoosterPopup", canvas, typeof(BoosterPopup)).GetComponent<BoosterPopup>();
        boosterPopup.container = UI("Container", boosterPopup.transform).GetComponent<RectTransform>();
        boosterPopup.fishingEarningText = Label("FishingEarning", boosterPopup.transform);
        boosterPopup.discountText = Label("Discount", boosterPopup.transform);
        boosterPopup.boosterItemPrefab = BuildBoosterItemPrefab();
        Button("BoosterButton", canvas, boosterPopup.gameObject, "SetActive", true);
        BuildRoom(canvas, game, highlight, boosterPopup);

        // Missions.
        var missions = Popup("MissionPopup", canvas, typeof(MissionPopup)).GetComponent<MissionPopup>();
        missions.container = UI("Container", missions.transform).transform;
        missions.dailyTitle = Label("DailyTitle", missions.transform, "DAILY").transform;
        missions.archievermentTitle = Label("AchievementTitle", missions.container, "ACHIEVEMENTS").transform;
        missions.missionPanel = BuildMissionPanel(missions.transform).transform;
        highlight.missionBtn = Button("MissionButton", canvas, missions.gameObject, "SetActive", true);

        // Level-up rewards and the feature highlight.
        var reward = Popup("RewardPopup", canvas, typeof(RewardPopup)).GetComponent<RewardPopup>();
        reward.levelText = Label("Level", reward.transform);
        reward.gemReward = RewardRow("GemReward", reward.transform);
        reward.goldReward = RewardRow("GoldReward", reward.transform);
        reward.normalSpotReward = RewardRow("NormalSpotReward", reward.transform);
        reward.fishingSpotReward = RewardRow("FishingSpotReward", reward.transform);
        highlight.popup = UI("FeaturePopup", highlight.transform);
        highlight.featureName = Label("FeatureName", highlight.popup.transform);
        highlight.anchor = UI("Anchor", highlight.popup.transform).GetComponent<RectTransform>();
        highlight.effect = UI("Effect", highlight.popup.transform);
        highlight.popup.SetActive(false);

        // Settings.
        var settings = Popup("SettingPopup", canvas, typeof(SettingPopup)).GetComponent<SettingPopup>();
        settings.soundOn = Art("SoundOn");
        settings.soundOff = Art("SoundOff");
        settings.musicOn = Art("MusicOn");
        settings.musicOff = Art("MusicOff");
        // These fields hold the buttons' Image components rather than the Button components.
        settings.soundBtn = Button("SoundButton", settings.transform, settings, "ChangeSoundOption").GetComponent<Image>();
        settings.musicBtn = Button("MusicButton", settings.transform, settings, "ChangeMusicOption").GetComponent<Image>();
        Button("SettingButton", canvas, settings.gameObject, "SetActive", true);

        // game.Find looks by name only among game's direct children. Skip is one of them.
        Button("SkipButton", canvas, game.Find("Skip").GetComponent<Skip>(), "SkipTime");
    }

    /// <summary>
    /// Returns a hidden row holding an Icon image and an Amount label inside AmountPanel. Callers
    /// keep only the row.
    /// </summary>
    static GameObject RewardRow(string name, Transform parent)
    {
        var row = UI(name, parent);
        UI("Icon", row.transform, typeof(Image));
        Label("Amount", UI("AmountPanel", row.transform).transform);
        row.SetActive(false);
        return row;
    }

    /// <summary>
    /// A shop row built as a prefab. Both buy buttons call GenerateCat, with false from the gold
    /// button and true from the gem button. The gem, lock and ad buttons start hidden, leaving the
    /// buy and info buttons showing.
    /// </summary>
    static ShopItem BuildShopItemPrefab()
    {
        var root = new GameObject("ShopItem", typeof(RectTransform));
        Engine.MakePrefab(root);
        var item = root.AddComponent<ShopItem>();
        item.itemImage = Get<Image>(UI("Image", root.transform, typeof(Image)));
        item.levelText = Label("Level", root.transform);
        item.nameText = Label("Name", root.transform);
        item.discountText = Label("Discount", UI("DiscountBadge", root.transform).transform);
        item.priceText = Label("Price", root.transform);
        // The bool argument is the only thing that separates the two purchase paths.
        item.buyButton = Button("BuyButton", root.transform, item, "GenerateCat", false);
        item.gemButton = Button("GemButton", root.transform, item, "GenerateCat", true);
        Label("GemPrice", item.gemButton.transform, "5");
        item.gemButton.gameObject.SetActive(false);
        item.lockButton = Button("LockButton", root.transform, null, null);
        item.lockButton.gameObject.SetActive(false);
        item.adsButton = Button("AdButton", root.transform, item, "WatchAd");
        item.adsButton.gameObject.SetActive(false);
        item.infomation = Button("InfoButton", root.transform, item, "OpenCatInfomation");
        return item;
    }

    /// <summary>
    /// A booster row built as a prefab, with name, description, icon, price, owned and locked
    /// parts.
    /// </summary>
    static BoosterItem BuildBoosterItemPrefab()
    {
        var root = new GameObject("BoosterItem", typeof(RectTransform));
        Engine.MakePrefab(root);
        var item = root.AddComponent<BoosterItem>();
        item.boosterName = Label("Name", root.transform);
        item.boosterDescription = Label("Description", root.transform);
        item.boosterIcon = Get<Image>(UI("Icon", root.transform, typeof(Image)));
        // The buy button gets no listener here.
        item.buyButton = Button("BuyButton", root.transform, null, null);
        item.priceText = Label("Price", item.buyButton.transform);
        item.ownedIcon = UI("Owned", root.transform);
        item.lockedIcon = UI("Locked", root.transform);
        return item;
    }

    /// <summary>
    /// A single hidden mission row for MissionPopup. Its claim button gets no listener here, and
    /// the diamond and gold sprites are only named.
    /// </summary>
    static MissionPanelUI BuildMissionPanel(Transform parent)
    {
        var panel = UI("MissionPanel", parent, typeof(MissionPanelUI)).GetComponent<MissionPanelUI>();
        panel.description = Label("Description", panel.transform);
        panel.progressCountText = Label("Progress", panel.transform);
        panel.rewardText = Label("Reward", panel.transform);
        panel.rewardIcon = Get<Image>(UI("RewardIcon", panel.transform, typeof(Image)));
        panel.completeIcon = UI("Complete", panel.transform);
        panel.processBarCustom = Get<ProcessBarCustom>(UI("ProgressBar", panel.transform, typeof(ProcessBarCustom)));
        panel.processBarCustom.fillImage = Get<Image>(UI("Fill", panel.processBarCustom.transform, typeof(Image)));
        panel.diamonIcon = Art("Diamond");
        panel.goldIcon = Art("Gold");
        panel.claimButton = Button("ClaimButton", panel.transform, null, null);
        panel.gameObject.SetActive(false);
        return panel;
    }

    /// <summary>
    /// Builds the room 10 units to the right, with one object per booster. CameraSlider's buttons
    /// move between MainArea, at the game root's origin, and the room.
    /// </summary>
    static void BuildRoom(Transform canvas, Transform game, FeatureHighlight highlight, BoosterPopup boosterPopup)
    {
        var room = Make("Room", game);
        // The room is placed 10 units along x so it sits beside the main area.
        room.transform.position = new Vector3(10, 0, 0);
        var roomSetup = room.AddComponent<RoomSetup>();
        roomSetup.room = room.transform;
        roomSetup.leftWall = Make("LeftWall", room.transform);
        roomSetup.skeletonAnimation = Get<SkeletonAnimation>(Make("CatSlot", room.transform, typeof(SkeletonAnimation)));
        roomSetup.boosters = new List<GameObject>();
        // One room object per entry in the Booster Collection loaded from Resources, named by the
        // booster's ID. Its TextMeshPro holds the booster's name, so the show command lists it
        // while it is active.
        foreach (var booster in Resources.Load<BoosterCollection>("Booster Collection").list)
        {
            // Placeholder art that the show command can read: the booster's name and its marker.
            var item = Make(booster.ID, room.transform, typeof(SpriteRenderer), typeof(TextMeshPro));
            item.GetComponent<TextMeshPro>().text = booster.boosterName;
            Make("New", item.transform, typeof(TextMeshPro)).GetComponent<TextMeshPro>().text = "NEW";
            // Child 0 is the NEW marker just made, because it is the item's only child. Both the
            // marker and the item start hidden.
            item.transform.GetChild(0).gameObject.SetActive(false);
            item.SetActive(false);
            roomSetup.boosters.Add(item);
        }
        var slider = Make("CameraSlider", game, typeof(CameraSlider)).GetComponent<CameraSlider>();
        slider.mainArea = Make("MainArea", game).transform;
        slider.roomArea = room.transform;
        highlight.roomBtn = Button("RoomButton", canvas, slider, "SlideToRoom");
        // The booster popup's notify marker is a child of the room button.
        boosterPopup.notify = UI("Notify", highlight.roomBtn.transform);
        boosterPopup.notify.SetActive(false);
        Button("BackButton", canvas, slider, "SlideToMain");
    }

    static void BuildCharacter(Transform game, Transform canvas)
    {
        // The walker is drawn by the Character object itself: it walks its own transform and hides
        // it between trips.
        var character = Make("Character", game, typeof(CharacterMovement), typeof(SkeletonAnimation)).GetComponent<CharacterMovement>();
        // The character's path runs from x -3 to 3 around (0, -4), below the recycle point at -4.6
        // plus its own offset.
        character.BGCurve = Curve("CharacterPath", game, new Vector2(0, -4f), new Vector3(-3, 0), new Vector3(3, 0));
        character.characterTranform = character.transform;
        character.girlInRoom = Make("GirlInRoom", game.Find("Room"));
        // The character starts in the Rest state.
        character.state = CharacterState.Rest;
        var x5 = Popup("X5GoldPopup", canvas, typeof(X5GoldPopup)).GetComponent<X5GoldPopup>();
        Button("AdButton", x5.transform, x5, "X5GoldWatchAds");
        x5.characterMovement = character;
        x5.successPopup = Popup("X5SuccessPopup", canvas);
        x5.x5Image = Get<Image>(UI("X5Icon", canvas, typeof(Image)));
        x5.x5Sprite = Art("X5Active");
        // The character and the X5 popup reference each other, through x5Popup on the character
        // and characterMovement on the popup.
        character.x5Popup = x5.gameObject;
    }
}
