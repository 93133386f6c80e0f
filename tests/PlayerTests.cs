/*
 * Tests the player's movement, jumping, ladder climbing, knockback, moving platforms, skateboard
 * mode, projectiles, health and power-ups in the Level02World level. Play boots the game and loads
 * that level; during the build it adds a NinjaStar projectile prefab with speed 8 and an impact
 * effect, touch controls and a star counter, then runs an optional callback for extra objects. The
 * static player field is set from the returned story, and Controller, Body2D and Health read
 * components from it on every access, so they always refer to the latest Play. Tests feed input
 * through host axes, buttons, touches and trigger or collision events, advance time and check
 * velocities, flags, UI text and spawned objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// Shared by every test in the class and overwritten by each Play, including the second Play in
    /// the skateboard test.
    /// </summary>
    static GameObject player;
    static PlayerController Controller { get { return player.GetComponent<PlayerController>(); } }
    static Rigidbody2D Body2D { get { return player.GetComponent<Rigidbody2D>(); } }
    static PlayerHealthManager Health { get { return player.GetComponent<PlayerHealthManager>(); } }

    static Story Play(System.Action<Story> extra = null)
    {
        Boot();
        Story s = Level("Level02World", l =>
        {
            GameObject star = Prefab("NinjaStar", typeof(BoxCollider2D), typeof(Rigidbody2D));
            NinjaStarController controller = star.AddComponent<NinjaStarController>();
            controller.speed = 8f;
            controller.impactEffect = Prefab("Impact");
            // The prefab becomes the controller's projectile, so firing spawns NinjaStarController
            // instances that later asserts count.
            l.player.GetComponent<PlayerController>().projectile = star;
            Obj("TouchControls").AddComponent<TouchControls>();
            Obj("StarCount").AddComponent<Text>().gameObject.AddComponent<PlayerProjectilesManager>();
            // The extra callback runs last in the build, so it can change the player or add
            // objects after the defaults are in place.
            if (extra != null) extra(l);
        });
        player = s.player;
        return s;
    }

    [Fact]
    public void J18_Movement()
    {
        Play();
        Host.SetAxis("Horizontal", 1f);
        Host.Run(0.5f);
        // A full horizontal axis gives 9 units per second; half a second of that carries the
        // player past x = 4.
        Assert.Equal(9f, Body2D.velocity.x);
        Assert.True(player.transform.position.x > 4f);
        Assert.True(player.GetComponent<Animator>().GetBool("Walking"));
        Controller.StopMovement();
        Host.Frame();
        // StopMovement takes effect on the next frame: velocity drops to 0 and the Walking
        // animator flag clears.
        Assert.Equal(0f, Body2D.velocity.x);
        Assert.False(player.GetComponent<Animator>().GetBool("Walking"));
        Controller.EnableMovement();
        Host.SetAxis("Horizontal", 0f);
        Object.FindObjectOfType<TouchControls>().LeftArrowPressed();
        Host.Frame();
        Assert.Equal(-9f, Body2D.velocity.x);
        // With the axis at 0, the left arrow alone drives velocity to -9 and flips localScale.x to
        // -1 so the player faces left.
        Assert.Equal(-1f, player.transform.localScale.x);
        Controller.StopMovement();
        Host.Frame();
        Assert.Equal(0f, Body2D.velocity.x);
        // Stopping keeps the left-facing scale rather than resetting it.
        Assert.Equal(-1f, player.transform.localScale.x);
    }

    [Fact]
    public void Jump_GroundedThenDoubleThenNoMoreUntilLanding()
    {
        Play();
        GameObject ground = Body("Ground", "GroundCollider");
        GameObject next = Body("NextGround", "GroundCollider");
        // The first child of the player serves as the feet; GroundCheck on it turns ground
        // triggers into isGrounded.
        GameObject feet = player.transform.GetChild(0).gameObject;
        feet.AddComponent<BoxCollider2D>();
        feet.AddComponent<GroundCheck>();
        Host.Frame();
        Host.TriggerEnter(feet, ground);
        Host.TriggerEnter(feet, next);
        Host.TriggerExit(feet, ground);
        // Leaving one of two overlapping ground colliders does not clear isGrounded while the
        // other is still touched.
        Assert.True(Controller.isGrounded);
        Host.TriggerExit(feet, next);
        Object.FindObjectOfType<TouchControls>().JumpButtonPressed();
        // The first jump sets vertical velocity to 10 and marks jumped.
        Assert.Equal(10f, Body2D.velocity.y);
        Assert.True(Controller.jumped);
        // Velocity is zeroed before each further jump, so any 10 seen next can only come from that
        // new jump.
        Body2D.velocity = Vector2.zero;
        Host.PressButton("Jump");
        Host.Frame();
        Assert.Equal(10f, Body2D.velocity.y);
        // The Jump button gives the second jump and sets doubleJumped.
        Assert.True(Controller.doubleJumped);
        Body2D.velocity = Vector2.zero;
        Controller.Jump();
        // A third jump in the air leaves vertical velocity at 0.
        Assert.Equal(0f, Body2D.velocity.y);
        Host.TriggerEnter(feet, ground);
        // Entering ground again clears both jump flags.
        Assert.False(Controller.jumped || Controller.doubleJumped);
        // Off the edge, two touches begun in one frame on the right half jump once.
        Host.TriggerExit(feet, ground);
        Controller.touchJump = true;
        Host.Touch(new Vector2(1500f, 300f));
        Host.Touch(new Vector2(1700f, 300f));
        Host.Frame();
        // Only jumped is set, so the two touches did not also spend the double jump.
        Assert.True(Controller.jumped && !Controller.doubleJumped);
        Body2D.velocity = Vector2.zero;
        Controller.gravityBind = true;
        // doubleJumped is still false, yet with gravityBind set Jump leaves vertical velocity at
        // 0.
        Controller.Jump();
        Assert.Equal(0f, Body2D.velocity.y);
    }

    [Fact]
    public void Movement_LadderKnockbackAndMovingPlatform()
    {
        Play();
        Controller.climbSpeed = 2f;
        Controller.onLadder = true;
        Host.SetAxis("Vertical", 1f);
        Host.Frame();
        // On a ladder, vertical axis 1 times climbSpeed 2 gives 2 upward, and gravity scale is set
        // to 0 while climbing.
        Assert.Equal(2f, Body2D.velocity.y);
        Assert.Equal(0f, Body2D.gravityScale);
        Controller.onLadder = false;

        Controller.knockBack = 4f;
        Controller.knockBackCount = 0.1f;
        Host.Frame();
        // With knockBack 4 and a count of 0.1 s, the next frame sets velocity to (6, 4); the
        // vertical part equals knockBack.
        Assert.Equal(new Vector2(6f, 4f), Body2D.velocity);
        // Running 0.2 s lets the 0.1 s knockback count expire before the platform checks.
        Host.Run(0.2f);

        GameObject platform = Body("Platform", "MovingPlatform");
        MovingPlatform mover = Obj("PlatformPath").AddComponent<MovingPlatform>();
        mover.platform = platform;
        mover.moveSpeed = 1f;
        mover.wayPoints = new[] { Obj("A").transform, Obj("B").transform };
        // Waypoint A sits at x = 2 and B at the origin, so at moveSpeed 1 the platform moves along
        // x.
        mover.wayPoints[0].position = new Vector3(2f, 0f, 0f);
        Host.Frame();
        Body2D.velocity = Vector2.zero;
        float x = player.transform.position.x;
        Host.CollisionEnter(player, platform);
        Host.Run(1f);
        Assert.Equal(platform.transform, player.transform.parent);
        // While touching, the player is parented to the platform and rides it: after 1 s at speed
        // 1 it is 1 unit further along x, checked to one decimal place.
        Assert.Equal(x + 1f, player.transform.position.x, 1);
        Host.CollisionExit(player, platform);
        // Leaving the platform unparents the player.
        Assert.Null(player.transform.parent);
    }

    [Fact]
    public void Skateboard_CountdownOncePerLevelThenAutoRunAndObstacles()
    {
        Play(l =>
        {
            // Skateboard mode is set before the level finishes building so the countdown and
            // auto-run apply from the start.
            l.player.GetComponent<PlayerController>().isSkateBoarding = true;
            Obj("Countdown").AddComponent<SkatingCountdown>().timerText = FirstScene.Text("Timer", null);
        });
        Text timer = Find("Timer").GetComponent<Text>();
        Host.Run(1.1f);
        // The timer shows "3" after 1.1 s, "1" two seconds later and "GO!" one second after that.
        Assert.Equal("3", timer.text);
        Host.Run(2f);
        Assert.Equal("1", timer.text);
        Host.Run(1f);
        Assert.Equal("GO!", timer.text);
        Host.Run(1f);
        // Once the countdown ends the player runs on its own at 12.25, written as 3.5 × 3.5; 3.5
        // is the moveSpeed checked at the end of the test.
        Assert.Equal(3.5f * 3.5f, Body2D.velocity.x);
        GameObject board = Body("Skateboard", "Untagged", player);
        board.AddComponent<Skateboard>();
        GameObject road = Body("Road");
        road.layer = LayerMask.NameToLayer("Grounded");
        Controller.isGrounded = false;
        // The skateboard child counts as grounded when it enters a body on the Grounded layer.
        Host.TriggerEnter(board, road);
        Assert.True(Controller.isGrounded);
        // The countdown flag is keyed by scene name plus "CountDownPlayed".
        Assert.True(PlayerPrefsBool.GetBool("Level02WorldCountDownPlayed"));

        GameObject landed = Body("Obstacle");
        landed.AddComponent<SkatingObstacle>().top = Obj("Top", landed).transform;
        landed.transform.position = new Vector3(0f, -2f, 0f);
        Host.CollisionEnter(landed, player);
        // The obstacle lies below the player and has a Top transform, so hitting it counts as
        // landing on top and costs no health.
        Assert.Equal(100, PlayerHealthManager.health);
        GameObject wall = Body("Wall");
        wall.AddComponent<SkatingObstacle>();
        Host.CollisionEnter(wall, player);
        // A wall obstacle without a Top is a fatal hit and drops health from 100 to 0.
        Assert.Equal(0, PlayerHealthManager.health);

        Play(l => Obj("Countdown").AddComponent<SkatingCountdown>().timerText = FirstScene.Text("Timer", null));
        Host.Frame();
        // Replaying the level with the saved flag removes the countdown on the first frame and
        // starts at moveSpeed 3.5 without waiting.
        Assert.False(Find("Countdown"));
        Assert.Equal(3.5f, Controller.moveSpeed);
    }

    [Fact]
    public void J19_Projectiles()
    {
        Story s = Play();
        TouchControls touch = Object.FindObjectOfType<TouchControls>();
        touch.AttackButtonPressed();
        // With no stars in stock, attacking does not start the projectile animation.
        Assert.False(Controller.startProjectileAnim);
        foreach (GameObject pickup in new[] { Body("StarPickup"), Body("StarPickup"), Body("StarPickup") })
        {
            pickup.AddComponent<ProjectilePickup>();
            Host.TriggerEnter(pickup, player);
        }
        Host.Frame();
        // Each of the three pickups adds one star, and the counter reads "x3" after a frame.
        Assert.Equal("x3", Find("StarCount").GetComponent<Text>().text);

        player.transform.localScale = new Vector3(-1f, 1f, 1f);
        touch.AttackButtonPressed();
        Host.Run(0.25f);
        Assert.True(player.GetComponent<Animator>().GetBool("FireProjectile"));
        NinjaStarController star = Object.FindObjectOfType<NinjaStarController>();
        Assert.Equal("x2", Find("StarCount").GetComponent<Text>().text);
        // Facing left (scale x -1), the star spawns and travels toward negative x, and the counter
        // drops to "x2".
        Assert.True(star.transform.position.x < 0f);
        touch.AttackButtonPressed();
        Host.Run(0.25f);
        touch.AttackButtonPressed();
        Host.Run(0.25f);
        // After two more presses half a second apart only two stars exist; the third is present
        // after another half second, so spawning trails the press.
        Assert.Equal(2, Object.FindObjectsOfType<NinjaStarController>().Length);
        Host.Run(0.5f);
        Assert.Equal(3, Object.FindObjectsOfType<NinjaStarController>().Length);

        GameObject enemy = Body("Enemy", "Enemy");
        enemy.AddComponent<Animator>();
        EnemyHealthManager health = enemy.AddComponent<EnemyHealthManager>();
        health.deathEffect = Prefab("Poof");
        Host.Frame();
        Host.TriggerEnter(star.gameObject, enemy);
        Host.Frame();
        // A star hitting a tagged enemy destroys both, and exactly one impact clone is left
        // behind.
        Assert.False(enemy);
        Assert.False(star);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Impact(Clone)");
    }

    [Fact]
    public void J20_Health()
    {
        Story s = Play();
        Slider bar = Find("HealthBar").GetComponent<Slider>();
        Assert.Equal(100f, bar.value);
        Health.DamageTaken(30);
        Assert.Equal(70, PlayerHealthManager.health);
        // The health bar mirrors the static health value: 100 minus 30 gives 70 on both.
        Assert.Equal(70f, bar.value);
        Health.isInvicible = true;
        Health.DamageTaken(30);
        // While isInvicible is set, damage leaves health unchanged.
        Assert.Equal(70, PlayerHealthManager.health);
        Health.isInvicible = false;

        GameObject pickup = Body("HealthPickup");
        pickup.AddComponent<HealthPickup>().healthValue = 50;
        Host.TriggerEnter(pickup, player);
        // 70 plus a 50-point pickup is capped at 100, and fullHealth is then set.
        Assert.Equal(100, PlayerHealthManager.health);
        Assert.True(Health.fullHealth);
        GameObject another = Body("HealthPickup2");
        another.AddComponent<HealthPickup>().healthValue = 50;
        Host.TriggerEnter(another, player);
        Host.Frame();
        Assert.False(pickup);
        // At full health a second pickup is not consumed: the first is destroyed, the second
        // stays.
        Assert.True(another);

        Health.StartInvincible();
        Assert.True(Health.isInvicible && Body2D.isKinematic && !Controller.canJump);
        Health.StopInvincible();
        // StartInvincible makes the body kinematic and blocks jumping; StopInvincible undoes all
        // three.
        Assert.False(Health.isInvicible || Body2D.isKinematic || !Controller.canJump);

        GameObject pit = Body("KillZone");
        pit.AddComponent<KillPlayer>();
        Host.Frame();
        Host.TriggerEnter(pit, player);
        // KillPlayer sets health straight to 0 whatever its previous value.
        Assert.Equal(0, PlayerHealthManager.health);
        Health.DamageTaken(10);
        Host.Run(1f);
        Assert.True(s.manager.gameOverScreen.activeSelf);
        // Damage taken again at 0 still leads to a single game over and exactly one death
        // particle.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "DeathParticle(Clone)");
    }

    [Fact]
    public void J21_PowerUps()
    {
        Play();
        // A fixed seed makes the pickup's random power-up choice repeatable.
        Random.InitState(5);
        GameObject pickup = Body("PowerPickup");
        pickup.AddComponent<SpriteRenderer>();
        pickup.AddComponent<PowerPickup>().powersUps = new[] { "Rapid", "Invincible", "Slow", "Gravity" }.Select(Host.Sprite).ToArray();
        Host.Frame();
        // The sprite shown after the first frame reveals which power was chosen, and the matching
        // component is looked up after pickup.
        string granted = pickup.GetComponent<SpriteRenderer>().sprite.name;
        Host.TriggerEnter(pickup, player);
        Host.Frame();
        Assert.False(pickup);
        Object power = granted == "Rapid" ? player.GetComponent<RapidProjectiles>() : granted == "Invincible" ? player.GetComponent<Invincibility>()
            : granted == "Slow" ? player.GetComponent<SlowMotion>() : (Object)player.GetComponent<GravityBind>();
        Assert.True(power);
    }

    [Fact]
    public void PowerUps_RunForTheirTimeThenRemoveThemselves()
    {
        Play();
        // With no stars in stock, any stars spawned below come from RapidProjectiles alone.
        Controller.projectileQuantity = 0;
        player.AddComponent<RapidProjectiles>();
        Host.Run(2.1f);
        // Rapid fire has spawned five stars by 2.1 s; by about 10 s the component has removed
        // itself and cleared survivalBoostProjectile.
        Assert.Equal(5, Object.FindObjectsOfType<NinjaStarController>().Length);
        Host.Run(8f);
        Assert.Null(player.GetComponent<RapidProjectiles>());
        Assert.False(Controller.survivalBoostProjectile);

        player.AddComponent<Invincibility>();
        player.AddComponent<SlowMotion>();
        player.AddComponent<GravityBind>();
        Host.Frame();
        Assert.True(Health.isInvicible && Controller.gravityBind);
        // Slow motion sets moveSpeed to 1 and restores 3 within 3.1 s; gravity bind clears within
        // about 4 s; invincibility lasts until about 10 s.
        Assert.Equal(1f, Controller.moveSpeed);
        Host.Run(3.1f);
        Assert.Equal(3f, Controller.moveSpeed);
        Host.Run(1f);
        Assert.False(Controller.gravityBind);
        Host.Run(6f);
        Assert.False(Health.isInvicible);

        GameObject boost = Body("SpeedBoostPickup");
        boost.AddComponent<SpeedBoostPickup>();
        Host.TriggerEnter(boost, player);
        Host.Frame();
        // A speed boost pickup sets moveSpeed to 4 and is destroyed.
        Assert.Equal(4f, Controller.moveSpeed);
        Assert.False(boost);
        Host.Run(1f);
        boost = Body("SpeedBoostPickup");
        boost.AddComponent<SpeedBoostPickup>();
        Host.TriggerEnter(boost, player);
        Host.Run(1f);
        // A second boost one second later keeps speed at 4 past the first boost's time; 1.6 s
        // after it the speed is 2 and the SpeedBoost component is gone.
        Assert.Equal(4f, Controller.moveSpeed);
        Host.Run(0.6f);
        Assert.Equal(2f, Controller.moveSpeed);
        Assert.Null(player.GetComponent<SpeedBoost>());
    }
}
