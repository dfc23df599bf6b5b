/*
 * Builds a fresh Game for each test, whose constructor clears the engine's static scene, then
 * plays frames of 0.02 seconds through Game.Play. Each test checks positions, velocities, animator
 * state, and HP or MP against the values Game sets. Because the engine and input are static and
 * shared, parallel test runs are switched off. Press is the usual way to tap a key: empty frames
 * first, then one frame with the keys, so GetKeyDown sees a fresh press.
 */
using UnityEngine;
using Xunit;
using static UnityEngine.KeyCode;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job played through the example's scene and the engine's frame loop.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance of the class for each test, so each test gets its own Game.
    /// </summary>
    readonly Game game = new Game();

    Vector3 Position(GameObject o) => o.transform.position;
    Vector2 Velocity(GameObject o) => o.GetComponent<Rigidbody2D>().velocity;
    Playertest Playertest => game.player.GetComponent<Playertest>();
    Animator Animator => game.player.GetComponent<Animator>();
    float MP => game.player.GetComponent<MP>().currentMP;
    float HP => game.player.GetComponent<Health>().currentHealth;
    bool EnemyActive => game.enemy.GetComponent<Enemy>().enabled;

    // Lets some frames pass, then holds the keys for one frame.
    void Press(int wait, params KeyCode[] keys)
    {
        game.Play(wait);
        game.Play(1, keys);
    }

    [Fact]
    public void WalkMovesAtSpeedWalkFromTheFirstFrameAndAFlips()
    {
        game.Play(10, D);
        Assert.Equal(2f, Velocity(game.player).x);
        // Ten frames at 2 units a second, each 0.02 s long: 10 × 0.04 = 0.4.
        Assert.Equal(0.4f, Position(game.player).x, 3);
        game.Play(1, A);
        Assert.Equal(-2f, Velocity(game.player).x);
        Assert.Equal(-1f, game.player.transform.localScale.x);
    }

    [Fact]
    public void RunMovesAtSpeedRunAndDrainsMPUntilItStops()
    {
        game.Play(1, D, LeftShift);
        Assert.Equal(5f, Velocity(game.player).x);
        Assert.True(Playertest.isRunning);
        // One frame at rateManaDown 200 a second costs 200 × 0.02 = 4, leaving 96; 25 frames empty
        // the full 100.
        Assert.Equal(96f, MP, 3);
        game.Play(30, D, LeftShift);
        Assert.Equal(0f, MP);
        Assert.False(Playertest.isRunning);
        Assert.Equal(2f, Velocity(game.player).x);
    }

    [Fact]
    public void JumpLeavesTheGroundAndLandsAgain()
    {
        game.Play(1, Space);
        Assert.True(Velocity(game.player).y > 0);
        Assert.False(Animator.bools["isGround"]);
        game.Play(80);
        Assert.True(Animator.bools["isGround"]);
        // The 2-tall body's centre rests one unit above the ground's top at y 0.
        Assert.Equal(1f, Position(game.player).y, 3);
    }

    [Fact]
    public void WallSlideCapsTheFallAndSpaceThrowsThePlayerOff()
    {
        game.Play(60, D);
        game.Play(1, Space);
        game.Play(50, D);
        // Stopped with its 1-wide box against the wall's left face at x 4.
        Assert.Equal(3.5f, Position(game.player).x, 3);
        Assert.Equal(-2f, Velocity(game.player).y);
        game.Play(1, Space);
        Assert.Equal(new Vector2(-2, 4), Velocity(game.player));
        Assert.Equal(-1f, game.player.transform.localScale.x);
    }

    [Fact]
    public void CrouchShrinksTheBoxSlowsTheWalkAndBlocksTheCombo()
    {
        BoxCollider2D box = game.player.GetComponent<BoxCollider2D>();
        game.Play(1, S);
        Assert.True(Playertest.isCrouching);
        Assert.Equal(1.32f, box.size.y, 3);
        Press(40, J);
        Assert.Null(Animator.lastTrigger);
        game.Play(5, D);
        Assert.Equal(1f, Velocity(game.player).x);
        game.Play(1, S);
        Assert.False(Playertest.isCrouching);
        Assert.Equal(2f, box.size.y);
        game.Play(100, A);
        Assert.True(Playertest.isCrouching);
        Assert.Equal(1.32f, box.size.y, 3);
    }

    [Fact]
    public void ComboSetsAttack0ToAttack3AsTheWindowAllowsAndEachHitDamages()
    {
        Press(40, J);
        Assert.Equal("Attack0", Animator.lastTrigger);
        // The enemy's 50, less one hit of _dameEnemy 10.
        Assert.Equal(40f, game.EnemyHP);
        Press(5, J);
        // A press six frames after the first changes neither the trigger nor the HP.
        Assert.Equal("Attack0", Animator.lastTrigger);
        Assert.Equal(40f, game.EnemyHP);
        for (int i = 1; i <= 3; i++)
        {
            // Eight or fourteen empty frames before each press land it where the next combo step
            // is taken.
            Press(i == 1 ? 8 : 14, J);
            Assert.Equal("Attack" + i, Animator.lastTrigger);
            Assert.Equal(40f - 10 * i, game.EnemyHP);
        }
        Press(45, J);
        Assert.Equal("Attack0", Animator.lastTrigger);
    }

    [Fact]
    public void KickStopsTheWalkForKickDurationAndKnocksTheEnemyBack()
    {
        game.Play(1, K);
        Assert.Equal("kick", Animator.lastTrigger);
        // knockbackForcePunch becomes the enemy's x velocity.
        Assert.Equal(3f, Velocity(game.enemy).x, 3);
        game.Play(10, D);
        // Ten frames, 0.2 s, after the kick is still within kickDuration 0.3 s; twenty frames is
        // past it.
        Assert.Equal(0f, Position(game.player).x);
        game.Play(10, D);
        Assert.True(Position(game.player).x > 0);
    }

    [Fact]
    public void SpecialPunchAfterItsCooldownWhileRunningKnocksHarder()
    {
        Press(50, D, LeftShift, L);
        Assert.Null(Animator.lastTrigger);
        Press(60, D, LeftShift, L);
        Assert.Equal("S_punch", Animator.lastTrigger);
        // knockbackForceSpecial, rather than the punch's 3.
        Assert.Equal(8f, Velocity(game.enemy).x, 3);
    }

    [Fact]
    public void EnemyIsStunnedByAHitAndDeadForGoodAtZeroHP()
    {
        Press(40, J);
        Assert.False(EnemyActive);
        // Still off 20 frames (0.4 s) after the hit, and back on 30 frames (0.6 s) after it.
        game.Play(20);
        Assert.False(EnemyActive);
        game.Play(10);
        Assert.True(EnemyActive);
        for (int i = 0; i < 4; i++)
        {
            // Four more hits of 10 take the remaining 40 to zero.
            Press(i == 0 ? 0 : 14, J);
        }
        Assert.Equal(0f, game.EnemyHP);
        Press(60, J);
        Assert.Equal(0f, game.EnemyHP);
        Assert.False(EnemyActive);
    }

    [Fact]
    public void KnockbackEndsAfterItsDurationWithTheEnemyStopped()
    {
        Press(0, K);
        game.Play(20);
        Assert.True(Velocity(game.enemy).x > 0);
        game.Play(10);
        float x = Position(game.enemy).x;
        game.Play(10);
        Assert.Equal(Vector2.zero, Velocity(game.enemy));
        Assert.Equal(x, Position(game.enemy).x);
    }

    [Fact]
    public void HealthEHurtsAndStunsThePlayerAndAtZeroItIsDeadForGood()
    {
        game.Play(1, E);
        // Each E costs 10 of the player's 100, so nine more reach 0.
        Assert.Equal(90f, HP);
        Assert.Equal("Hurt", Animator.lastTrigger);
        Assert.False(Playertest.enabled);
        game.Play(30);
        Assert.True(Playertest.enabled);
        for (int i = 0; i < 9; i++)
        {
            Press(1, E);
        }
        Assert.Equal(0f, HP);
        Assert.Equal("Dead", Animator.lastTrigger);
        game.Play(50);
        // Still off 50 frames (1 s) later, well past the 0.6 s that ended the stun above.
        Assert.False(Playertest.enabled);
    }

    [Fact]
    public void MPRegeneratesAfterRestoreDelayOnceTheRunningStops()
    {
        game.Play(5, D, LeftShift);
        // Five running frames at 4 MP each.
        Assert.Equal(80f, MP, 3);
        game.Play(20);
        // Twenty frames, 0.4 s, is still within restoreDelay 0.5 s.
        Assert.Equal(80f, MP, 3);
        game.Play(15);
        Assert.True(MP > 80);
    }

    [Fact]
    public void HudBarsFollowHPAndMP()
    {
        game.Play(5, D, LeftShift);
        game.Play(1, E);
        // 90 of 100 HP, and 80 of 100 MP.
        Assert.Equal(0.9f, game.bars[1].fillAmount, 3);
        Assert.Equal(0.8f, game.bars[3].fillAmount, 3);
    }

    [Fact]
    public void SecondPlayerMovesFlipsRunsAndSits()
    {
        float x = Position(game.secondPlayer).x;
        game.Play(10, D);
        Assert.True(Position(game.secondPlayer).x > x);
        Assert.Equal(1f, game.secondPlayer.transform.localScale.x);
        Assert.Equal(5f, Velocity(game.secondPlayer).x);
        game.Play(1, D, LeftShift);
        Assert.Equal(8f, Velocity(game.secondPlayer).x);
        game.Play(1, E);
        Assert.True(game.secondPlayer.GetComponent<PlayerController>().isSit);
        // The empty frame in between is needed: E held on back-to-back frames counts as pressed
        // only once.
        Press(1, E);
        Assert.False(game.secondPlayer.GetComponent<PlayerController>().isSit);
    }

    [Fact]
    public void BackgroundFollowsTheCameraByItsParallaxFactorAtItsDepth()
    {
        game.Play(50, D);
        game.Play(1);
        Vector3 camera = game.cam.transform.position, background = Position(game.background);
        Assert.Equal(Position(game.player).x, camera.x);
        Assert.Equal(0.5f * camera.x, background.x, 3);
        Assert.Equal(10f, background.z);
    }

    [Fact]
    public void LedgeIsDetectedWhereTheLedgePointTouchesTheWall()
    {
        Ledge ledge = game.player.GetComponent<Ledge>();
        game.Play(10, D);
        Assert.False(ledge.ledgeDetected);
        // At 2 a second the player reaches the wall with its centre at 3.5, so the ledge point
        // half a unit ahead lies at x 4.0 on the wall's face, within radius 0.1.
        game.Play(90, D);
        Assert.True(ledge.ledgeDetected);
        // Walking left flips the player, so the point swings behind it: at x 2.7 the point sits at
        // 2.2, far from the wall.
        game.Play(20, A);
        Assert.False(ledge.ledgeDetected);
    }
}
