/*
 * Checks ordinary enemies, patrols, head stomps, hazards, spawners and the camera in the level 2
 * and level 6 worlds, stepping Host frame by frame and asserting velocities, player health and
 * which objects still exist. Enemy builds a tagged enemy with patrol movement and a health manager
 * whose death effect and drop are prefabs, and Count finds objects by exact name among all
 * transforms. Player health is the static PlayerHealthManager.health, read right after a touch.
 * Every test but WallChecker_TellsTheSide calls Boot and loads a level first, and kill checks
 * follow a Host.Frame before testing the object as false.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Holds an empty BossDefeat method; the stomp test puts it on the level scene object so that
/// object has a BossDefeat to answer with while doing nothing.
/// </summary>
public class BossDefeatReceiver : MonoBehaviour
{
    void BossDefeat() { }
}

public class EnemyHazardTests : GameTest
{
    static GameObject Enemy(string name = "Enemy")
    {
        GameObject enemy = Body(name, "Enemy");
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<EnemyMovement>().moveSpeed = 2f;
        EnemyHealthManager health = enemy.AddComponent<EnemyHealthManager>();
        health.deathEffect = Prefab("Poof");
        health.dropable = Prefab("Drop");
        return enemy;
    }

    /// <summary>
    /// Names must match exactly, so only instances carrying the "(Clone)" suffix are counted, never
    /// the prefab.
    /// </summary>
    static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }

    [Fact]
    public void J22_Enemies()
    {
        Boot();
        Story s = Level("Level02World");
        GameObject enemy = Enemy();
        enemy.GetComponent<EnemyMovement>().patrol = true;
        GameObject edge = Body("EdgeChecker", "Untagged", enemy);
        edge.AddComponent<EdgeChecker>();
        Host.Frame();
        // The patrol starts leftwards at moveSpeed 2 and faces left with scale x −1.
        Assert.Equal(new Vector2(-2f, 0f), enemy.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(-1f, enemy.transform.localScale.x);
        // By 3.1 s the patrol has turned on its own and runs right at +2.
        Host.Run(3.1f);
        Assert.Equal(2f, enemy.GetComponent<Rigidbody2D>().velocity.x);
        // Entering any other body at the edge checker turns the enemy back, and leaving a
        // GroundCollider turns it again.
        Host.TriggerEnter(edge, Body("LeftWall"));
        Host.Frame();
        Assert.Equal(-2f, enemy.GetComponent<Rigidbody2D>().velocity.x);
        Host.TriggerExit(edge, Body("Floor", "GroundCollider"));
        Host.Frame();
        Assert.Equal(2f, enemy.GetComponent<Rigidbody2D>().velocity.x);

        Host.TriggerEnter(enemy, s.player);
        // One touch with the player leaves health at 50.
        Assert.Equal(50, PlayerHealthManager.health);

        enemy.GetComponent<EnemyHealthManager>().DamageTaken(1);
        Host.Frame();
        Assert.False(enemy);
        Assert.Equal(1, Count("Poof(Clone)"));
        Assert.Equal(1, Count("Drop(Clone)"));

        // With the level's ticket set, a bird's death deactivates it instead of destroying it and
        // makes no second drop, so the drop count stays 1.
        PlayerPrefsBool.SetBool("Level02WorldTicket", true);
        GameObject bird = Enemy("Bird");
        bird.GetComponent<EnemyHealthManager>().isBird = true;
        Host.Frame();
        bird.GetComponent<EnemyHealthManager>().DamageTaken(1);
        Host.Frame();
        Assert.True(bird && !bird.activeSelf);
        Assert.Equal(1, Count("Drop(Clone)"));
    }

    [Fact]
    public void EnemyPatrol_TurnsOffAnEdge()
    {
        Boot();
        Level("Level02World");
        GameObject ground = Body("Ground");
        ground.layer = 8;
        // The ground spans x −2 to 2 at y −1 on layer 8, which the mask 1 << 8 selects.
        ground.GetComponent<BoxCollider2D>().size = new Vector2(4f, 1f);
        ground.transform.position = new Vector3(0f, -1f, 0f);
        EnemyPatrol patrol = Obj("Patroller").AddComponent<EnemyPatrol>();
        patrol.moveSpeed = 2f;
        patrol.moveRight = true;
        patrol.edgeCheck = Obj("EdgeCheck", patrol.gameObject).transform;
        patrol.edgeCheck.localPosition = new Vector3(0.5f, -1f, 0f);
        patrol.wallCheckRadius = 0.1f;
        patrol.whatIsWall = 1 << 8;
        // Walking right at 2 for 1.5 s would reach x = 3; the patroller is expected to have turned
        // and to stay between 0 and 1.6, close to where the check 0.5 ahead leaves the ground edge
        // at x = 2.
        Host.Run(1.5f);
        Assert.False(patrol.moveRight);
        Assert.Equal(1f, patrol.transform.localScale.x);
        Assert.InRange(patrol.transform.position.x, 0f, 1.6f);
    }

    [Fact]
    public void HeadStomp_BouncesOffBossesAwayFromTheirSide()
    {
        Boot();
        Story s = Level("Level06World");
        GameObject head = Body("HeadStomp", "Untagged", s.player);
        HeadStomp stomp = head.AddComponent<HeadStomp>();
        stomp.bounceOnEnemy = 7f;
        GameObject boss = Body("Boss", "Boss");
        boss.AddComponent<Animator>();
        boss.AddComponent<BossMovement>().enabled = false;
        boss.AddComponent<BossHealthManager>();
        boss.transform.position = new Vector3(-1f, -2f, 0f);
        s.levelScene.AddComponent<BossDefeatReceiver>();
        // First stomp, with the boss to the player's left: the player is pushed to (6, 7), y being
        // bounceOnEnemy, the controller is off for less than 0.6 s and the boss drops to 5.
        Host.Frame();
        Host.TriggerEnter(head, boss);
        Assert.Equal(new Vector2(6f, 7f), s.player.GetComponent<Rigidbody2D>().velocity);
        Assert.False(s.player.GetComponent<PlayerController>().enabled);
        Assert.Equal(5, boss.GetComponent<BossHealthManager>().enemyHealth);
        Host.Run(0.6f);
        Assert.True(s.player.GetComponent<PlayerController>().enabled);

        s.player.transform.position = Vector3.zero;
        boss.transform.position = new Vector3(1f, -2f, 0f);
        // With the boss on the right and one health left, the push becomes (−8, 7).
        boss.GetComponent<BossHealthManager>().enemyHealth = 1;
        Host.TriggerEnter(head, boss);
        Assert.Equal(new Vector2(-8f, 7f), s.player.GetComponent<Rigidbody2D>().velocity);

        s.player.transform.position = Vector3.zero;
        GameObject enemy = Enemy();
        // An enemy above the stomp (y = 1) survives; once below (y = −2) it dies and the bounce is
        // (3, 7).
        enemy.transform.position = new Vector3(1f, 1f, 0f);
        Host.Frame();
        Host.TriggerEnter(head, enemy);
        Assert.True(enemy);
        enemy.transform.position = new Vector3(1f, -2f, 0f);
        Host.TriggerEnter(head, enemy);
        Assert.Equal(new Vector2(3f, 7f), s.player.GetComponent<Rigidbody2D>().velocity);
        Host.Frame();
        Assert.False(enemy);
    }

    [Fact]
    public void WallChecker_TellsTheSide()
    {
        WallChecker checker = Body("WallChecker").AddComponent<WallChecker>();
        GameObject wall = Body("Wall", "Wall");
        wall.transform.position = new Vector3(2f, 0f, 0f);
        // A wall at x = 2 is on the right side and one at x = −2 is not.
        Host.TriggerEnter(checker.gameObject, wall);
        Assert.True(checker.touchingWall && checker.wallRightSide);
        wall.transform.position = new Vector3(-2f, 0f, 0f);
        Host.TriggerEnter(checker.gameObject, wall);
        Assert.False(checker.wallRightSide);
        // Leaving an object that is not the wall keeps touchingWall set; only leaving the wall
        // clears it.
        Host.TriggerExit(checker.gameObject, Body("Other"));
        Assert.True(checker.touchingWall);
        Host.TriggerExit(checker.gameObject, wall);
        Assert.False(checker.touchingWall);
    }

    [Fact]
    public void J23_Hazards()
    {
        Boot();
        Story s = Level("Level02World");
        // Seed 2 fixes the dropper's random picks, so exactly two boulders exist at 2.9 s.
        Random.InitState(2);
        BoulderDropper dropper = Obj("BoulderDropper").AddComponent<BoulderDropper>();
        GameObject boulderPrefab = Prefab("Boulder", typeof(BoxCollider2D), typeof(Rigidbody2D));
        RollingBoulder rolling = boulderPrefab.AddComponent<RollingBoulder>();
        rolling.speed = 2f;
        boulderPrefab.AddComponent<BoulderRemove>().lifeTime = 5f;
        dropper.boulder = boulderPrefab;
        dropper.boulderSpawners = new[] { Obj("Spawner").transform };
        dropper.boulderSpawners[0].position = new Vector3(5f, 8f, 0f);
        Host.Run(2.9f);
        Assert.Equal(2, Object.FindObjectsOfType<RollingBoulder>().Length);
        GameObject boulder = Object.FindObjectOfType<RollingBoulder>().gameObject;
        Assert.Equal(new Vector3(5f, 8f, 0f), boulder.transform.position);
        // Once it hits a GroundCollider the boulder rolls at speed 2 in either direction, and a
        // touch then takes the player to 97.
        Host.CollisionEnter(boulder, Body("Floor", "GroundCollider"));
        Host.Frame();
        Assert.Equal(2f, System.Math.Abs(boulder.GetComponent<Rigidbody2D>().velocity.x));
        Host.TriggerEnter(boulder, s.player);
        Assert.Equal(97, PlayerHealthManager.health);
        // After its 5 s the boulder goes back to the pool with 7 s for its next drop.
        Host.Run(4.2f);
        Assert.False(boulder.activeSelf);
        Assert.Equal(7f, boulder.GetComponent<BoulderRemove>().lifeTime);

        GameObject bomb = Body("BoomBox");
        bomb.AddComponent<Animation>();
        BoomBoxBomb boom = bomb.AddComponent<BoomBoxBomb>();
        GameObject button = Body("BoomBoxPickUp", "Untagged", bomb);
        button.AddComponent<BoomBoxPickUp>();
        GameObject near = Enemy(), far = Enemy();
        Host.Frame();
        // The near enemy stays in the bomb's trigger while the far one enters and leaves, so only
        // the near one is in range when the player presses the pickup.
        Host.TriggerEnter(bomb, near);
        Host.TriggerEnter(bomb, far);
        Host.TriggerExit(bomb, far);
        Host.TriggerEnter(button, s.player);
        Assert.True(boom.activated && bomb.GetComponent<Animation>().isPlaying);
        // After 3.1 s the bomb has gone off and destroyed itself and the near enemy, while the far
        // enemy is left.
        Host.Run(3.1f);
        Assert.False(near);
        Assert.True(far);
        Assert.False(bomb);

        GameObject star = Body("EnemyStar");
        star.AddComponent<Rigidbody2D>();
        EnemyStarController enemyStar = star.AddComponent<EnemyStarController>();
        enemyStar.speed = 5f;
        enemyStar.impactEffect = Prefab("Impact");
        Host.Frame();
        // SetInfo −3 sets the direction only: the star's velocity becomes −5, the sign of the
        // argument times its speed.
        star.SendMessage("SetInfo", -3f);
        Host.Frame();
        Assert.Equal(-5f, star.GetComponent<Rigidbody2D>().velocity.x);
        Host.TriggerEnter(star, s.player);
        // The star's hit takes the player from 97 to 94 and the star is destroyed a frame later.
        Assert.Equal(94, PlayerHealthManager.health);
        Host.Frame();
        Assert.False(star);
    }

    [Fact]
    public void Hazards_SpawnersAndTimers()
    {
        Boot();
        Story s = Level("Level02World");
        GameObject birdPrefab = Prefab("Bird", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator));
        birdPrefab.AddComponent<EnemyHealthManager>();
        Host.Build(() =>
        {
            BirdSpawner birds = Obj("BirdSpawner").AddComponent<BirdSpawner>();
            birds.spawnTimer = 1f;
            birds.bird = birdPrefab;
        });
        DroidHover droid = Obj("Droid").AddComponent<DroidHover>();
        droid.moveSpeed = 2f;
        Obj("Timer").AddComponent<Text>().gameObject.AddComponent<TimerManager>().startingTime = 10f;
        GameObject temporary = Obj("Temporary");
        temporary.AddComponent<DestroyObjectOverTime>().lifeTime = 0.5f;
        GameObject particles = Obj("Particles");
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<DestroyFinishedParticle>();
        GameObject sorted = Obj("Obstacle");
        sorted.AddComponent<SpriteRenderer>();
        sorted.AddComponent<ObstacleSortingOrder>();
        GameObject offScreen = Body("OffScreen");
        OffScreen spawner = offScreen.AddComponent<OffScreen>();
        spawner.obj = Prefab("Falling");
        spawner.spawnX = 1f;
        spawner.spawnY = 0.5f;
        // At 0.6 s the droid has risen past y = 1, the obstacle has sorting order 2, the 10 s
        // timer shows "9" and the 0.5 s object is gone.
        Host.Run(0.6f);
        Assert.True(droid.transform.position.y > 1f);
        Assert.Equal(2, sorted.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal("9", Find("Timer").GetComponent<Text>().text);
        Assert.False(temporary);
        // At 1.2 s the droid is back under y = 2, the finished particles are gone and exactly one
        // bird stands 15 units right of the camera.
        Host.Run(0.6f);
        Assert.True(droid.transform.position.y < 2f);
        Assert.False(particles);
        Assert.Single(Object.FindObjectsOfType<EnemyHealthManager>(), b => b.transform.position.x == Camera.main.transform.position.x + 15f);

        // Two entries make only one falling clone, spawned 5 × 16 / 9 ≈ 8.889 units right of the
        // camera with spawnX 1.
        Host.TriggerEnter(offScreen, s.player);
        Host.TriggerEnter(offScreen, s.player);
        Transform falling = Object.FindObjectsOfType<Transform>().Single(t => t.name == "Falling(Clone)");
        Assert.Equal(Camera.main.transform.position.x + 5f * 16f / 9f, falling.position.x, 3);
    }

    [Fact]
    public void J26_Camera()
    {
        Boot();
        Story s = Level("Level02World");
        // The level 2 bound is 19.15 × 3 − 18.5 = 38.95.
        Assert.Equal(19.15f * 3 - 18.5f, s.camera.cameraBoundsMax, 3);
        s.player.transform.position = new Vector3(10f, 3f, 0f);
        Host.Frame();
        // The camera follows the player's x but keeps y at 0.
        Assert.Equal(new Vector3(10f, 0f, 0f), s.camera.transform.position);
        s.player.transform.position = new Vector3(-5f, 0f, 0f);
        Host.Frame();
        // Left of the level the camera stops at x = −0.67, and far right at the 38.95 bound.
        Assert.Equal(-0.67f, s.camera.transform.position.x);
        s.player.transform.position = new Vector3(200f, 0f, 0f);
        Host.Frame();
        Assert.Equal(19.15f * 3 - 18.5f, s.camera.transform.position.x, 3);
        GameObject sheet = Obj("BigSheet");
        for (int i = 0; i < 8; i++) Obj("S" + i, sheet);
        // The eight-child sheet moves the bound, and the camera with it, to 19.15 × 6 − 18.5 =
        // 96.4.
        s.camera.ChangeSheet(sheet);
        Host.Frame();
        Assert.Equal(19.15f * 6 - 18.5f, s.camera.transform.position.x, 3);
    }
}
