/*
 * Exercises the Endless and Survival mini-games and the leaderboard fed from them. LoadEndless and
 * LoadSurvival register a scene builder with the host that creates the player and camera and fills
 * the mode manager's UI fields. They then load the scene and run one frame. Tests move the player
 * or call the managers' death, restart and menu methods, then check texts, Time.timeScale, host
 * log lines for ads and scene loads, and hi-scores. Hi-scores are saved as strings under
 * EndlessHiScore or SurvivalHiScore, and a later load of the same mode shows them.
 */
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModeTests : GameTest
{
    class Endless
    {
        public GameObject player;
        public EndlessManager manager;
        public TileGenerator tiles;
        public GameObject camera;
    }

    /// <summary>
    /// Children are added in a fixed order (Top, Bottom, Hazards), so GetChild(2) finds the six
    /// inactive hazard slots. The BoxCollider2D comes from the prefab and is handed to the
    /// TileManager.
    /// </summary>
    static GameObject Tile(string name)
    {
        GameObject tile = Prefab(name, typeof(BoxCollider2D));
        tile.tag = "GroundCollider";
        tile.AddComponent<TileManager>().boxCollider = tile.GetComponent<BoxCollider2D>();
        Obj("Top", tile);
        Obj("Bottom", tile);
        GameObject hazards = Obj("Hazards", tile);
        for (int i = 0; i < 6; i++) Obj("Hazard" + i, hazards, false);
        return tile;
    }

    static Endless LoadEndless()
    {
        Endless e = new Endless();
        Host.AddScene("Endless", () =>
        {
            e.player = Player();
            // isSkateBoarding is set before the scene starts, so the player is in its skateboard
            // mode from the first frame.
            e.player.GetComponent<PlayerController>().isSkateBoarding = true;
            e.camera = Obj("Main Camera");
            e.camera.tag = "MainCamera";
            e.camera.AddComponent<Camera>();
            e.camera.AddComponent<EndlessCamera>();
            e.tiles = Obj("TileGenerator").AddComponent<TileGenerator>();
            e.tiles.tiles = new[] { Tile("Tile1"), Tile("Tile2") };
            e.manager = Obj("EndlessManager").AddComponent<EndlessManager>();
            e.manager.tile = e.tiles;
            e.manager.distanceText = FirstScene.Text("Distance", e.manager.gameObject);
            e.manager.hiScoreText = FirstScene.Text("HiScore", e.manager.gameObject);
            e.manager.gameOverScreen = Obj("GameOverScreen", null, false);
            e.manager.gameOverDistanceText = FirstScene.Text("GameOverDistance", e.manager.gameOverScreen);
            e.manager.newHighScore = Obj("NewHighScore", null, false);
            e.manager.fadeOverlay = Obj("FadeOverlay", null, false);
            e.manager.fadeOverlay.AddComponent<Image>();
            e.manager.fadeOverlay.AddComponent<ScreenFader>();
        });
        Host.LoadScene("Endless");
        Host.Frame();
        return e;
    }

    [Fact]
    public void J24_Endless()
    {
        Boot();
        Endless e = LoadEndless();
        Assert.Equal("Track 02", InGameMusic.Instance.audioSource.clip.name);
        // x = 123.6 is shown as "124m", so the distance is rounded. The Endless camera's x must
        // equal the player's after one frame.
        e.player.transform.position = new Vector3(123.6f, 0f, 0f);
        Host.Frame();
        Assert.Equal("124m", e.manager.distanceText.text);
        Assert.Equal(e.player.transform.position.x, e.camera.transform.position.x);

        // 100 damage equals the maxHealth set by Player. After 1 s time stops, tile generation is
        // off, and 124 is saved as a new best because no score existed before.
        e.player.GetComponent<PlayerHealthManager>().DamageTaken(100);
        Host.Run(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(e.tiles.enabled);
        Assert.True(e.manager.gameOverScreen.activeSelf);
        Assert.Equal("Distance\n124m", e.manager.gameOverDistanceText.text);
        Assert.True(e.manager.newHighScore.activeSelf);
        Assert.Equal("124", PlayerPrefs.GetString("EndlessHiScore"));

        // Offline, the house ad shows and its close reloads the run.
        e.manager.RestartLevel();
        // Offline, RestartLevel shows the house ad. After 4.1 s time runs again, Endless has
        // loaded a second time, and the ad is gone.
        Assert.True(Find("HouseAd").activeSelf);
        Host.Run(4.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2, Host.log.Count(l => l == "Scene loaded: Endless"));
        Assert.False(Find("HouseAd"));

        e = LoadEndless();
        // The fresh load reads the saved "124" into its hi-score text.
        Assert.Equal("HiScore: 124", e.manager.hiScoreText.text);
        e.manager.MainMenu();
        Host.Frame();
        Assert.Equal("MainMenu", Host.sceneName);
    }

    [Fact]
    public void Endless_ALowerDistanceKeepsTheHighScore()
    {
        PlayerPrefs.SetString("EndlessHiScore", "200");
        Boot();
        Endless e = LoadEndless();
        // Dying at 50 against a saved 200 must neither show NewHighScore nor overwrite the score.
        e.player.transform.position = new Vector3(50f, 0f, 0f);
        Host.Frame();
        e.manager.PlayerDeath();
        Host.Run(1f);
        Assert.False(e.manager.newHighScore.activeSelf);
        Assert.Equal("200", PlayerPrefs.GetString("EndlessHiScore"));
    }

    [Fact]
    public void Endless_WithAdsOnlineRestartWaitsForTheInterstitial()
    {
        Host.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Boot();
        // Opening the mini-games menu first readies the interstitial. Online, the game-over banner
        // is shown, and the restart removes it and shows the mini-game interstitial before the
        // reload on the next frame.
        Tap("OpenMenu");
        Tap("OpenMiniGamesMenu");
        Endless e = LoadEndless();
        e.manager.PlayerDeath();
        Host.Run(1f);
        Assert.Contains("Ad: banner defaultBanner shown", Host.log);
        e.manager.RestartLevel();
        Assert.Contains("Ad: banner defaultBanner removed", Host.log);
        Assert.Contains("Ad: interstitial ca-app-pub-XXXXXXXXXXXXXXXX/MINIGAME_INTERSTITIAL_UNIT_ID", Host.log);
        Host.Frame();
        Assert.Equal(2, Host.log.Count(l => l == "Scene loaded: Endless"));
    }

    [Fact]
    public void Endless_AConnectionAfterTheStartStillReloadsAfterTheInterstitial()
    {
        Boot();
        Tap("OpenMenu");
        Tap("OpenMiniGamesMenu");
        Endless e = LoadEndless();
        // The connection appears only after load. The 6 s run matches the wait in J1_Boot, after
        // which the checker reported internet. The restart must still reload after one frame.
        Host.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Run(6f);
        e.manager.PlayerDeath();
        Host.Run(1f);
        e.manager.RestartLevel();
        Host.Frame();
        Assert.Equal(2, Host.log.Count(l => l == "Scene loaded: Endless"));
    }

    [Fact]
    public void Endless_TilesFloorBlocksAndRecycling()
    {
        // A fixed seed makes the tile layout repeat from run to run.
        Random.InitState(3);
        Boot();
        Endless e = LoadEndless();
        TileManager[] tiles = Object.FindObjectsOfType<TileManager>();
        TileManager[] floor = tiles.Where(t => t.transform.position.x < 11.2f).ToArray();
        TileManager[] block = tiles.Where(t => t.transform.position.x >= 11.6f).ToArray();
        // The 8 floor tiles share one enabled collider of width 12.8, that is 8 × 1.6, so each
        // tile is 1.6 wide.
        Assert.Equal(8, floor.Length);
        Assert.Equal(12.8f, floor.Single(t => t.boxCollider.enabled).boxCollider.size.x, 3);
        Assert.NotNull(Physics2D.OverlapPoint(new Vector2(-1.7f, -7.3f)));
        // The first block after the floor has an odd count from 3 to 9. Its one enabled collider
        // spans them all, for example 5 tiles give 8.0.
        Assert.Contains(block.Length, new[] { 3, 5, 7, 9 });
        Assert.Equal(block.Length * 1.6f, block.Single(t => t.boxCollider.enabled).boxCollider.size.x, 3);

        bool hazards = false;
        // Runs 30 × 60 frames, checking each frame whether any tile's Hazards child has an active
        // slot.
        for (int i = 0; i < 30 * 60; i++)
        {
            Host.Frame();
            hazards |= Object.FindObjectsOfType<TileManager>().Any(t => Enumerable.Range(0, 6).Any(h => t.transform.GetChild(2).GetChild(h).gameObject.activeSelf));
        }
        Assert.True(hazards);
        Assert.True(e.player.transform.position.x > 100f);
        tiles = Object.FindObjectsOfType<TileManager>();
        // After the run, no tile may sit more than 15 units behind the camera, and at least one
        // must lie ahead of the player.
        Assert.All(tiles, t => Assert.True(t.transform.position.x >= e.camera.transform.position.x - 15f));
        Assert.Contains(tiles, t => t.transform.position.x > e.player.transform.position.x);
    }

    [Fact]
    public void Endless_DayCycleAndClouds()
    {
        Boot();
        Endless e = LoadEndless();
        DayCycle sky = null;
        // Host.Build adds the sky and three clouds to the loaded Endless scene; the clouds start
        // 20 apart at 0, 20 and 40.
        Host.Build(() =>
        {
            sky = Obj("Sky").AddComponent<DayCycle>();
            sky.skyOrder = new[] { Obj("Top").AddComponent<SpriteRenderer>(), Obj("Bottom").AddComponent<SpriteRenderer>() };
            CloudMovement clouds = Obj("Clouds").AddComponent<CloudMovement>();
            clouds.backgroundSize = 20f;
            for (int i = 0; i < 3; i++) Obj("Cloud" + i, clouds.gameObject).transform.localPosition = new Vector3(20f * i, 0f, 0f);
        });
        Host.Frame();
        Assert.Equal((Color)new Color32(0, 173, 239, 255), sky.skyOrder[0].color);
        // The distance counter is reset to 0 and the player is placed at 73. After 0.1 s the top
        // sky's alpha is 254 and the bottom's 118. Cloud0 is at 60, 20 beyond Cloud2's start.
        e.manager.distanceCounter = 0f;
        e.player.transform.position = new Vector3(73f, 0f, 0f);
        Host.Run(0.1f);
        Assert.Equal(254, ((Color32)sky.skyOrder[0].color).a);
        Assert.Equal(118, ((Color32)sky.skyOrder[1].color).a);
        Assert.Equal(60f, Find("Cloud0").transform.localPosition.x);
    }

    class Survival
    {
        public GameObject player;
        public SurvivalManager manager;
    }

    static Survival LoadSurvival()
    {
        Survival s = new Survival();
        Host.AddScene("Survival", () =>
        {
            s.player = Player();
            GameObject camera = Obj("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            GameObject enemy = Prefab("Enemy", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator));
            enemy.tag = "Enemy";
            enemy.AddComponent<EnemyMovement>().moveSpeed = 1f;
            enemy.AddComponent<EnemyHealthManager>().deathEffect = Prefab("DeathEffect");
            s.manager = Obj("SurvivalManager").AddComponent<SurvivalManager>();
            s.manager.player = s.player.transform;
            // Two spawners at x −8 and 8 share one enemy prefab with moveSpeed 1.
            s.manager.spawners = new[] { -8f, 8f }.Select(x =>
            {
                EnemySpawner spawner = Obj("Spawner").AddComponent<EnemySpawner>();
                spawner.transform.position = new Vector3(x, 0f, 0f);
                spawner.enemy = enemy;
                return spawner;
            }).ToArray();
            s.manager.waveText = FirstScene.Text("WaveText", s.manager.gameObject);
            s.manager.hiScoreText = FirstScene.Text("HiScore", s.manager.gameObject);
            s.manager.gameOverScreen = Obj("GameOverScreen", null, false);
            s.manager.gameOverWaveText = FirstScene.Text("WavesSurvived", s.manager.gameOverScreen);
            s.manager.newHighScore = Obj("NewHighScore", null, false);
            s.manager.fadeOverlay = Obj("FadeOverlay", null, false);
            s.manager.fadeOverlay.AddComponent<Image>();
            s.manager.fadeOverlay.AddComponent<ScreenFader>();
        });
        Host.LoadScene("Survival");
        Host.Frame();
        return s;
    }

    static void KillAll()
    {
        // Deals one point to each live enemy, then runs a frame. J25_Survival expects all six to
        // count as defeated after it.
        foreach (EnemyHealthManager enemy in Object.FindObjectsOfType<EnemyHealthManager>()) enemy.DamageTaken(1);
        Host.Frame();
    }

    [Fact]
    public void J25_Survival()
    {
        Boot();
        Survival s = LoadSurvival();
        // The first wave gives 5 projectiles. After 5 s six enemies are spawned and alive, and one
        // has moved inside |x| < 8 toward the player.
        Assert.Equal(5, s.player.GetComponent<PlayerController>().projectileQuantity);
        Host.Run(5f);
        Assert.Equal(6, s.manager.enemiesSpawned);
        Assert.Equal(6, Object.FindObjectsOfType<EnemyHealthManager>().Length);
        EnemyMovement chaser = Object.FindObjectOfType<EnemyMovement>();
        Assert.True(Mathf.Floor(System.Math.Abs(chaser.transform.position.x)) < 8f);

        KillAll();
        Assert.Equal(6, s.manager.enemiesDefeated);
        // After all six are defeated, "Wave 2" shows within 2.1 s. Two seconds later the text
        // hides, projectiles reach 10 and the defeat limit is 9.
        Host.Run(2.1f);
        Assert.Equal("Wave 2", s.manager.waveText.text);
        Assert.True(s.manager.waveText.enabled);
        Host.Run(2f);
        Assert.Equal(10, s.player.GetComponent<PlayerController>().projectileQuantity);
        Assert.Equal(9, s.manager.waveDefeatLimit);
        Assert.False(s.manager.waveText.enabled);

        s.player.GetComponent<PlayerHealthManager>().DamageTaken(100);
        Host.Run(1f);
        Assert.True(s.manager.gameOverScreen.activeSelf);
        // The death comes in wave 2, and "1" is saved. The equal-score test also gives wave 2
        // against a saved 1 as no new best, so waves survived is wave − 1.
        Assert.Equal("Waves Survived\n1", s.manager.gameOverWaveText.text);
        Assert.Equal("1", PlayerPrefs.GetString("SurvivalHiScore"));

        s.manager.MainMenu();
        Host.Frame();
        Assert.Equal("MainMenu", Host.sceneName);
    }

    [Fact]
    public void Survival_WaveCountsStopAtTheLimitAndSixAlive()
    {
        Boot();
        Survival s = LoadSurvival();
        s.manager.waveDefeatLimit = 9;
        // With the limit at 9, 10 s leave six alive and six spawned, so six alive is the cap.
        Host.Run(10f);
        Assert.Equal(6, s.manager.enemiesAlive);
        Assert.Equal(6, s.manager.enemiesSpawned);
        // One defeat frees a slot: spawned goes to 7 and alive back to 6. Three manual calls from
        // 7 stop at the limit of 9.
        Object.FindObjectOfType<EnemyHealthManager>().DamageTaken(1);
        Host.Run(3f);
        Assert.Equal(6, s.manager.enemiesAlive);
        Assert.Equal(7, s.manager.enemiesSpawned);
        s.manager.EnemySpawned();
        s.manager.EnemySpawned();
        s.manager.EnemySpawned();
        Assert.Equal(9, s.manager.enemiesSpawned);
    }

    [Fact]
    public void Survival_AnEqualWaveCountIsNoNewHighScore()
    {
        PlayerPrefs.SetString("SurvivalHiScore", "1");
        Boot();
        Survival s = LoadSurvival();
        s.manager.wave = 2;
        s.manager.PlayerDeath();
        Host.Run(1f);
        Assert.False(s.manager.newHighScore.activeSelf);
        Assert.Equal("1", PlayerPrefs.GetString("SurvivalHiScore"));
    }

    [Fact]
    public void J7_Leaderboard()
    {
        Boot();
        Endless e = LoadEndless();
        // Dying at x 80 is expected to post 80 for "Player". A friend's score of 50 is added
        // before returning to the menu, where the board text lists both rows, tab-separated and
        // highest first.
        e.player.transform.position = new Vector3(80f, 0f, 0f);
        Host.Frame();
        e.manager.PlayerDeath();
        Host.Run(1f);
        PlayGamesPlatform.AddScore("YOUR_LEADERBOARD_ID", "friend_7", 50);
        e.manager.MainMenu();
        Host.Run(1f);
        Text board = Find("LeaderboardText").GetComponent<Text>();
        Assert.Equal("\nPlayer\t\t\t80\n**unk_friend_7**\t\t\t50", board.text);
        // SocialBoard must leave the same text. ShowLeaderboard must log the UI request for the
        // leaderboard id.
        Tap("SocialBoard");
        Assert.Equal("\nPlayer\t\t\t80\n**unk_friend_7**\t\t\t50", board.text);
        Tap("ShowLeaderboard");
        Assert.Contains("Leaderboard UI: YOUR_LEADERBOARD_ID", Host.log);
    }
}
