// The host's part of scene loading. There are no scene files here, so each scene's objects are
// built in code as the scene file would hold them: every object that a script's public field names,
// wired as the script reads it, with the names the scripts look for. Art and sound are placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build is the one public method; the helpers below create each object as soon as they are called
/// and fill the scripts' fields with it, and ButtonObj also records each button in wiredButtons for
/// Program.Press.
/// </summary>
public static class Scenes
{
    /// <summary>The scenes' buttons, by the "OBJECT METHOD" that a click calls.</summary>
    public static readonly Dictionary<string, Button> wiredButtons = new Dictionary<string, Button>();

    /// <summary>
    /// Program.Start installs this as SceneManager.sceneBuilder, so it receives whatever scene name
    /// is loaded; an unknown name throws ArgumentException instead of giving an empty scene.
    /// </summary>
    public static void Build(string sceneName)
    {
        switch (sceneName)
        {
            case "HomeScene": HomeScene(); break;
            case "SelectCarScene": SelectCarScene(); break;
            case "SelectWeaponScene": SelectWeaponScene(); break;
            // The name matched is "Game", so loading "GameScene" throws even though the builder
            // method has that name.
            case "Game": GameScene(); break;
            default: throw new System.ArgumentException("no scene named " + sceneName);
        }
    }

    static void HomeScene()
    {
        // The ad SDK sends its callbacks to the object it finds by the name GSdk, so this name has
        // to stay as it is.
        Obj("GSdk").AddComponent<GSdk>();
        GameManager manager = Add<GameManager>("GameManager");
        // Select passes each index from 0 to 7 to WeaponPrefab, so list position i holds the
        // prefab named "Weapon" + i.
        manager.carWeaponFabs = Enumerable.Range(0, 8).Select(WeaponPrefab).ToList();
        manager.carSprites = Enumerable.Range(0, 9).Select(i => new Sprite("car" + i)).ToList();
        SoundManager sound = Add<SoundManager>("SoundManager");
        // Effects and music get separate AudioSource components on one object, so each clip has
        // its own source and starting one does not stop the other.
        sound.efxSource = sound.gameObject.AddComponent<AudioSource>();
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        sound.buttonSound = new AudioClip("button");
        sound.startFightSound = new AudioClip("fight");
        sound.bumpSound = new AudioClip("bump");

        GameObject canvas = Obj("Canvas");
        Home home = Add<Home>("Home", canvas);
        // Prop and State are offset to either side; the labels and bars added under them take
        // their positions relative to these parents.
        home.propObj = Obj("Prop", canvas, -300);
        home.stateObj = Obj("State", canvas, 300);
        home.coinNumText = Label("CoinNum", home.propObj);
        home.noAdButton = ButtonObj("NoAdButton", home.propObj, "Home showNoAdsPanel");
        home.adButton = ButtonObj("AdButton", home.propObj, "Home viewAd");
        home.victoryNum = Label("VictoryNum", home.stateObj);
        home.highKillNum = Label("HighKillNum", home.stateObj);
        home.totalKillNum = Label("TotalKillNum", home.stateObj);
        home.nickNameText = Label("NickName", home.stateObj);
        home.SpeedObj = Obj("SpeedBar", home.stateObj);
        home.LifeObj = Obj("LifeBar", home.stateObj);
        home.WeightObj = Obj("WeightBar", home.stateObj);
        home.levelSegFab = Prefab<Image>("LevelSeg");
        home.carRoleImage = Add<Image>("CarImage", canvas);
        home.weaponImageFabs = WeaponImagePrefabs();
        // Target finds only active objects, so "set NickNameInput" works only after Home shows
        // this panel; while the panel is hidden, the command prints that there is no active object
        // of that name.
        home.nickNamePanel = Hidden("NickNamePanel", canvas);
        home.nickNameInput = Add<InputField>("NickNameInput", home.nickNamePanel);
        home.policyPancel = Titled(Hidden("PrivacyPolicyPanel", canvas), "privacy policy");
        home.GPDRPanel = Titled(Hidden("GPDRPanel", canvas), "consent");
        // PolicyPanel sits on the GPDRPanel object itself, so the press key "GPDRPanel okClick"
        // finds okClick on the object named GPDRPanel.
        PolicyPanel policy = home.GPDRPanel.AddComponent<PolicyPanel>();
        Toggle toggle1 = Add<Toggle>("Toggle1", home.GPDRPanel);
        // In Unity, giving a Toggle's isOn a new value raises onValueChanged, so "set Toggle1
        // true" reaches the panel's handler through this listener.
        toggle1.onValueChanged.AddListener(policy.toggleButton1Click);
        Toggle toggle2 = Add<Toggle>("Toggle2", home.GPDRPanel);
        toggle2.onValueChanged.AddListener(policy.toggleButton2Click);
        policy.toggleButton1 = toggle1.gameObject;
        policy.toggleButton2 = toggle2.gameObject;
        policy.okButton = ButtonObj("OkButton", home.GPDRPanel, "GPDRPanel okClick");
        // NoAdsPanel leaves this panel active, unlike the game scene's copy, which is hidden after
        // it is built.
        home.noAdsPanel = NoAdsPanel(canvas);
        home.instructPanel = Obj("InstructPanel", canvas);
        home.instruct1 = Titled(Obj("Instruct1", home.instructPanel), "tutorial step 1");
        home.instruct2 = Titled(Obj("Instruct2", home.instructPanel), "tutorial step 2");
        home.instruct3 = Titled(Obj("Instruct3", home.instructPanel), "tutorial step 3");
        home.exitPanel = Titled(Hidden("ExitPanel", canvas), "exit the game?");
    }

