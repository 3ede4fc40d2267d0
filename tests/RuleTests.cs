/*
 * Checks the branches behind the features: which runner each key reaches, which colour of enemy,
 * knife or fireball affects which runner, and the limits on knives, hearts and spawning. Tests set
 * PlayerInfo fields such as hearts, score and knifes directly to reach a boundary in a few steps.
 * Then they run the scene and assert on speeds, tags, colours, animator flags and which objects
 * still exist.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the features rest on.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void AHoldsBackAndDDashesBothRunners()
    {
        var movement = player.GetComponent<PlayerMovement>();
        var mirrored = shadow.GetComponent<ShadowScript>();
        // Holding A for 60 steps sets the runner's Speed to 0 while the shadow keeps 1, and the
        // runner ends within 0.1 of x 0.
        Input.Press(KeyCode.A);
        Run(1);
        Assert.Equal(0, movement.Speed);
        Assert.Equal(1, mirrored.Speed);
        Assert.InRange(player.transform.position.x, 0, 0.1f);

        Input.Release(KeyCode.A);
        // Switching to D puts both Speeds at 5 within one step.
        Input.Press(KeyCode.D);
        Run(1 / 60f);
        Assert.Equal(5, movement.Speed);
        Assert.Equal(5, mirrored.Speed);
        // At the right edge of the screen the dash is pushed back.
        float edge = Camera.main.transform.position.x + 9;
        // Nine units right of the camera is the right edge; one step there must leave the runner
        // left of it.
        player.transform.position = new Vector3(edge, 1, 0);
        Run(1 / 60f);
        Assert.True(player.transform.position.x < edge);
    }

    [Fact]
    public void SlideAttackAndSwapReachBothRunners()
    {
        var movement = player.GetComponent<PlayerMovement>();
        var playerAnimator = player.GetComponent<Animator>();
        var shadowAnimator = shadow.GetComponent<Animator>();
        // All three keys land in one step: S slides, Mouse0 attacks and Q swaps, each reaching
        // both runners. After the swap the runner is tagged PlayerShadow with red 0 and the shadow
        // is tagged Player with red 255.
        Input.Press(KeyCode.S);
        Input.Press(KeyCode.Mouse0);
        Input.Press(KeyCode.Q);
        Run(1 / 60f);
        Assert.True(movement.slideSource.isPlaying && movement.attackSource.isPlaying);
        Assert.True(playerAnimator.GetBool("isSliding") && shadowAnimator.GetBool("isShadowSliding"));
        Assert.True(playerAnimator.GetBool("Attack") && shadowAnimator.GetBool("Attack"));
        Assert.Equal(("PlayerShadow", 0f), (player.tag, player.GetComponent<SpriteRenderer>().color.r));
        Assert.Equal(("Player", 255f), (shadow.tag, shadow.GetComponent<SpriteRenderer>().color.r));

        // Releasing S alone must clear both slide flags.
        Input.Release(KeyCode.S);
        Run(1 / 60f);
        Assert.False(playerAnimator.GetBool("isSliding") || shadowAnimator.GetBool("isShadowSliding"));
    }

    [Fact]
    public void FootstepsGoThroughTheTenClips()
    {
        var movement = player.GetComponent<PlayerMovement>();
        var heard = new List<AudioClip>();
        // Each change of clip over 200 steps is recorded once; the list must be audioClips in
        // order and then the first clip again, so the footsteps wrap around.
        for (int i = 0; i < 200; i++) {
            Engine.Step();
            if (heard.Count == 0 || heard[^1] != movement.audioSource.clip) heard.Add(movement.audioSource.clip);
        }
        Assert.Equal(movement.audioClips.Append(movement.audioClips[0]), heard);
    }

    [Fact]
    public void RechargeStopsAtTheMaximumAndNoKnifeIsThrownAtZero()
    {
        Input.Press(KeyCode.Mouse1);
        // 306 steps with Mouse1 held throw and recharge knives, but the count ends at 5 and goes
        // no higher.
        Run(5.1f);
        Assert.Equal(5, info.knifes);

        // With knifes set to 0, a release step followed by a new press must throw neither knife.
        info.knifes = 0;
        Input.Release(KeyCode.Mouse1);
        Run(1 / 60f);
        Input.Press(KeyCode.Mouse1);
        Run(1 / 60f);
        Assert.Empty(Clones("knife"));
        Assert.Empty(Clones("knife Variant"));
    }

    [Fact]
    public void OnlyAMatchingColourKillsAndOnlyTheLightKillScores()
    {
        Run(0.1f);
        float x = player.transform.position.x;
        // A dark enemy above and a light enemy below are the wrong pairs, and neither dies. A dark
        // enemy below dies but adds nothing to the score.
        var wrongAbove = Place("EnemyShadow", x, 1);
        var wrongBelow = Place("Enemy", x, -1);
        Run(1 / 60f);
        Assert.False(wrongAbove.GetComponent<Animator>().GetBool("Die") || wrongBelow.GetComponent<Animator>().GetBool("Die"));

        var dark = Place("EnemyShadow", x, -1);
        Run(1 / 60f);
        Assert.True(dark.GetComponent<Animator>().GetBool("Die"));
        Assert.Equal(0, info.score);
    }

    [Fact]
    public void DarkShootingEnemyIsRetaggedAndFiresAtTheShadow()
    {
        // Within one step the dark shooter is retagged and fires a FireballShadow aimed at the
        // shadow with the same 0.2 scale the light shooter uses.
        var enemy = Place("EnemyShootDark", 5, -3);
        Run(1 / 60f);
        Assert.Equal("EnemyShootShadow", enemy.tag);
        var bullet = Assert.Single(Clones("FireballShadow")).GetComponent<Rigidbody2D>();
        var aim = (shadow.transform.position - enemy.GetComponent<EnemyShootScript>().weaponMuzzle.position) * 0.2f;
        Assert.Equal(aim.y, bullet.velocity.y, 3);
    }

    [Fact]
    public void AFireballHurtsOnlyItsOwnColourAndNotInItsFirstTenthOfASecond()
    {
        // Three steps in, the matching fireball has not hurt yet. By nine steps (0.15 s) it has
        // taken one heart and is gone, while both wrong-coloured ones remain.
        var wrongAbove = Place("FireballShadow", 0, 1);
        var wrongBelow = Place("Fireball", 0, -1);
        var fireball = Place("Fireball", 0, 1);
        Run(0.05f);
        Assert.Equal(3, info.hearts);
        Run(0.1f);
        Assert.Equal(2, info.hearts);
        Assert.False(fireball);
        Assert.True(wrongAbove && wrongBelow);
    }

    [Fact]
    public void DarkKnifeKillsADarkShooterWithoutScoreAndTheGroundRemovesKnives()
    {
        // Within 12 steps the dark knife kills the dark shooter without score, and the light knife
        // placed at height 0 is removed too.
        var enemy = Place("EnemyShootDark", 5, -3);
        var knife = Place("knife Variant", 5, -3);
        var grounded = Place("knife", 10, 0);
        Run(0.2f);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Die"));
        Assert.Equal(0, info.score);
        Assert.False(knife || grounded);
    }

    [Fact]
    public void DestroyerRemovesAnythingElseTwoSecondsAfterItTouches()
    {
        // The enemy placed at -10, 5 still exists after 114 steps and is gone by 126, so it is
        // removed between 1.9 s and 2.1 s after placement.
        var enemy = Place("Enemy", -10, 5);
        Run(1.9f);
        Assert.True(enemy);
        Run(0.2f);
        Assert.False(enemy);
    }

    [Fact]
    public void AHeartComesBackOnAMultipleOfFiftyButNeverPastThree()
    {
        // A hit leaves 2 hearts. Score 49 becomes 50 within a second and a heart returns, showing
        // heartArray[2]. Going from 99 to 100 with three hearts leaves the count at 3.
        Run(1 / 60f);
        info.DamagePlayer();
        Run(1.1f);
        Assert.Equal(2, info.hearts);
        info.score = 49;
        Run(1);
        Assert.Equal(3, info.hearts);
        Assert.True(info.heartArray[2].activeSelf);
        info.score = 99;
        Run(1);
        Assert.Equal(3, info.hearts);
    }

    [Fact]
    public void AHitLeavesTheRunnersInvincibleAndHalfSeenForTwoSeconds()
    {
        Run(1 / 60f);
        // The second hit in the same step is ignored. The first plays the damage sound, hides the
        // third heart and halves the shadow's alpha. 126 steps later alpha is 1 again and a hit
        // counts, leaving 1 heart.
        info.DamagePlayer();
        info.DamagePlayer();
        Assert.Equal(2, info.hearts);
        Assert.True(info.damageSound.isPlaying);
        Assert.False(info.heartArray[2].activeSelf);
        Assert.Equal(0.5f, shadow.GetComponent<SpriteRenderer>().color.a);
        Run(2.1f);
        Assert.Equal(1, shadow.GetComponent<SpriteRenderer>().color.a);
        info.DamagePlayer();
        Assert.Equal(1, info.hearts);
    }

    [Fact]
    public void AtZeroHeartsTheGameIsOverAndNothingMoreSpawns()
    {
        Run(1 / 60f);
        // From one heart, a hit hides the canvas child "GameObject" and shows "GameOver". Three
        // seconds later no tower exists, though one normally appears by 2.1 s.
        info.hearts = 1;
        info.DamagePlayer();
        Assert.False(info.canvas.transform.Find("GameObject").gameObject.activeSelf);
        Assert.True(info.canvas.transform.Find("GameOver").gameObject.activeSelf);
        Run(3);
        Assert.Empty(Clones("Tower"));
    }

    [Fact]
    public void ANullSlotInTowersSpawnsNothing()
    {
        // A towers array holding only null must give no tower by the time the first normally
        // appears.
        GameObject.FindGameObjectWithTag("ObjSpawner").GetComponent<SpawnObstacle>().towers = new GameObject[] { null };
        Run(2.1f);
        Assert.Empty(Clones("Tower"));
    }
}
