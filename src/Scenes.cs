/*
 * Builds both scenes entirely in code. Register pairs the names GameMenu and SampleScene with the
 * methods that create their objects, and each builder connects components by setting their public
 * fields. Make, Label and Press are shared helpers for a named object, a text label and a button
 * with a click handler. GameMenu creates a Manager and its menu buttons. SampleScene creates the
 * terrain and its generator, the player with camera, gun and health, the HUD with shop, pause and
 * death menus, a trigger around the starting area, and an enemy spawner; templates that are only
 * cloned later come from GameObject.Prefab rather than Make.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("GameMenu", GameMenu);
        SceneManager.Register("SampleScene", SampleScene);
    }

    /// <summary>
    /// Parents first and then sets the active state; a null parent leaves the object at the root.
    /// An object made with active false stays hidden, and so do its children, until game code
    /// switches it on.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent);
        obj.SetActive(active);
        return obj;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Returns the button so a caller can keep it, as the gun-buying handlers below do in order to
    /// disable their own button.
    /// </summary>
    static Button Press(string name, Transform parent, System.Action click)
    {
        var button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    static void GameMenu()
    {
        var manager = Make("Manager").AddComponent<Manager>();
        var canvas = Make("Canvas").transform;
        // The high-score panel starts hidden and its label is its child, so the score only shows
        // once the panel is switched on; the tests expect the LeaderBoard button to toggle it.
        manager.MenuHighScore = Make("HighScore", canvas, false);
        manager.TextHighScore = Label("HighScoreText", manager.MenuHighScore.transform);
        Press("Start", canvas, manager.StartGame);
        Press("LeaderBoard", canvas, manager.OpenLeaderBoard);
        Press("Exit", canvas, manager.Exit);
    }

    static void SampleScene()
    {
        var land = Make("Terrain");
        land.tag = "Terrain";
        var terrain = land.AddComponent<Terrain>();
        terrain.terrainData = new TerrainData { size = new Vector3(64, 10, 64), heightmapResolution = 64 };
        var map = land.AddComponent<MapGeneretor>();
        // The counts 30, 40 and 15 add up to the 85 trees, grass and stones that the world test
        // expects on the terrain, so changing one means changing that test too.
        map.trees = new[] { GameObject.Prefab("Tree") };
        map.Tree = 30;
        map.Grasses = new[] { GameObject.Prefab("Grass") };
        map.Grass = new[] { 40 };
        map.Stones = new[] { GameObject.Prefab("Stone") };
        map.Stone = 15;

        var player = Make("Player");
        player.tag = "Player";
        // Layer 8 is the bit that the enemies' playerMask (1 << 8, that is 256) selects, so the
        // two numbers must change together.
        player.layer = 8;
        player.transform.position = new Vector3(32, 0, 32);
        player.AddComponent<CharacterController>().radius = 1;
        var view = Make("Camera", player.transform);
        // Positions are set in world space after parenting, so this puts the camera 0.6 above the
        // player's (32, 0, 32).
        view.transform.position = new Vector3(32, 0.6f, 32);
        player.AddComponent<Movement>().playerCamera = view.AddComponent<Camera>();
        var hp = player.AddComponent<HpAmmo>();
        var gun = player.AddComponent<Gun>();
        gun.Camera = view;
        gun.GunPoint = Make("GunPoint", view.transform).transform;
        // In world space this is 1.3 along +z from the camera, the direction an unrotated object
        // faces, so shots start ahead of the view.
        gun.GunPoint.position = new Vector3(32, 0.6f, 33.3f);
        gun.GunObj0 = Make("Knife", view.transform);
        gun.GunObj1 = Make("Pistol", view.transform);
        gun.GunObj2 = Make("Rifle", view.transform);
        foreach (var model in new[] { gun.GunObj0, gun.GunObj1, gun.GunObj2 })
            model.AddComponent<Animator>();

        // One blood template serves both as the bullet's hit effect and as the gun's own blood
        // effect.
        var blood = GameObject.Prefab("Blood");
        var shot = GameObject.Prefab("Bullet");
        shot.AddComponent<Collider>().radius = 0.2f;
        shot.AddComponent<Rigidbody>();
        shot.AddComponent<Bullet>().BloodEffect = blood;
        gun.bullet = shot;
        gun.BulletEffect = GameObject.Prefab("BulletEffect");
        gun.BulletEffect.AddComponent<ParticleBullet>();
        gun.ParticleBlood = blood;
        gun.bulletSpeed = 6000;

        var screen = Make("UI");
        screen.tag = "UI";
        var ui = screen.AddComponent<UI>();
        var hud = screen.transform;
        // The UI and the gun hold the same bullet template object, so a change made to its Bullet
        // component through one is seen through the other.
        ui.Bullet = shot;
        hp.ammoText = Label("AmmoText", hud);
        hp.lifeText = Label("LifeText", hud);
        hp.killsText = Label("KillsText", hud);
        hp.goldText = Label("GoldText", hud);
        gun.Aim = Make("Aim", hud);
        // Four flasks with indices 0 to 3 appear as Flask1 to Flask4; quantities start at zero,
        // and the prices 50, 100, 100 and 100 make 350 for all four.
        hp.flasksQuant = new float[4];
        hp.flasksPrice = new float[] { 50, 100, 100, 100 };
        hp.FlasksBtn = new GameObject[4];
        hp.flaskQuantText = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            hp.FlasksBtn[i] = Make("Flask" + (i + 1), hud);
            hp.flaskQuantText[i] = Label("Flask" + (i + 1) + "Count", hp.FlasksBtn[i].transform);
        }
        // Only flasks 2 to 4 get a timer, so Flasks[0] is the Flask2Timer slider; every timer
        // starts hidden.
        ui.Flasks = new GameObject[3];
        for (int i = 0; i < 3; i++)
            ui.Flasks[i] = Make("Flask" + (i + 2) + "Timer", hud, false).AddComponent<Slider>().gameObject;

        // The shop starts hidden, with the utilities page as its visible default; the flask and
        // gun pages stay off until their tab is pressed.
        ui.Shop = Make("Shop", hud, false);
        var shop = ui.Shop.transform;
        Press("Utilities", shop, ui.OpenMenuUtility);
        Press("Flasks", shop, ui.OpenMenuFlasks);
        Press("Guns", shop, ui.OpenMenuGuns);
        ui.MenuUtilities = Make("MenuUtilities", shop);
        ui.MenuFlasks = Make("MenuFlasks", shop, false);
        ui.MenuGuns = Make("MenuGuns", shop, false);
        // Each click passes its price: 50 for ammo and for health, 100 for maximum health.
        Press("BuyAmmo", ui.MenuUtilities.transform, () => hp.BuyAmmo(50));
        Press("BuyHp", ui.MenuUtilities.transform, () => hp.BuyHp(50));
        Press("BuyMaxHp", ui.MenuUtilities.transform, () => hp.BuyMaxHp(100));
        for (int i = 0; i < 4; i++)
        {
            // The loop index must be copied, because every lambda would otherwise capture the
            // single shared i and see its final value 4, one past the last flask.
            int flask = i;
            Press("BuyFlask" + (i + 1), ui.MenuFlasks.transform, () => hp.BuyFlask(flask));
        }
        // The variables are declared before the calls so that each lambda can disable its own
        // button; they are assigned when Press returns, which is before any click can run.
        Button pistol = null, rifle = null;
        pistol = Press("BuyPistol", ui.MenuGuns.transform, () => { hp.BuyGun1(200); ui.Disable(pistol); });
        rifle = Press("BuyRifle", ui.MenuGuns.transform, () => { hp.BuyGun2(400); ui.Disable(rifle); });

        ui.EscapeMenu = Make("EscapeMenu", hud, false);
        Press("Resume", ui.EscapeMenu.transform, ui.OpenEscapeMenu);
        Press("MainMenu", ui.EscapeMenu.transform, ui.GoToMainMenu);
        Press("Exit", ui.EscapeMenu.transform, ui.Exit);
        ui.DieScreenMenu = Make("DieScreen", hud, false);
        ui.KillsText = Label("DieKills", ui.DieScreenMenu.transform);
        Press("Respawn", ui.DieScreenMenu.transform, ui.ReSpawn);
        Press("MainMenu", ui.DieScreenMenu.transform, ui.GoToMainMenu);
        // The guide label starts hidden and is handed to the base's ShlterCheck below; the tests
        // expect it to show while the player is inside.
        var guide = Label("Guide", hud, "ﻩﺯﺎﻐﻣ : Tab").gameObject;
        guide.SetActive(false);

        // The base is a trigger sphere of radius 6 centred above the player's starting point (32,
        // 0, 32), so a new game begins inside it.
        var shelter = Make("Base");
        shelter.transform.position = new Vector3(32, 5, 32);
        var area = shelter.AddComponent<Collider>();
        area.radius = 6;
        area.isTrigger = true;
        var check = shelter.AddComponent<ShlterCheck>();
        check.UI = screen;
        check.GuideText = guide;

        // All three enemy kinds share one pair of drop templates, and each drop's Type string is
        // its template name.
        var drops = new[] { Drop("Ammo"), Drop("Hp") };
        var spawner = Make("Spawner");
        spawner.tag = "Respawn";
        var spawn = spawner.AddComponent<SpawnerWithRange>();
        spawn.terrain = terrain;
        // The three kinds have health 20, 30 and 100; the Boss entry carries the Boss tag instead
        // of Enemy.
        spawn.enemy = new[] { Enemy("Enemy1", "Enemy", 20, drops), Enemy("Enemy2", "Enemy", 30, drops), Enemy("Boss", "Boss", 100, drops) };
        spawn.maxEnemySpawn = 10;
        spawn.spawnRate = 5;
        spawn.yOffsetObjects = 1;
    }

    static GameObject Enemy(string name, string tag, float hp, GameObject[] drops)
    {
        var enemy = GameObject.Prefab(name);
        enemy.tag = tag;
        enemy.AddComponent<Collider>().radius = 1;
        enemy.AddComponent<NavMeshAgent>();
        var detector = enemy.AddComponent<EnemyDetector>();
        detector.anim = enemy.AddComponent<Animator>();
        detector.playerMask = 1 << 8;
        var hit = enemy.AddComponent<HitManager>();
        hit.Hp = hp;
        hit.drops = drops;
        // Each rate pairs with the drop at the same index, so this array must stay as long as
        // drops.
        hit.dropRates = new float[] { 30, 30 };
        return enemy;
    }

    static GameObject Drop(string type)
    {
        var drop = GameObject.Prefab(type);
        drop.AddComponent<Collider>().isTrigger = true;
        drop.AddComponent<Type>().type = type;
        drop.AddComponent<ItemPickup>();
        return drop;
    }
}