    static void SelectCarScene()
    {
        GameObject canvas = Obj("Canvas");
        SelectCar select = Add<SelectCar>("SelectCar", canvas);
        select.coinNumText = Label("CoinNum", canvas);
        select.carImage = Add<Image>("CarImage", canvas);
        select.carImage.gameObject.AddComponent<RotateLoop>();
        // The caption is a Text child, so Show lists "LockTitle: locked" only while the lock
        // object is active.
        select.lockImg = Titled(Add<Image>("Lock", canvas).gameObject, "locked");
        select.weaponImageFabs = WeaponImagePrefabs();
        select.SpeedObj = Obj("SpeedBar", canvas);
        select.LifeObj = Obj("LifeBar", canvas);
        select.WeightObj = Obj("WeightBar", canvas);
        select.levelSegFab = Prefab<Image>("LevelSeg");
        select.updateIconSpeed = Add<Image>("SpeedIcon", canvas);
        select.updateIconLife = Add<Image>("LifeIcon", canvas);
        select.updateIconWeight = Add<Image>("WeightIcon", canvas);
        select.updateSpeedBtn = ButtonObj("UpdateSpeedButton", canvas, "SelectCar updateSpeed");
        select.updateLifeBtn = ButtonObj("UpdateLifeButton", canvas, "SelectCar updateLife");
        select.updateWeightBtn = ButtonObj("UpdateWeightButton", canvas, "SelectCar updateWeight");
        // Each cost label is a child of its button, so hiding the button also hides the label.
        select.speedNextLevelCostText = Label("SpeedCost", select.updateSpeedBtn);
        select.lifeNextLevelCostText = Label("LifeCost", select.updateLifeBtn);
        select.weightNextLevelCostText = Label("WeightCost", select.updateWeightBtn);
        select.updateButtonSprite = new Sprite("update");
        select.updateUnButtonSprite = new Sprite("update_locked");
        select.unlockButton = ButtonObj("UnlockButton", canvas, "SelectCar unlock");
        select.unlockCoinNumText = Label("UnlockCost", select.unlockButton);
        select.viewAdButton = ButtonObj("ViewAdButton", canvas, "SelectCar viewAd");
        select.watchAdNumText = Label("WatchAdNum", select.viewAdButton);
        // The method part of the key has to match the script's method name exactly as spelled,
        // because Press looks the method up by that name.
        select.exclusiveCarButton = ButtonObj("ExclusiveCarButton", canvas, "SelectCar excutiveCar");
        select.weaponsButton = ButtonObj("WeaponsButton", canvas, "SelectCar selectWeaponClick");
        select.selectCarButton = ButtonObj("SelectCarButton", canvas, "SelectCar selectCarClick");
        select.preButton = ButtonObj("PreButton", canvas, "SelectCar pre");
        select.nextButton = ButtonObj("NextButton", canvas, "SelectCar next");
        select.noAdPanel = NoAdsPanel(canvas);
    }

