/*
 * Drives the loaded scene through SceneTest's Run, which advances round(seconds × 60) fixed steps,
 * and checks each game feature by positions, velocities, animator flags and the PlayerInfo
 * counters. Each test builds on a newly loaded scene. It places prefabs or presses keys, runs a
 * span chosen to land just past the event, then asserts. Clones finds spawned copies by their
 * "(Clone)" name, and a destroyed object tests false.
 */
using UnityEngine;
using Xunit;

/// <summary>One test for each feature of the game, through the start's scene.</summary>
public class FeatureTests : SceneTest
{
    [Fact]
    public void CameraScrollsRight()
    {
        // Run(2) is 120 steps; at the asserted 2.5 units a second the camera moves 2 × 2.5 = 5
        // units from 0.
        Run(2);
        Assert.Equal(5, Camera.main.transform.position.x, 3);
        Assert.Equal(2.5f, Camera.main.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void ParallaxLayerFollowsTheCameraAndRepeats()
    {
        var layer = GameObject.Find("Background 0.5").transform;
        Run(1);
        Assert.Equal(Camera.main.transform.position.x * 0.5f, layer.position.x, 3);

        // Once the camera passes the layer, its start jumps one sprite width (20).
        Camera.main.transform.position = new Vector3(50, 0, 0);
        // Two steps give the layer a frame to react to the moved camera before the check.
        Run(2 / 60f);
        Assert.Equal(20 + Camera.main.transform.position.x * 0.5f, layer.position.x, 3);
    }

    [Fact]
    public void ObstaclesSpawnPastTheRightEdgeEachFasterThanTheLast()
    {
        // 2.1 s is 126 steps, just past the first spawn, so exactly one tower exists; it sits 23.5
        // to 23.9 units right of the camera, well past the edge at camera + 9.
        Run(2.1f);
        var first = Assert.Single(Clones("Tower"));
        float ahead = first.transform.position.x - Camera.main.transform.position.x;
        Assert.InRange(ahead, 23.5f, 23.9f);
        Assert.Equal(1, first.GetComponent<MoveObstacle>().Speed);

        float x = first.transform.position.x;
        // Over 120 more steps the first tower moves 2 units left, so a Speed of 1 is one unit a
        // second; the tower spawned meanwhile has Speed 2.
        Run(2);
        Assert.Equal(x - 2, first.transform.position.x, 2);
        Assert.Equal(2, Clones("Tower")[1].GetComponent<MoveObstacle>().Speed);
    }

    [Fact]
    public void RunnerJumpsHigherWhenHeldAndComesBack()
    {
        Run(0.5f);
        Assert.Equal(1, player.transform.position.y, 3);
        // A two-step tap must peak at least 1.5 high and at least one unit below a 0.1 s hold, and
        // the runner must land back near its starting height of 1.
        float tap = JumpPeak(player, 2 / 60f, 1);
        Assert.InRange(player.transform.position.y, 0.5f, 1.1f);
        float held = JumpPeak(player, 0.1f, 1);
        Assert.InRange(tap, 1.5f, held - 1);
    }

    [Fact]
    public void ShadowKeepsTheRunnersXAndJumpsDownward()
    {
        Run(0.5f);
        player.transform.position = new Vector3(3, 1, 0);
        // With up at -1 the peak is measured downward: the shadow drops more than 3, lands between
        // -1.1 and -0.5 and stays within 0.1 of the runner's x after the runner was moved to 3.
        float depth = JumpPeak(shadow, 0.1f, -1);
        Assert.True(depth > 3);
        Assert.InRange(shadow.transform.position.y, -1.1f, -0.5f);
        Assert.InRange(shadow.transform.position.x - player.transform.position.x, -0.1f, 0.1f);
    }

    [Fact]
    public void RightClickThrowsKnivesTowardTheMouseAndTheyRecharge()
    {
        // Three units right and four up from the runner, on a 90 pixels a unit screen.
        Input.mousePosition = new Vector3(800 + 270, 540 + 360, 0);
        // The offset (3, 4) has length 5 and the knife moves at (6, 8), twice that, while the
        // mirrored knife goes right and down; one throw leaves 4 and 126 steps later the count is
        // back at 5.
        Input.Press(KeyCode.Mouse1);
        Run(1 / 60f);
        var knife = Assert.Single(Clones("knife")).GetComponent<Rigidbody2D>();
        Assert.Equal(6, knife.velocity.x, 0);
        Assert.Equal(8, knife.velocity.y, 0);
        var mirrored = Assert.Single(Clones("knife Variant")).GetComponent<Rigidbody2D>();
        Assert.True(mirrored.velocity.y < 0 && mirrored.velocity.x > 0);
        Assert.Equal("4", info.knifesCount.text);

        Run(2.1f);
        Assert.Equal("5", info.knifesCount.text);
    }

    [Fact]
    public void LightRunnerKillsALightEnemy()
    {
        Run(0.1f);
        // Placed on the runner at height 1, the light enemy is hit within one step: it is marked
        // dying, stops colliding and falling, scores 20, and is gone 2 s later.
        var enemy = Place("Enemy", player.transform.position.x, 1);
        Run(1 / 60f);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Die"));
        Assert.False(enemy.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(0, enemy.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(20, info.score);
        Run(2);
        Assert.False(enemy);
    }

    [Fact]
    public void ShootingEnemyFiresAtTheRunnerEveryFireRate()
    {
        // Disabling the spawner keeps towers out of the five seconds this test runs.
        GameObject.FindGameObjectWithTag("ObjSpawner").SetActive(false);
        var enemy = Place("EnemyShoot", 5, 3);
        Run(1 / 60f);
        var bullet = Assert.Single(Clones("Fireball"));
        var aim = (player.transform.position - enemy.GetComponent<EnemyShootScript>().weaponMuzzle.position) * 0.2f;
        Assert.Equal(aim.x, bullet.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(aim.y, bullet.GetComponent<Rigidbody2D>().velocity.y, 3);

        // After 1 + 174 steps there is still one fireball and 12 steps later a second, so the
        // interval lies between about 2.93 s and 3.12 s; the first fireball is gone 2 s after
        // that.
        Run(2.9f);
        Assert.Single(Clones("Fireball"));
        Run(0.2f);
        Assert.Equal(2, Clones("Fireball").Length);
        Run(2);
        Assert.False(bullet);
    }

    [Fact]
    public void LightKnifeKillsALightShootingEnemy()
    {
        // The knife starts on top of the enemy, so within 12 steps it hits, plays the grunt,
        // scores 20 and is itself destroyed.
        var enemy = Place("EnemyShoot", 5, 3);
        var knife = Place("knife", 5, 3);
        Run(0.2f);
        Assert.True(enemy.GetComponent<EnemyShootScript>().gruntSound.isPlaying);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Die"));
        Assert.Equal(20, info.score);
        Assert.False(knife);
        Run(1);
        Assert.False(enemy);
    }

    [Fact]
    public void ChainsSwingAndHurt()
    {
        // After 30 steps the chain is up at 2.5 and its shadow copy down at -2.5, and one of the
        // three hearts is gone.
        var chain = Place("Chain", 0, 0);
        var mirrored = Place("ChainShadow", 20, 0);
        Run(0.5f);
        Assert.Equal(2.5f, chain.transform.position.y, 3);
        Assert.Equal(-2.5f, mirrored.transform.position.y, 3);
        Assert.Equal(2, info.hearts);
    }

    [Fact]
    public void DestroyerPutsARunnerLeftBehindAheadForAHeart()
    {
        // Holding A keeps the runner back; after 4 s it has been moved to x 25 to 25.1 at height 1
        // at the cost of one heart.
        Input.Press(KeyCode.A);
        Run(4);
        Assert.InRange(player.transform.position.x, 25, 25.1f);
        Assert.Equal(1, player.transform.position.y);
        Assert.Equal(2, info.hearts);
    }

    [Fact]
    public void ScoreRisesEachSecond()
    {
        // 183 steps at one point a second gives 3, and stopping at 3.05 s stays clear of the
        // fourth.
        Run(3.05f);
        Assert.Equal("Score 3", info.ScoreText.text);
    }

    [Fact]
    public void LookTurnsTheBodyTowardAPoint()
    {
        Run(1 / 60f);
        var body = player.GetComponent<Rigidbody2D>();
        // The offset (1, 1) lies at 45 degrees and the offset straight down at -90, so rotation is
        // the angle from the x axis in degrees.
        player.GetComponent<PlayerMovement>().Look(new Vector2(body.position.x + 1, body.position.y + 1));
        Assert.Equal(45, body.rotation, 3);
        var shadowBody = shadow.GetComponent<Rigidbody2D>();
        shadow.GetComponent<ShadowScript>().Look(shadowBody.position - new Vector2(0, 1));
        Assert.Equal(-90, shadowBody.rotation, 3);
    }
}
