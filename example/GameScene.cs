/*
 * Assembles the scene in one call. Build creates the managers and views, each a new GameObject
 * with its script added, then the engine object with its two panels, hint sprites and four prefab
 * fields, and last the message window's prefabs and the ad banner manager. Child, Label and Sprite
 * hang a new named object under a parent and add one UI component. Prefab adds label children to
 * an object from Host.Prefab, so scripts that look up children by name find them.
 */
using UnityEngine;

/// <summary>
/// Builds what the engine would load from the game's scene and assets: the board with its prefabs
/// and panels, the managers and views, the pop-up windows and the ad manager. The prefabs are blank
/// objects holding just the children and components that the scripts look up; there is no art.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// One id keys the friend's name in the leaderboard panel, the friend's picture in the image
    /// manager, and that picture's name, which is what printed window contents show for a texture
    /// holding it.
    /// </summary>
    public const string FRIEND_ID = "1001";

    public static GameObject Build()
    {
        new GameObject("UIRoot").AddComponent<MyUIRoot>();
        new GameObject("MainView").AddComponent<MainView>();
        // The boss anchor is a child of a separate GameTopBanner object, not of the view's own
        // object.
        new GameObject("GameTopBannerView").AddComponent<GameTopBannerView>().bossCubeTargetAnchor = Child(new GameObject("GameTopBanner"), "BossAnchor");
        // Boosters 1 to 4 unlock at these stages, with their hints (plain values of this scene).
        new GameObject("GameBottomBannerView").AddComponent<GameBottomBannerView>().boostUnlockStages = new int[] { 6, 13, 21, 27 };
        // Facebook is not rebuilt: this stand-in part gives one friend and that friend's picture.
        new GameObject("FacebookLeaderboardPannel").AddComponent<FacebookLeaderboardPannel>().friends[FRIEND_ID] = "Ann";
        // The material is named because Program's Contents prints a texture's material name when
        // the material has no main texture.
        Material defaultProfile = new Material(Shader.Find("Unlit/Transparent Colored"));
        defaultProfile.name = "default profile material";
        new GameObject("FacebookPlayer").AddComponent<FacebookPlayer>()._playerMDefault = defaultProfile;
        // A blank 50 by 50 texture; its name, which carries the friend id, is what the printed
        // output shows for it.
        Texture2D picture = new Texture2D(50, 50);
        picture.name = "profile picture of " + FRIEND_ID;
        new GameObject("UserProfileImageManager").AddComponent<UserProfileImageManager>().profiles[FRIEND_ID] = picture;

        GameObject engineObject = new GameObject("GameEngine");
        GameObject gamePanel = Child(engineObject, "GamePanel");
        GameEngine engine = engineObject.AddComponent<GameEngine>();
        engine._gamePanel = gamePanel;
        // Combo banners appear as children of the power panel, where PrintBoardSprites looks for
        // them.
        engine._powerPanel = Child(engineObject, "PowerPanel");
        // Alpha 0 keeps the drag hint hidden; Program prints it only once a script raises its
        // alpha above zero.
        engine.hintDragSprite = Sprite(gamePanel, "HintDrag", 0f);
        GameHint hint = Child(gamePanel, "GameHint").AddComponent<GameHint>();
        hint.fromMark = Sprite(hint.gameObject, "From", 0f);
        hint.toMark = Sprite(hint.gameObject, "To", 0f);

        GameObject cube = Host.Prefab("Cube");
        // The UISprite must sit on the cube's own object, because GameCube's CubeType setter
        // renames that sprite.
        cube.AddComponent<UISprite>();
        GameCube cubeScript = cube.AddComponent<GameCube>();
        // The three marks start hidden; GameCube's Show and Hide methods switch their alpha
        // between 1 and 0.
        cubeScript.hintMark = Sprite(cube, "HintMark", 0f);
        cubeScript.dragFocusMark = Sprite(cube, "DragFocusMark", 0f);
        cubeScript.highlightMark = Sprite(cube, "HighlightMark", 0f);
        engine.cubePrefab = cube;
        // Each of these prefabs gets a UISprite beside its script; the boss bullet's
        // SetBulletType, for one, renames the sprite on its own object.
        engine.victorySpritePrefab = Prefab("VictorySprite");
        engine.victorySpritePrefab.AddComponent<UISprite>();
        engine.victorySpritePrefab.AddComponent<SpriteUpInDownOut1>();
        engine.bossBulletPrefab = Prefab("BossBullet");
        engine.bossBulletPrefab.AddComponent<UISprite>();
        engine.bossBulletPrefab.AddComponent<BossAttackBulletScript>();
        engine.cubePowerGenBulletPrefab = Prefab("CubePowerGenBullet");
        engine.cubePowerGenBulletPrefab.AddComponent<UISprite>();
        engine.cubePowerGenBulletPrefab.AddComponent<CubePowerGenBulletScript>();

        BuildMessageWindow();
        new GameObject("AdBannerManager").AddComponent<AdBannerManager>();
        return engineObject;
    }

    /// <summary>
    /// Gives every prefab field of MessageWindow its object. Names passed to Prefab become UILabel
    /// children, and sprites are added at alpha 1 so they are visible from the start.
    /// </summary>
    static void BuildMessageWindow()
    {
        MessageWindow window = new GameObject("MessageWindow").AddComponent<MessageWindow>();
        window.messageWindowPrefab = Prefab("MessageWindow", "Message-Label");
        window.warningWindowPrefab = Prefab("WarningWindow", "Message-Label");
        window.purchaseDiamondsWindowPrefab = Prefab("PurchaseDiamondsWindow");
        window.purchaseCoinsWindowPrefab = Prefab("PurchaseCoinsWindow");
        window.lifePurchaseWindowPrefab = Prefab("LifePurchaseWindow");
        window.stageFailedWindowPrefab = Prefab("StageFailedWindow");
        // This window also gets a UITexture child, whose picture name or material name Contents
        // prints.
        window.friendAppRequestWindowPrefab = Prefab("FriendAppRequestWindow", "FriendName-Label", "Message-Label");
        Child(window.friendAppRequestWindowPrefab, "FriendProfile-Texture").AddComponent<UITexture>();
        window.settingWindowPrefab = Prefab("SettingWindow");
        window.crossPromitionWindowPrefab = Prefab("CrossPromotionWindow");
        Sprite(window.crossPromitionWindowPrefab, "snapshot", 1f);
        window.miikWindowPrefab = Prefab("MiikWindow");
        window.dailySpinWindowPrefab = Prefab("DailySpinWindow");
        window.limitOfferWindowPrefab = Prefab("LimitOfferWindow");
        // Both goal children are assigned because PrintWindows reads bossGoal.activeSelf to tell a
        // boss goal from a gather goal.
        window.stageTargetBannerPrefab = Prefab("StageTargetBanner", "Label");
        StageTargetGatherObj target = window.stageTargetBannerPrefab.AddComponent<StageTargetGatherObj>();
        target.bossGoal = Child(window.stageTargetBannerPrefab, "BossGoal");
        target.gatherGoal = Child(window.stageTargetBannerPrefab, "GatherGoal");
        window.splashTimeBannerPrefab = Prefab("SplashTimeBanner");
        window.pauseWindowPrefab = Prefab("PauseWindow");
        window.reviewWindowPrefab = Prefab("ReviewWindow");
        window.purchaseBoosterWindowPrefab = Prefab("PurchaseBoosterWindow");
        window.trainingBoosterPrefab = Prefab("TrainingBooster");
        window.boostPurchasePrefab = Prefab("BoostPurchaseWindow", "price-Label");
        Sprite(window.boostPurchasePrefab, "boostIcon", 1f);
        window.emailWindowPrefab = Prefab("EmailWindow");
        window.firstPurchaseWindowPrefab = Prefab("FirstPurchaseWindow");
        window.fMessageWindowPrefab = Prefab("FacebookMessageWindow");
        window.trainingWindowPrefab = Prefab("TrainingWindow", "message");
        window.trainingWindowExPrefab = Prefab("TrainingWindowEx", "message");
        window.trainingImageWindowExPrefab = Prefab("TrainingImageWindowEx", "message");
        Sprite(window.trainingImageWindowExPrefab, "icon", 1f);
        window.boostUnlockMessagePrefab = Prefab("BoostUnlockWindow", "Message-Label");
        Sprite(window.boostUnlockMessagePrefab, "propIcon", 1f);
        window.boostTrainingPrefab = Prefab("BoostTrainingWindow");
        // The message label sits one level down, under cObjs; Contents recurses through children,
        // so it is still printed.
        Label(Child(window.boostTrainingPrefab, "cObjs"), "message");
        window.bossStageSelectorWindowPrefab = Prefab("BossSelectorWindow");
        window.touchToUseWindowPrefab = Prefab("TouchToUseWindow");
        window.OutMovesWindowPrefab = Prefab("OutMovesWindow");
        window.dailyBonusWindowPrefab = Prefab("DailyBonusWindow");
        UIPanel bonusPanel = Child(window.dailyBonusWindowPrefab, "bonusPanel").AddComponent<UIPanel>();
        // In the UI library's clip range the first two values are the centre and the last two the
        // size, so the bonus list is clipped to 560 by 550 around the panel's origin.
        bonusPanel.clipRange = new Vector4(0, 0, 560, 550);
        window.bonusFlashWindowPrefab = Prefab("BonusFlashWindow", "bonusAmount");
        Sprite(window.bonusFlashWindowPrefab, "bonusIcon", 1f);
        window.firstPurchaseFlashWindowPrefab = Prefab("FirstPurchaseFlashWindow");
        window.christmasPurchaseWindowPrefab = Prefab("ChristmasPurchaseWindow");
        window.christmasPurchaseFlashWindowPrefab = Prefab("ChristmasPurchaseFlashWindow", "AmtLabel");
        window.buyBoosterWindowPrefab = Prefab("BuyBoosterWindow");
        window.buyBoosterWindowPrefab.AddComponent<JMBuyBoosterWindow>().boosterIcon = Sprite(window.buyBoosterWindowPrefab, "boosterIcon", 1f);
    }

    static GameObject Prefab(string name, params string[] labels)
    {
        GameObject prefab = Host.Prefab(name);
        foreach (string label in labels)
        {
            Label(prefab, label);
        }
        return prefab;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static UILabel Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<UILabel>();
    }

    /// <summary>
    /// Alpha 0 is for marks a script shows later, 1 for parts visible from the start.
    /// </summary>
    static UISprite Sprite(GameObject parent, string name, float alpha)
    {
        UISprite sprite = Child(parent, name).AddComponent<UISprite>();
        sprite.alpha = alpha;
        return sprite;
    }
}