    static void SelectWeaponScene()
    {
        GameObject canvas = Obj("Canvas");
        SelectWeapon select = Add<SelectWeapon>("SelectWeapon", canvas);
        select.coinNumText = Label("CoinNum", canvas);
        select.weaponNameText = Label("WeaponName", canvas);
        select.weaponCostText = Label("WeaponCost", canvas);
        select.damageText = Label("Damage", canvas);
        select.canvaObj = Obj("ScrollView", canvas);
        // Eight entries, Weapon0 to Weapon7, all children of the scroll view object.
        select.weaponObjs = Enumerable.Range(0, 8).Select(i => Add<Image>("Weapon" + i, select.canvaObj).gameObject).ToList();
        // Range(1, 7) yields 1 to 7, so weapon 0 gets no lock and the list is offset by one:
        // lockObjs[0] is Lock1 on weaponObjs[1], and lockObjs[6] is Lock7 on weaponObjs[7].
        select.lockObjs = Enumerable.Range(1, 7).Select(i => Titled(Add<Image>("Lock" + i, select.weaponObjs[i]).gameObject, "weapon " + i + " locked")).ToList();
        select.unlockButtonObj = ButtonObj("UnlockButton", canvas, "SelectWeapon unlockWeapon");
        select.equipButtonObj = ButtonObj("EquipButton", canvas, "SelectWeapon equip");
        select.viewAdButton = ButtonObj("ViewAdButton", canvas, "SelectWeapon viewAd");
        select.watchAdNumText = Label("WatchAdNum", select.viewAdButton);
        SliderControl slider = Add<SliderControl>("SliderControl", canvas);
        // The ScrollRect goes on the scroll view object that holds the weapons. The Scrollbar is a
        // separate object named Scrollbar, and it is the one that "set Scrollbar VALUE" changes.
        slider.m_ScrollRect = select.canvaObj.AddComponent<ScrollRect>();
        slider.m_Scrollbar = Add<Scrollbar>("Scrollbar", canvas);
        slider.selectWeapon = select;
    }

