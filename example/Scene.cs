/*
 * Creates the game's objects in code before Engine.Begin runs. The ball and area prefabs come
 * first; registering them as asset bundles under StreamingAssets takes them out of the scene. Then
 * the camera, walls, basket, pickups and the UI tree are built, with script fields set and buttons
 * wired to handlers. The small helpers return what they create so calls can nest. Creation order
 * is tree order, which Host uses as drawing order. Objects start active unless wrapped in Hidden,
 * and no Awake runs here because the engine is not yet running.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the game's Unity scene holds: every script on its object,
/// fields set as the scene sets them, buttons wired to their handlers, and the ball and area
/// prefabs registered as asset bundles. Sprites and clips are placeholders named after what
/// they show.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        // The three ball prefabs differ only in tilt and spin: FireBall gets a z rotation of 10
        // and GoldBall a launch torque of 5.
        foreach (var (name, zRotation, torque) in new[] { ("DefaultBall", 0f, 0f), ("FireBall", 10f, 0f), ("GoldBall", 0f, 5f) })
            BallPrefab(name, zRotation, torque);
        AreaPrefab("DefaultBackground", "CityMusic", 0.6f);
        // The Forest object is kept so a cloud child can be added. Because the cloud is a child of
        // the prefab, it is copied along with it.
        GameObject forest = AreaPrefab("Forest", "ForestMusic", 0.8f);
        // With returns the SpriteRenderer, so .gameObject gets back the cloud object to add
        // ForestCloudScript to it.
        With<ForestCloudScript>(With<SpriteRenderer>(Obj("ForestCloud", forest, 1, 3.5f), r => r.sprite = new Sprite("Cloud")).gameObject);

        // Camera.main finds this object through the MainCamera tag. At x 0, y 0 the view is
        // centred on the world origin.
        With<Camera>(new GameObject("Main Camera") { tag = "MainCamera" }).transform.position = new Vector3(0, 0, -10);

        var main = new GameObject("MainGame");
        var mainGame = With<MainGameScript>(main, m => m.Background = Obj("Background", main).transform);
        // The walls sit at x −3 and 3 and the ceiling at y 5.5. The floor is not handed to
        // MainGameScript, so it is known only by its Floor tag.
        mainGame.WallL = Wall("WallL", main, -3, 0, "Untagged");
        mainGame.WallR = Wall("WallR", main, 3, 0, "Untagged");
        mainGame.Ceiling = Wall("Ceiling", main, 0, 5.5f, "Untagged");
        Wall("Floor", main, 0, -5.2f, "Floor");

        With<SaveLoadScript>(new GameObject("SaveLoad"));

        // The basket is a root at (1.8, 1.5) with no collider, so "hit Basket" answers "can't be
        // touched". Its Bucket child at world (1.8, 1.3) is the trigger a contact must name.
        var basket = Obj("Basket", null, 1.8f, 1.5f);
        With<SpriteRenderer>(basket, r => r.sprite = new Sprite("Basket"));
        With<PositionScript>(basket, p => { p.HeightMin = 0f; p.HeightMax = 3f; p.MoveSteps = 30; });
        With<Collider2D>(Obj("Bucket", basket, 0, -0.2f), c => c.isTrigger = true).gameObject.tag = "Bucket";
        var markers = new GameObject("BasketPositionMarkers");
        // Seven empty children all named Marker give positions. Since they share one name, they
        // are told apart only by their order.
        foreach (var (x, y) in new[] { (-2f, -1f), (2f, -1f), (-1.5f, 1f), (1.5f, 1f), (-2f, 3f), (2f, 3f), (3.5f, 0f) })
            Obj("Marker", markers, x, y);
        var objManager = new GameObject("ObjManager");
        // Each pickup is tagged with its own name and has a trigger collider, so "hit Star" sends
        // each flying ball OnTriggerEnter2D with the Star collider. Pickups are active children of
        // ObjManager from the start.
        GameObject Pickup(string name)
        {
            var pickup = Obj(name, objManager);
            pickup.tag = name;
            With<SpriteRenderer>(pickup, r => r.sprite = new Sprite(name));
            With<Collider2D>(pickup, c => c.isTrigger = true);
            return pickup;
        }
        // The score and item FX templates are built through FX, which takes them out of the scene,
        // so they run no lifecycle until copied.
        var objects = With<ObjManagerScript>(objManager, o =>
        {
            o.ScoreFXTemplate = FX("ScoreFX", "Plus1", "ScoreSound");
            o.ItemFXTemplate = FX("ItemFX", "Sparkle", "ItemSound");
            o.Plus1Sprite = new Sprite("Plus1");
            o.Plus2Sprite = new Sprite("Plus2");
            o.Plus3Sprite = new Sprite("Plus3");
            o.ContinuousSpawnTimer = 5f;
            o.Basket = basket;
            o.BasketMoveChance = 40f;
            o.BasketMoveRate = 0.02f;
            o.BasketMoveMinScore = 2;
            o.BasketPositionMarkers = markers.transform;
            o.MarkerOffsetX = 0.3f;
            o.MaxObjectsAllowed = 2;
            o.Objects = new System.Collections.Generic.List<ObjManagerScript.ObjData>();
        });
        // Each ObjData pairs a pickup with its minimum score and chance: Star and Experience from
        // score 0 at 50, MultipleBalls from score 1 and ContinuousShot from score 2 at 30.
        foreach (var (name, minScore, chance) in new[] { ("Star", 0, 50f), ("Experience", 0, 50f), ("MultipleBalls", 1, 30f), ("ContinuousShot", 2, 30f) })
            objects.Objects.Add(new ObjManagerScript.ObjData { Object = Pickup(name), MinScore = minScore, Chance = chance });

        var ui = With<UIScript>(new GameObject("UI"));
        var ads = With<AdScript>(new GameObject("Ads"));
        var services = With<GameServicesScript>(new GameObject("GameServices"));
        var purchaser = With<Purchaser>(new GameObject("Purchaser"));

        // Gameplay HUD and game-over menu.
        var hud = Obj("GameplayUI", ui.gameObject);
        // The HUD's own AudioSource is the gameplay music that UIScript.SetBackgroundMusic later
        // points at each area's clip and volume.
        ui.GameplayUI = With<GameplayUIScript>(hud);
        Sound(hud, "CityMusic", 120f);
        GameplayUIScript gameplay = ui.GameplayUI;
        gameplay.Score = Label("Score", hud, "0");
        // Img returns the Image of the Stars object, and its gameObject becomes the parent of the
        // StarCount label.
        gameplay.StarCount = Label("StarCount", Img("Stars", hud, "Star").gameObject);
        var level = Obj("PlayerLevel", hud);
        gameplay.PlayerLevelUI = With<PlayerLevelUIScript>(level, p =>
        {
            p.LevelCount = Label("Level", level);
            p.LevelBar = With<Slider>(Obj("LevelBar", level));
            p.LevelBarStep = 0.05f;
            // LevelUp is built hidden. Once shown, its Animator counts down 0.8 s and then sends
            // DisableObject.
            p.LevelUpIndicator = Animated(Hidden(Img("LevelUp", level, "LevelUp").gameObject), 0.8f);
        });
        gameplay.BallCountUI = Obj("BallCount", hud).transform;
        // Five icons, Ball1 to Ball5, under BallCount, all using the DefaultBall sprite.
        for (int i = 1; i <= 5; i++) Img("Ball" + i, gameplay.BallCountUI.gameObject, "DefaultBall");
        var swipeQuickly = Obj("SwipeQuickly", hud);
        gameplay.SwipeQuicklyTimerText = Label("SwipeQuicklyTimer", swipeQuickly);
        gameplay.SwipeQuicklyBar = Img("SwipeQuicklyBar", swipeQuickly, "TimerBar").transform;
        gameplay.SwipeDisabledIndicator = Img("SwipeDisabled", hud, "SwipeDisabled").gameObject;
        var cardsObject = Obj("Cards", hud);
        var cards = gameplay.Cards = With<CardsToggleScript>(cardsObject);
        // A single CardsClosed sprite instance is both the Image's picture and cards.DefaultImage.
        With<Image>(cardsObject, i => i.sprite = cards.DefaultImage = new Sprite("CardsClosed"));
        cards.CloseImage = new Sprite("CardsOpen");
        Sound(cardsObject, "CardUsed", 0.5f);
        // The Cards object is itself the toggle button, and its card panel and card buttons come
        // after it in tree order.
        Button(cardsObject, cards.CardsToggle);
        cards.CardParent = Obj("CardPanel", cardsObject);
        // Each card button calls UsePtsCard with its points, 2 or 3, and its count label is a
        // child of that button.
        cards.TwoPointCard = Button(Img("TwoPointCard", cards.CardParent, "TwoPointCard").gameObject, () => cards.UsePtsCard(2));
        cards.TwoPointCardCount = Label("TwoPointCardCount", cards.TwoPointCard.gameObject);
        cards.TwoPointFXImg = new Sprite("TwoPointBall");
        cards.ThreePointCard = Button(Img("ThreePointCard", cards.CardParent, "ThreePointCard").gameObject, () => cards.UsePtsCard(3));
        cards.ThreePointCardCount = Label("ThreePointCardCount", cards.ThreePointCard.gameObject);
        cards.ThreePointFXImg = new Sprite("ThreePointBall");
        // ui.PromptUI is read only when the button is clicked. That matters because it is assigned
        // further down.
        gameplay.HelpButton = Button(Obj("Help", hud), () => ui.PromptUI.EnableTutorial(true));
        gameplay.GameOverMenu = Obj("GameOverMenu", hud);
        Sound(gameplay.GameOverMenu, "GameOverMusic", 30f);
        Label("GameOverTitle", gameplay.GameOverMenu, "GAME OVER");
        gameplay.FinalScore = Label("FinalScore", gameplay.GameOverMenu);
        gameplay.AdButton = Button(Obj("AdButton", gameplay.GameOverMenu), ads.ShowRewardedAd).gameObject;
        // RateButton gets no listener, so tapping it only runs a frame.
        gameplay.RateButton = Button(Obj("RateButton", gameplay.GameOverMenu)).gameObject;
        // Later siblings are drawn on top: the menu buttons over the HUD, the shop and the
        // scores menu over these, the prompts over all.
        ui.MenuButtonsUI = Obj("MenuButtons", ui.gameObject);

        // Shop.
        var shopObject = Obj("ShopMenu", ui.gameObject);
        // The shop is built active. While it stays active, Host.Tap reports the HUD and menu
        // buttons, which come earlier in the tree, as covered by ShopMenu.
        ShopScript shop = ui.ShopUI = With<ShopScript>(shopObject);
        shop.StarCount = Label("ShopStarCount", shopObject);
        shop.ExtraBallCardCount = Label("ShopExtraBallCards", shopObject);
        shop.TwoPtsCardCount = Label("ShopTwoPtsCards", shopObject);
        shop.ThreePtsCardCount = Label("ShopThreePtsCards", shopObject);
        shop.ItemButton = Button(Obj("ItemsTab", shopObject), shop.EnableItemList);
        shop.BallButton = Button(Obj("BallsTab", shopObject), shop.EnableBallList);
        shop.BackgroundButton = Button(Obj("AreasTab", shopObject), shop.EnableAreaList);
        Button(Obj("CloseShop", shopObject), () => shop.EnableMenu(false));
        // Each list is three objects deep, View > Viewport > List, and the returned Transform is
        // the innermost one, where the items go.
        shop.ItemListUI = List("Items", shopObject);
        shop.BallListUI = List("Balls", shopObject);
        shop.BackgroundListUI = List("Areas", shopObject);
        // One shop row: its BonusItemScript gets the type, the amount, a count label and a buy
        // button, all children of the row.
        void Bonus(string name, ShopScript.BonusItemTypes type, int amount, UnityAction buy)
        {
            var item = Obj(name, shop.ItemListUI.gameObject);
            With<BonusItemScript>(item, b => { b.Type = type; b.Amount = amount; b.CountUI = Label(name + "Amount", item); b.GetButton = Button(Obj("Buy" + name, item), buy).gameObject; });
        }
        // The single cards cost 10, 15 and 20 stars. The packs of 20 and the bundle of 50 go
        // through Purchaser instead.
        Bonus("ExtraBallCard", ShopScript.BonusItemTypes.ExtraBall, 1, () => shop.GetExtraBallCardWithStars(10));
        Bonus("TwoPtsCard", ShopScript.BonusItemTypes.TwoPtsCard, 1, () => shop.GetTwoPtsCardWithStars(15));
        Bonus("ThreePtsCard", ShopScript.BonusItemTypes.ThreePtsCard, 1, () => shop.GetThreePtsCardWithStars(20));
        Bonus("ExtraBallPack", ShopScript.BonusItemTypes.ExtraBall, 20, purchaser.BuyExtraBallPack);
        Bonus("TwoPtsPack", ShopScript.BonusItemTypes.TwoPtsCard, 20, purchaser.Buy2PointCardPack);
        Bonus("ThreePtsPack", ShopScript.BonusItemTypes.ThreePtsCard, 20, purchaser.Buy3PointCardPack);
        Bonus("ValueBundle", ShopScript.BonusItemTypes.Bundle, 50, purchaser.BuyValueBundle);
        // DefaultBall is free at level 1, FireBall costs 20 stars at level 1 and GoldBall 40 stars
        // at level 3. The names match the prefabs registered at the top, and SelectBall receives
        // them.
        foreach (var (name, levelRequired, starCost) in new[] { ("DefaultBall", 1, 0), ("FireBall", 1, 20), ("GoldBall", 3, 40) })
        {
            var item = Obj(name, shop.BallListUI.gameObject);
            var ball = With<BallItemScript>(item, b => { b.BallName = name; b.LevelRequired = levelRequired; b.StarCost = starCost; });
            // ShopItem fills CostUI, LockUI and Selected through out arguments on the script's
            // fields.
            ShopItem(item, () => shop.SelectBall(name), ball.RemoveCost, out ball.CostUI, out ball.LockUI, out ball.Selected);
        }
        // Areas follow the same pattern: the default area is free, and Forest needs level 2 and 30
        // stars.
        foreach (var (name, levelRequired, starCost) in new[] { ("DefaultBackground", 1, 0), ("Forest", 2, 30) })
        {
            var item = Obj(name, shop.BackgroundListUI.gameObject);
            var area = With<BackgroundItemScript>(item, b => { b.BackgroundName = name; b.LevelRequired = levelRequired; b.StarCost = starCost; });
            ShopItem(item, () => shop.SelectBackground(name), area.RemoveCost, out area.CostUI, out area.LockUI, out area.Selected);
        }

        // Local scores.
        var scoresObject = Obj("ScoresMenu", ui.gameObject);
        var scores = With<ScoresScript>(scoresObject, s => s.Scores = Obj("ScoreList", scoresObject).transform);
        for (int i = 1; i <= 10; i++)
        {
            var row = Obj("Score" + i, scores.Scores.gameObject);
            // The lambda that uses i runs at once inside With, so the single shared loop variable
            // still gives each row its own number.
            With<ScoreItemScript>(row, r => { r.Score = Label("Score" + i + "Points", row); r.Date = Label("Score" + i + "Date", row); r.ScoreArrow = Img("Score" + i + "Arrow", row, "Arrow").gameObject; });
        }
        Button(Obj("CloseScores", scoresObject), () => scores.EnableMenu(false));

        // Prompts.
        var prompts = Obj("Prompts", ui.gameObject);
        // PromptUIScript sits on the Prompts object itself. While that object is active, Host.Tap
        // reports every earlier button, including those of the menu, the shop and the scores, as
        // covered by Prompts.
        PromptUIScript prompt = ui.PromptUI = With<PromptUIScript>(prompts);
        Sound(prompts, "PromptSound", 0.5f);
        // Only the terms prompt starts visible; every other prompt is wrapped in Hidden.
        prompt.TermsPrompt = Obj("TermsPrompt", prompts);
        Label("TermsText", prompt.TermsPrompt, "Accept the terms of use to play.");
        Button(Obj("AcceptTerms", prompt.TermsPrompt), prompt.AcceptTerms);
        prompt.TutorialPrompt = Hidden(Obj("TutorialPrompt", prompts));
        Label("TutorialText", prompt.TutorialPrompt, "Swipe the ball into the basket.");
        Button(Obj("TutorialOK", prompt.TutorialPrompt), () => prompt.EnableTutorial(false));
        prompt.UseExtraBallPrompt = Hidden(Obj("UseExtraBallPrompt", prompts));
        Img("ExtraBallCardImage", prompt.UseExtraBallPrompt, "ExtraBallCard");
        prompt.ExtraBallCount = Label("ExtraBallCount", prompt.UseExtraBallPrompt);
        // UseCard spends the card and then closes the prompt, while NoCard only closes it.
        Button(Obj("UseCard", prompt.UseExtraBallPrompt), () => { prompt.UseExtraBallCard(); prompt.EnableExtraCardPrompt(false); });
        Button(Obj("NoCard", prompt.UseExtraBallPrompt), () => prompt.EnableExtraCardPrompt(false));
        prompt.NotEnoughStarsPrompt = Hidden(Obj("NotEnoughStarsPrompt", prompts));
        Label("NotEnoughStarsText", prompt.NotEnoughStarsPrompt, "Not enough stars.");
        Button(Obj("NotEnoughStarsOK", prompt.NotEnoughStarsPrompt), () => prompt.EnableNotEnoughStarsPrompt(false));
        prompt.ItemObtained = Hidden(Obj("ItemObtained", prompts));
        Img("ItemImage", prompt.ItemObtained, "Item");
        Img("StarImage", prompt.ItemObtained, "Star");
        Label("ItemMessage", prompt.ItemObtained);
        Button(Obj("ItemObtainedOK", prompt.ItemObtained), prompt.DisableItemObtainedPrompt);
        prompt.ValueBundleObtained = Hidden(Obj("ValueBundleObtained", prompts));
        Label("ValueBundleText", prompt.ValueBundleObtained, "Value bundle: +50 of each card.");
        Button(Obj("ValueBundleOK", prompt.ValueBundleObtained), () => prompt.EnableValueBundleObtained(false));
        prompt.LoadingPrompt = Hidden(Obj("LoadingPrompt", prompts));
        Label("LoadingText", prompt.LoadingPrompt, "Loading...");

        // The menu buttons' handlers.
        Button(Obj("Play", ui.MenuButtonsUI), () => prompt.EnableExtraCardPrompt(true));
        // Shop and Scores open their menus with EnableMenu(true), the counterpart of their close
        // buttons.
        Button(Obj("Shop", ui.MenuButtonsUI), () => shop.EnableMenu(true));
        Button(Obj("Scores", ui.MenuButtonsUI), () => scores.EnableMenu(true));
        Button(Obj("Leaderboard", ui.MenuButtonsUI), services.ShowLeaderboard);
        Button(Obj("Achievements", ui.MenuButtonsUI), services.ShowAchievement);
    }

    /// <summary>
    /// With no parent the object stays a scene root, as registered by GameObject's constructor. The
    /// position is set after parenting, so x and y are relative to the parent.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// The set action runs immediately on the new component, before any Awake, since the engine is
    /// not running while the scene is built.
    /// </summary>
    static T With<T>(GameObject go, Action<T> set = null) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        set?.Invoke(component);
        return component;
    }

    /// <summary>
    /// The children of a hidden object stay active themselves but are inactive in the hierarchy
    /// until it is shown.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "") => With<Text>(Obj(name, parent), t => t.text = text);

    static Image Img(string name, GameObject parent, string sprite) => With<Image>(Obj(name, parent), i => i.sprite = new Sprite(sprite));

    /// <summary>
    /// Passing no handler leaves the button without a listener.
    /// </summary>
    static Button Button(GameObject go, UnityAction onClick = null)
    {
        var button = With<Button>(go);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The length is how long the stub's AudioSource counts the clip as playing after Play.
    /// </summary>
    static void Sound(GameObject go, string clip, float length) => With<AudioSource>(go, a => a.clip = new AudioClip(clip, length));

    /// <summary>Plays its animation when shown, and AnimScript hides it at the end.</summary>
    static GameObject Animated(GameObject go, float length)
    {
        // DisableObject is sent by name, so only a MonoBehaviour with that method receives it;
        // AnimScript is added for that.
        With<Animator>(go, a => { a.length = length; a.endEvent = "DisableObject"; });
        With<AnimScript>(go);
        return go;
    }

    static Transform Wall(string name, GameObject parent, float x, float y, string tag)
    {
        // The wall collider is left solid, so Host.Hit delivers contacts with walls as
        // OnCollisionEnter2D.
        var wall = Obj(name, parent, x, y);
        wall.tag = tag;
        With<Collider2D>(wall);
        return wall.transform;
    }

    /// <summary>A scroll list: the list sits in a viewport inside a view, as ShopScript expects.</summary>
    static Transform List(string name, GameObject shop) => Obj(name + "List", Obj(name + "Viewport", Obj(name + "View", shop))).transform;

    /// <summary>
    /// The item itself becomes the select button. Under it go its picture, a cost button whose
    /// label is returned as cost, a lock image whose label is returned as locked, and a Selected
    /// image.
    /// </summary>
    static void ShopItem(GameObject item, UnityAction select, UnityAction removeCost, out Text cost, out Text locked, out GameObject selected)
    {
        Button(item, select);
        Img(item.name + "Image", item, item.name);
        cost = Label(item.name + "CostText", Button(Obj(item.name + "Cost", item), removeCost).gameObject);
        locked = Label(item.name + "LockText", Img(item.name + "Lock", item, "Lock").gameObject);
        selected = Img(item.name + "Selected", item, "Selected").gameObject;
    }

    static GameObject FX(string name, string sprite, string clip)
    {
        var fx = new GameObject(name);
        // Asset only removes the object from the roots, so setting the 0.8 local position
        // afterwards keeps it as given.
        Engine.Asset(fx);
        fx.transform.localPosition = new Vector3(0, 0.8f, 0);
        With<SpriteRenderer>(fx, r => r.sprite = new Sprite(sprite));
        Sound(fx, clip, 0.5f);
        return Animated(fx, 0.6f);
    }

    static void BallPrefab(string name, float zRotation, float torque)
    {
        // The prefab leaves the scene when Register runs, so it never runs Awake itself; only
        // copies placed in the scene do.
        var ball = new GameObject(name) { tag = "Ball" };
        With<SpriteRenderer>(ball, r => r.sprite = new Sprite(name));
        Sound(ball, "Bounce", 0.3f);
        With<Rigidbody2D>(ball);
        With<Collider2D>(ball);
        // PuffFX hides itself 0.5 s after being shown. ExtraPointFX's Animator has no end event,
        // so nothing hides it when its countdown ends.
        var puff = Obj("PuffFX", ball);
        With<SpriteRenderer>(puff, r => r.sprite = new Sprite("Puff"));
        Sound(puff, "Puff", 0.4f);
        Animated(puff, 0.5f);
        var extraPoint = Obj("ExtraPointFX", ball, 0, 0.6f);
        With<SpriteRenderer>(extraPoint);
        With<Animator>(extraPoint);
        With<BallScript>(ball, b =>
        {
            b.Position = new Vector3(0, -3, 0);
            b.ZRotation = zRotation;
            b.LaunchTorque = torque;
            b.SwipeTimer = 0.3f;
            b.SoundPlayBackMinMovement = 0.5f;
            b.PuffFX = puff;
            b.ExtraPointFX = extraPoint;
        });
        // The key is the full path of the lower-cased name under StreamingAssets, for example
        // StreamingAssets/fireball. LoadAsset then needs the exact name FireBall.
        AssetBundle.Register(Path.Combine(Application.streamingAssetsPath, name.ToLower()), ball);
    }

    static GameObject AreaPrefab(string name, string music, float volume)
    {
        var area = new GameObject(name);
        With<SpriteRenderer>(area, r => r.sprite = new Sprite(name));
        // Each area carries its own music and volume for UIScript.SetBackgroundMusic: the city
        // music at 0.6 and the forest music at 0.8.
        With<BackgroundScript>(area, b => { b.Music = new AudioClip(music, 120f); b.Volume = volume; });
        AssetBundle.Register(Path.Combine(Application.streamingAssetsPath, name.ToLower()), area);
        return area;
    }
}
