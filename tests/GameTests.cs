/*
 * Play-through tests start the game with Program.Begin and drive it with Program.Run. Each line
 * passed to Run lists held keys and buttons, axis values written as name=value, or a click on a
 * named button, and may begin with a frame count. The tests search the returned screen text for
 * label lines and scene headers. The helpers find the player, HUD and spawner by tag, clone enemy
 * templates straight ahead of the player, and count active objects by name. Time, Application and
 * PlayerPrefs state is static, so the test that changes the frame rate sets it back afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class GameTests
{
    static string Run(string line) => Program.Run(line);
    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    static HpAmmo Hp => Player.GetComponent<HpAmmo>();
    static UI Ui => GameObject.FindGameObjectWithTag("UI").GetComponent<UI>();
    static SpawnerWithRange Spawner => GameObject.FindGameObjectWithTag("Respawn").GetComponent<SpawnerWithRange>();
    /// <summary>
    /// FindObjectsOfType only returns objects active in the hierarchy, so Count and Shown ignore
    /// hidden menus and templates made with Prefab.
    /// </summary>
    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name);
    static bool Shown(string name) => Count(name) > 0;

    static void Play()
    {
        Program.Begin();
        Run("click Start");
        // Setting the maximum to zero stops the spawner, so each test places its own enemies with
        // Enemy; the empty Run lets one more frame pass.
        Spawner.maxEnemySpawn = 0;
        Run("");
    }

    /// <summary>
    /// Clones enemy template kind (0 Enemy1, 1 Enemy2, 2 Boss) the given number of metres along the
    /// player's facing.
    /// </summary>
    static GameObject Enemy(float metres, int kind = 0) =>
        Object.Instantiate(Spawner.enemy[kind], Player.transform.position + Player.transform.forward * metres, Quaternion.identity);

    [Fact]
    public void MainMenuShowsTheBestScoreStartsAndExits()
    {
        Program.Begin();
        // The stored best of 7 is what the first LeaderBoard click must show, and a second click
        // hides the panel again.
        PlayerPrefs.SetFloat("Kills", 7);
        Assert.Contains("HighScoreText: 7", Run("click LeaderBoard"));
        Assert.DoesNotContain("HighScoreText", Run("click LeaderBoard"));
        var screen = Run("click Start");
        Assert.Contains("== SampleScene", screen);
        Assert.Contains("Player at", screen);
        Program.Begin();
        Run("click Exit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void WorldIsNoiseTerrainWithThingsOnItsSurface()
    {
        Play();
        var terrain = Terrain.activeTerrain;
        var heights = Enumerable.Range(0, 64).Select(i => terrain.SampleHeight(new Vector3(i, 0, i))).ToList();
        Assert.True(heights.Max() - heights.Min() > 1);
        var things = Object.FindObjectsOfType<Transform>().Where(t => new[] { "Tree", "Grass", "Stone" }.Contains(t.gameObject.name)).ToList();
        // 85 is the 30 trees, 40 grass and 15 stones set in Scenes; each must sit 0.5 above the
        // ground beneath it, and they must not all share one rotation.
        Assert.Equal(85, things.Count);
        Assert.All(things, t => Assert.Equal(terrain.SampleHeight(t.position) + 0.5f, t.position.y, 3));
        Assert.True(things.Select(t => t.rotation.y).Distinct().Count() > 1);
    }

    [Fact]
    public void PlayerWalksRunsJumpsAndLooksUnlessPaused()
    {
        Play();
        var body = Player.transform;
        var start = body.position;
        // 60 frames make one second at 60 frames a second: walking covers 6 units along z, and
        // running with LeftShift covers 10 along minus x.
        Run("60 Vertical=1");
        Assert.Equal(start.z + 6, body.position.z, 2);
        Run("60 Horizontal=-1 LeftShift");
        Assert.Equal(start.x - 10, body.position.x, 2);
        float ground = body.position.y;
        // A jump must rise more than 0.5 within 10 frames, and the player must be back on the same
        // ground 120 frames later.
        Run("10 Jump");
        Assert.True(body.position.y > ground + 0.5f);
        Run("120");
        Assert.Equal(ground, body.position.y, 3);
        // The mouse input must turn the body to face +x and tilt the camera to a 45 degree upward
        // look, where forward.y is √0.5 ≈ 0.707.
        Run("Mouse_X=45 Mouse_Y=100");
        Assert.Equal(1, body.forward.x, 3);
        Assert.Equal(System.MathF.Sqrt(0.5f), Player.GetComponent<Movement>().playerCamera.transform.forward.y, 3);
        // After Escape pauses the game, 60 frames of walking and turning must change nothing.
        Run("Escape");
        var paused = body.position;
        Run("60 Vertical=1 Mouse_X=45");
        Assert.Equal(paused, body.position);
        Assert.Equal(1, body.forward.x, 3);
    }

    [Fact]
    public void KnifeHitsEnemiesCloseAheadOutOfTheBase()
    {
        Play();
        // At the start the player is inside the base, where the knife does no damage and the aim
        // stays hidden.
        var enemy = Enemy(3).GetComponent<HitManager>();
        Run("Fire1");
        Assert.Equal(20, enemy.Hp);
        Assert.False(Shown("Aim"));
        Play();
        // 120 frames at 6 units a second (12 units) take the player out of the base. An enemy 7
        // ahead is out of knife reach until it has come closer over 40 frames, and one cut then
        // takes 10 of its 20.
        Run("120 Vertical=1");
        Assert.True(Shown("Aim"));
        enemy = Enemy(7).GetComponent<HitManager>();
        Run("Fire1");
        Assert.Equal(20, enemy.Hp);
        Run("40");
        Run("Fire1");
        Assert.Equal(10, enemy.Hp);
        Assert.Equal(1, Count("Blood"));
    }

    [Fact]
    public void GunsAreBoughtSwitchedAndFired()
    {
        Play();
        // 600 gold buys the pistol (200) and the rifle (400) exactly; Q then cycles Pistol, Rifle,
        // Knife and back to Pistol.
        Hp.Gold = 600;
        Run("Q");
        Assert.True(Shown("Knife"));
        foreach (var line in new[] { "", "Tab", "click Guns", "click BuyPistol", "click BuyRifle", "Tab" })
            Run(line);
        Assert.Equal(0, Hp.Gold);
        foreach (var model in new[] { "Pistol", "Rifle", "Knife", "Pistol" })
        {
            Run("Q");
            Run("");
            Assert.True(Shown(model));
        }
        // Firing inside the base spends no ammo. Outside, 59 frames of held pistol fire cost two
        // rounds, and each pistol bullet flies straight along the camera's forward.
        Run("30 Fire1");
        Assert.Equal(30, Hp.Ammo);
        Run("120 Vertical=1");
        Run("59 Fire1");
        Assert.Equal(28, Hp.Ammo);
        var aim = Player.GetComponent<Gun>().Camera.transform.forward;
        Assert.All(Object.FindObjectsOfType<Rigidbody>(), b => Assert.Equal(1, Vector3.Dot(b.velocity.normalized, aim), 3));
        // One pistol bullet takes 5 of the enemy's 20, leaving one Blood and two Bullet objects.
        var enemy = Enemy(12).GetComponent<HitManager>();
        Run("30");
        Run("Fire1");
        Run("10");
        Assert.Equal(15, enemy.Hp);
        Assert.Equal(1, Count("Blood"));
        Assert.Equal(2, Count("Bullet"));
        // In 59 frames the rifle spends 10 or 11 rounds with spread, so the bullets fly in several
        // directions; after 310 more frames no bullet is left.
        Run("30 Q");
        Run("59 Fire1");
        Assert.InRange(Hp.Ammo, 17, 18);
        Assert.True(Object.FindObjectsOfType<Rigidbody>().Select(b => b.velocity.normalized.x).Distinct().Count() > 2);
        Run("310");
        Assert.Equal(0, Count("Bullet"));
        // At 30 frames a second one round still goes out. Its speed near 120 matches a force of
        // 6000 through the stub's AddForce (6000 × 0.02 / mass 1). The frame rate is static, so it
        // is set back to 60.
        Hp.Ammo = 1;
        Application.targetFrameRate = 30;
        Run("30 Fire1");
        Application.targetFrameRate = 60;
        Assert.Equal(0, Hp.Ammo);
        Assert.InRange(Object.FindObjectsOfType<Rigidbody>().Single().velocity.magnitude, 100, 140);
    }

    [Fact]
    public void EnemiesWanderChaseAndBite()
    {
        Play();
        // An enemy 25 away wanders: it picks a destination inside the 64 by 64 terrain, keeps it
        // and walks. One 10 away targets the player's position instead.
        var wanderer = Enemy(25);
        Run("");
        var target = wanderer.GetComponent<NavMeshAgent>().destination;
        Assert.InRange(target.x, 0, 64);
        Assert.InRange(target.z, 0, 64);
        Run("10");
        Assert.Equal(target, wanderer.GetComponent<NavMeshAgent>().destination);
        Assert.True(wanderer.GetComponent<Animator>().GetBool("IsWalking"));
        Object.Destroy(wanderer);
        var chaser = Enemy(10);
        Run("");
        Assert.Equal(Player.transform.position, chaser.GetComponent<NavMeshAgent>().destination);
        // After 150 frames the chaser has stopped to attack and taken one hit point; 60 frames
        // later it has taken another.
        Run("150");
        Assert.True(chaser.GetComponent<NavMeshAgent>().isStopped);
        Assert.True(chaser.GetComponent<Animator>().GetBool("IsAttacking"));
        Assert.False(chaser.GetComponent<Animator>().GetBool("IsWalking"));
        Assert.Equal(9, Hp.CurrentHp);
        Run("60");
        Assert.Equal(8, Hp.CurrentHp);
    }

    [Fact]
    public void KilledEnemiesAndBossesPayAndDrop()
    {
        Play();
        Run("120 Vertical=1");
        // With spawnedEnemy at 10, a kill should lower it to 9 and add 1 to 4 gold to the starting
        // 550. It should also leave the certain Ammo drop, while the body and the zero-rate Hp
        // drop are gone.
        Spawner.spawnedEnemy = 10;
        var enemy = Enemy(3).GetComponent<HitManager>();
        enemy.dropRates = new float[] { 100, 0 };
        Run("Fire1");
        Run("40");
        var screen = Run("Fire1");
        Assert.Equal(1, Hp.Kills);
        Assert.InRange(Hp.Gold, 551, 554);
        Assert.Contains("KillsText: ﺯﺎﯿﺘﻣﺍ : 1", screen);
        Assert.Equal(9, Spawner.spawnedEnemy);
        Assert.Equal(1, Count("Ammo"));
        Assert.Equal(0, Count("Hp") + Count("Enemy1"));
        // A boss kill counts as 15 kills (1 to 16) and lowers spawnedEnemy by 5 (9 to 4), matching
        // the spawner test, where a boss raises the count from 10 to 15.
        Spawner.BossisSpawned = true;
        var boss = Enemy(3, 2).GetComponent<HitManager>();
        boss.Hp = 10;
        boss.drops = new[] { boss.drops[0], boss.drops[1], boss.drops[1] };
        boss.dropRates = new float[] { 100, 0, 100 };
        Run("40");
        Run("Fire1");
        Assert.Equal(16, Hp.Kills);
        Assert.InRange(Hp.Gold, 651, 703);
        Assert.False(Spawner.BossisSpawned);
        Assert.Equal(4, Spawner.spawnedEnemy);
        Assert.Equal(2, Count("Ammo"));
        Assert.Equal(0, Count("Hp"));
    }

    [Fact]
    public void SpawnerRaisesEnemiesUpToItsMaximumAndBosses()
    {
        Program.Begin();
        Run("click Start");
        // 180 frames give one enemy, and 330 more give a second one at another place within the
        // terrain's z range.
        Run("180");
        Assert.Single(Object.FindObjectsOfType<EnemyDetector>());
        Run("330");
        var enemies = Object.FindObjectsOfType<EnemyDetector>();
        Assert.Equal(2, enemies.Length);
        Assert.Equal(2, Spawner.spawnedEnemy);
        Assert.NotEqual(enemies[0].transform.position, enemies[1].transform.position);
        Assert.All(enemies, e => Assert.InRange(e.transform.position.z, 0, 64));
        // Once the count is at its maximum no more regular enemies appear; 50 kills bring a boss,
        // which adds 5 to the count.
        Spawner.spawnedEnemy = Spawner.maxEnemySpawn;
        Run("330");
        Assert.Equal(2, Object.FindObjectsOfType<EnemyDetector>().Length);
        Hp.Kills = 50;
        Run("");
        Run("");
        Assert.Equal(1, Count("Boss"));
        Assert.Equal(15, Spawner.spawnedEnemy);
    }

    [Fact]
    public void DropsAreTakenByWalkingIntoThem()
    {
        Play();
        var drops = Spawner.enemy[0].GetComponent<HitManager>().drops;
        Object.Instantiate(drops[0], Player.transform.position, Quaternion.identity);
        Run("");
        // An ammo drop adds 5 rounds to 30, a health drop restores one point, and both vanish once
        // taken.
        Assert.Equal(35, Hp.Ammo);
        Hp.CurrentHp = 9;
        Object.Instantiate(drops[1], Player.transform.position, Quaternion.identity);
        Run("");
        Assert.Equal(10, Hp.CurrentHp);
        Assert.Equal(0, Count("Ammo") + Count("Hp"));
    }

    [Fact]
    public void BaseOpensTheShopThatSellsForGold()
    {
        Play();
        Assert.True(Ui.InBase);
        Assert.True(Shown("Guide"));
        // Tab in the base opens the shop, stops time and frees the cursor; the page buttons then
        // switch which menu shows.
        Run("Tab");
        Assert.True(Shown("Shop"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Run("click Flasks");
        Assert.True(Shown("MenuFlasks") && !Shown("MenuUtilities"));
        Run("click Utilities");
        // BuyAmmo turns 50 of the 550 gold into 10 rounds. BuyHp at full health leaves gold at 500
        // and only heals when a point is missing.
        Run("click BuyAmmo");
        Assert.Equal(40, Hp.Ammo);
        Run("click BuyHp");
        Assert.Equal(500, Hp.Gold);
        Hp.CurrentHp = 9;
        Run("click BuyHp");
        Assert.Equal(10, Hp.CurrentHp);
        Run("click BuyMaxHp");
        Assert.Equal(12, Hp.MaxHp);
        Run("click Flasks");
        Run("click BuyFlask1");
        Assert.Equal(1, Hp.flasksQuant[0]);
        Run("click Guns");
        Run("click BuyPistol");
        Assert.True(Player.GetComponent<Gun>().BuiedGuns[1]);
        // A bought pistol's button is disabled, so a second click finds no button; the rifle costs
        // more than the 125 left and is refused.
        Assert.StartsWith("no button", Run("click BuyPistol"));
        Assert.Equal(125, Hp.Gold);
        Run("click BuyRifle");
        Assert.False(Player.GetComponent<Gun>().BuiedGuns[2]);
        Assert.Equal(125, Hp.Gold);
        Run("Tab");
        Assert.False(Shown("Shop"));
        Assert.Equal(1, Time.timeScale);
        // Once the player is outside the base, the guide is hidden and Tab no longer opens the
        // shop.
        Run("120 Vertical=1");
        Assert.False(Ui.InBase || Shown("Guide"));
        Run("Tab");
        Assert.False(Shown("Shop"));
    }

    [Fact]
    public void FlasksHealHasteEmpowerAndEnrichForAWhile()
    {
        Play();
        foreach (var line in new[] { "Tab", "click Flasks", "click BuyFlask1", "click BuyFlask2", "click BuyFlask3", "click BuyFlask4", "Tab" })
            Run(line);
        // The four flasks cost 50 + 100 + 100 + 100 = 350 of the 550 gold, leaving 200.
        Assert.Equal(200, Hp.Gold);
        Assert.True(Enumerable.Range(1, 4).All(i => Shown("Flask" + i)));
        Hp.CurrentHp = 3;
        // The empty frames make each press a new key-down. Flask 1 heals 3 to 8, flask 2 speeds
        // walking, flask 3 doubles bullet damage to 10 and flask 4 doubles gold. The last Alpha2,
        // with none left, does nothing.
        foreach (var key in new[] { "Alpha1", "", "Alpha2", "", "Alpha3", "", "Alpha4", "", "Alpha2" })
            Run(key);
        Assert.Equal(8, Hp.CurrentHp);
        Assert.Equal(0, Hp.flasksQuant[1]);
        Assert.Equal(10, Ui.Bullet.GetComponent<Bullet>().damage);
        Assert.Equal(2, Hp.GoldMulti);
        Assert.False(Shown("Flask1"));
        var start = Player.transform.position;
        Run("60 Vertical=1");
        // With flask 2 the player walks 9 units a second instead of 6; after about one second its
        // timer slider reads 0.7 to 0.8.
        Assert.Equal(start.z + 9, Player.transform.position.z, 2);
        Assert.InRange(Ui.Flasks[0].GetComponent<UnityEngine.UI.Slider>().value, 0.7f, 0.8f);
        // 250 more frames end all three timed effects and hide those flasks and their timers.
        Run("250");
        Assert.Equal(1, Player.GetComponent<Movement>().MovementMulti);
        Assert.Equal(5, Ui.Bullet.GetComponent<Bullet>().damage);
        Assert.Equal(1, Hp.GoldMulti);
        Assert.DoesNotContain(Enumerable.Range(2, 3), i => Shown("Flask" + i) || Shown("Flask" + i + "Timer"));
    }

    [Fact]
    public void PauseMenuStopsTimeAndLeaves()
    {
        Play();
        // Escape from the open shop closes it and shows the pause menu with time stopped; Resume
        // restarts time, MainMenu loads the menu scene and Exit quits.
        Run("Tab");
        Run("Escape");
        Assert.False(Shown("Shop"));
        Assert.True(Shown("EscapeMenu"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Run("click Resume");
        Assert.False(Shown("EscapeMenu"));
        Assert.Equal(1, Time.timeScale);
        Run("Escape");
        Assert.Contains("== GameMenu", Run("click MainMenu"));
        Play();
        Run("Escape");
        Run("click Exit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void DeathShowsTheKillsAndKeepsOnlyABetterBest()
    {
        Play();
        // A death with 3 kills keeps the stored best of 5. After a respawn at full health, a death
        // with 8 kills replaces it, and the menu's leaderboard then shows 8.
        PlayerPrefs.SetFloat("Kills", 5);
        Hp.Kills = 3;
        Hp.CurrentHp = 1;
        Enemy(1.5f);
        // An enemy 1.5 ahead bites within two frames and takes the last point; the death screen
        // shows on the next frame, with time stopped.
        Run("2");
        Assert.Contains("DieKills: 3", Run(""));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(5, PlayerPrefs.GetFloat("Kills"));
        Run("click Respawn");
        Spawner.maxEnemySpawn = 0;
        Run("");
        Assert.Equal(10, Hp.CurrentHp);
        Assert.False(Shown("DieScreen"));
        Hp.Kills = 8;
        Hp.CurrentHp = 1;
        Enemy(1.5f);
        Run("2");
        Assert.Equal(8, PlayerPrefs.GetFloat("Kills"));
        Run("click MainMenu");
        Assert.Contains("HighScoreText: 8", Run("click LeaderBoard"));
    }
}