    static void GameScene()
    {
        GameScene scene = Add<GameScene>("GameScene");
        MainBoard board = Add<MainBoard>("MainBoard");
        CanvasLifes lifes = Add<CanvasLifes>("CanvasLifes");
        lifes.parentObj = Obj("Lifes", lifes.gameObject);
        // The slider prefab gets its Slider and Name label as children here, before the Role's
        // copy of it is made further down; Instantiate copies the children present at that moment.
        lifes.sliderFab = Prefab<LifeSlider>("LifeSlider");
        lifes.sliderFab.AddComponent<RectTransform>();
        lifes.sliderFab.GetComponent<LifeSlider>().slider = Add<Slider>("Slider", lifes.sliderFab);
        lifes.sliderFab.GetComponent<LifeSlider>().nameText = Label("Name", lifes.sliderFab);

        GameObject canvas = Obj("Canvas");
        scene.mainBoard = board;
        scene.killNpcNumText = Label("KillNum", canvas);
        scene.npcNumText = Label("NpcNum", canvas);
        scene.mapImage = Add<Image>("Map", canvas);
        scene.npcDotFab = Prefab<Image>("MapDot");
        // The background renderer starts without a sprite; the five background sprites are kept in
        // a separate list.
        scene.bg = Add<SpriteRenderer>("Background").gameObject;
        scene.bgSprites = Enumerable.Range(0, 5).Select(i => new Sprite("background" + i)).ToList();

        GameOverPanel over = Add<GameOverPanel>("GameOverPanel", canvas);
        scene.overPanel = over.gameObject;
        // The panel and the scene hold each other: the scene reaches the panel through overPanel,
        // and the panel reaches the scene through gameScene.
        over.gameScene = scene;
        over.rankText = Label("Rank", over.gameObject);
        over.killNumText = Label("Kills", over.gameObject);
        over.coinOverGetNumText = Label("Coins", over.gameObject);
        over.reverseObj = Obj("Revive", over.gameObject);
        over.reverseAdButton = ButtonObj("ReviveAdButton", over.reverseObj, "GameOverPanel reverseButtonClick");
        over.timeCountImage = Add<Image>("Countdown", over.reverseObj);
        over.doubleCoinObj = Obj("DoubleCoin", over.gameObject);
        over.doubleAdButton = ButtonObj("DoubleAdButton", over.doubleCoinObj, "GameOverPanel doubleButtonClick");
        over.cancelReverseButton = ButtonObj("CancelReviveButton", over.gameObject, "GameOverPanel cancelReverseClick");
        over.goOnGameButton = ButtonObj("ContinueButton", over.gameObject, "GameOverPanel continueGame");
        over.noAdPanel = NoAdsPanel(canvas);
        // Hidden after building, unlike the copies that HomeScene and SelectCarScene make, which
        // stay active.
        over.noAdPanel.SetActive(false);

        board.gameScene = scene;
        board.canvasLifes = lifes;
        // The NPC car is built on a prefab object and only stored, while the player's Role below
        // is a live object under MainBoard; each gets its own kind of bullet prefab.
        board.carNpcFab = Car<CarNpc>(GameObject.Prefab("CarNpc"), BulletPrefab<NpcBullet>("NpcBullet")).gameObject;
        Role role = Car<Role>(Obj("Role", board.gameObject), BulletPrefab<RoleBullet>("RoleBullet"));
        // The player's life slider is copied from the finished prefab now, under the Lifes object,
        // so it already has its Slider and Name children.
        role.lifeSliderObj = Object.Instantiate(lifes.sliderFab, lifes.parentObj.transform);
        role.boostImg = Add<Image>("BoostImage", canvas);
        // Prefab returns the GameObject, and this field takes the ParticleSystem component itself,
        // hence GetComponent; the board's effect fields below take the objects.
        role.collisionPs = Prefab<ParticleSystem>("CollisionEffect").GetComponent<ParticleSystem>();
        board.roleObj = role.gameObject;
        board.sparksPsFab = Prefab<ParticleSystem>("Sparks");
        board.cfx4HitBPsFab = Prefab<ParticleSystem>("HitB");
        board.cfx3HitMiscDPsFab = Prefab<ParticleSystem>("HitMiscD");
        board.cfx3FireExplosionPsFab = Prefab<ParticleSystem>("FireExplosion");
        board.cfxPoofPsFab = Prefab<ParticleSystem>("Poof");
        board.cfx3HitSmokePsFab = Prefab<ParticleSystem>("HitSmoke");
        board.lifeDiamondFab = Prefab<Diamond>("Diamond");
        board.lifeDiamondFab.AddComponent<SpriteRenderer>();
        board.lifeDiamondFab.AddComponent<CircleCollider2D>().size = new Vector2(0.5f, 0.5f);

        // Each wall is one unit thick and sits just outside ±x and ±y. For example, with boundX 10
        // and boundY 6, TopBound is centred at (0, 6.5) and measures 22 by 1, covering y 6 to 7
        // and x −11 to 11; LeftBound is centred at (−10.5, 0) and measures 1 by 14. The four walls
        // overlap at the corners, so no gap is left.
        float x = PrefsManager.boundX, y = PrefsManager.boundY;
        Bound("TopBound", board, 0, y + 0.5f, 2 * x + 2, 1);
        Bound("BottomBound", board, 0, -y - 0.5f, 2 * x + 2, 1);
        Bound("LeftBound", board, -x - 0.5f, 0, 1, 2 * y + 2);
        Bound("RightBound", board, x + 0.5f, 0, 1, 2 * y + 2);
    }

    /// <summary>
    /// transform.parent is set before localPosition, so x and y count from the parent; with a null
    /// parent the object stays at the root and x and y are world coordinates.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>A panel that the code shows, so it starts hidden.</summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Each component gets a new object of its own, so that object's name is the one that
    /// GameObject.Find and the commands use.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent) { return Add<Text>(name, parent); }

    /// <summary>Gives the object a fixed caption, as its scene would.</summary>
    static GameObject Titled(GameObject go, string caption)
    {
        // The caption is a child named after its owner plus Title, for example ExitPanelTitle, so
        // it is hidden and shown along with its owner.
        Label(go.name + "Title", go).text = caption;
        return go;
    }

    /// <summary>A button whose click calls the "OBJECT METHOD" that it is registered with.</summary>
    static GameObject ButtonObj(string name, GameObject parent, string press)
    {
        // The added Image has no sprite and a full fill, so Show skips it and prints only the
        // button's own line.
        Button button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        // A new registration under the same key replaces the old one, so a scene that is built
        // again points Press at its new button. The key begins with the object's name, so
        // "SelectCar viewAd" and "SelectWeapon viewAd" stay apart.
        wiredButtons[press] = button;
        return button.gameObject;
    }

    /// <summary>
    /// Returns the GameObject, not the added component; callers that need the component fetch it
    /// with GetComponent.
    /// </summary>
    static GameObject Prefab<T>(string name) where T : Component
    {
        GameObject prefab = GameObject.Prefab(name);
        prefab.AddComponent<T>();
        return prefab;
    }

    static GameObject NoAdsPanel(GameObject parent)
    {
        // Every scene's copy is an IAPManager on an object named NoAdsPanel, captioned "no ads".
        return Titled(Add<IAPManager>("NoAdsPanel", parent).gameObject, "no ads");
    }

    static List<GameObject> WeaponImagePrefabs()
    {
        // Each call builds a fresh set of eight, WeaponImage0 to WeaponImage7 with sprites weapon0
        // to weapon7, so Home and SelectCar do not share them.
        return Enumerable.Range(0, 8).Select(i =>
        {
            GameObject image = Prefab<Image>("WeaponImage" + i);
            image.GetComponent<Image>().sprite = new Sprite("weapon" + i);
            return image;
        }).ToList();
    }

    /// <summary>A car's weapon: it sits in front of the car and hits what it touches.</summary>
    static GameObject WeaponPrefab(int index)
    {
        GameObject weapon = Prefab<NpcWeapon>("Weapon" + index);
        weapon.AddComponent<SpriteRenderer>();
        weapon.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        weapon.transform.localPosition = new Vector3(0, 0.9f, 0);
        return weapon;
    }

    static GameObject BulletPrefab<T>(string name) where T : Bullet
    {
        GameObject bullet = Prefab<T>(name);
        bullet.AddComponent<SpriteRenderer>().sprite = new Sprite("bullet");
        bullet.AddComponent<CircleCollider2D>().size = new Vector2(0.3f, 0.3f);
        // In Unity, a 2D collision or trigger message needs a Rigidbody2D on at least one of the
        // two objects; the bullet carries its own.
        bullet.AddComponent<Rigidbody2D>();
        return bullet;
    }

    /// <summary>
    /// The renderer, collider and body are added before T, so they already exist if T's Awake,
    /// which Unity runs inside AddComponent, looks them up; the BoxCollider2D keeps its default
    /// size.
    /// </summary>
    static T Car<T>(GameObject car, GameObject bulletFab) where T : CarModel
    {
        car.AddComponent<SpriteRenderer>();
        car.AddComponent<BoxCollider2D>();
        car.AddComponent<Rigidbody2D>();
        T model = car.AddComponent<T>();
        model.bulletFab = bulletFab;
        model.bullet1Sprite = new Sprite("missile");
        return model;
    }

    static void Bound(string name, MainBoard board, float x, float y, float width, float height)
    {
        // The wall is a child of MainBoard, placed at (x, y) relative to it, with a collider of
        // the given width and height centred there.
        Obj(name, board.gameObject, x, y).AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }
}
