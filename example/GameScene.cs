/*
 * Builds the whole scene from nothing. Load resets the engine and makes the inactive prefabs
 * first, because the runners and the tower keep references into them. It then adds the camera with
 * the destroyer and ground as its children, the parallax layers, the HUD, the two runners under
 * one PlayerInfo, and the spawner. Every GameObject here is created through Make; Runner,
 * Projectile and Tower add components on top of it and each returns the root it built. No script
 * runs during Load: scripts get Awake and Start on the first Engine.Step.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out the game's one scene in code, as its scene file would: the objects, names, tags, layers,
/// prefabs and Inspector values that the scripts look up. The start and the tests load it.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Only the ground gets layer 8, and both runners' whatIsGround is 1 &lt;&lt; 8, that is 256,
    /// so an OverlapCircle with that mask sees no other collider.
    /// </summary>
    const int GroundLayer = 8;

    public static void Load()
    {
        // Reset clears every object and coroutine, so a second Load gives a fresh scene. It must
        // come before the first Make, because each new GameObject registers itself with the
        // engine.
        Engine.Reset();

        // Prefabs wait under an inactive holder; their clones are active.
        var prefabs = Make("Prefabs", null, 0, 0);
        // An inactive holder keeps all its descendants out of the engine's live set, so the
        // prefabs get no messages and no contacts. A clone copies each object's own active flag
        // and becomes a root, so it is live.
        prefabs.SetActive(false);
        var knife = Projectile("knife", prefabs);
        var knifeVariant = Projectile("knife Variant", prefabs);
        var fireball = Projectile("Fireball", prefabs);
        var fireballShadow = Projectile("FireballShadow", prefabs);

        var camera = Make("Main Camera", null, 0, 0, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Rigidbody2D>().gravityScale = 0;
        camera.AddComponent<CameraMovement>();
        // Just past the left edge of the view, tall enough for both runners.
        var destroyer = Make("Destroyer", camera, -10, 0);
        destroyer.AddComponent<BoxCollider2D>().size = new Vector2(1, 20);
        destroyer.AddComponent<Destroyer>();
        var ground = Make("Ground", camera, 0, 0, "Ground");
        ground.layer = GroundLayer;
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40, 1);

        foreach (var effect in new[] { 0.8f, 0.5f }) {
            var layer = Make("Background " + effect, null, 0, 0);
            layer.AddComponent<SpriteRenderer>().bounds.size = new Vector3(20, 10, 0);
            layer.AddComponent<Parallax>().parallaxEffect = effect;
        }

        var canvas = Make("Canvas", null, 0, 0);
        var hud = Make("GameObject", canvas, 0, 0);
        // Because GameOver is made inactive, GameObject.Find cannot reach it;
        // canvas.transform.Find can, since it also returns inactive children.
        Make("GameOver", canvas, 0, 0).SetActive(false);

        var runners = Make("Runners", null, 0, 0);
        var info = runners.AddComponent<PlayerInfo>();
        info.hearts = 3;
        info.heartArray = new[] { Make("Heart1", hud, 0, 0), Make("Heart2", hud, 0, 0), Make("Heart3", hud, 0, 0) };
        info.knifes = 5;
        info.knifesCount = Make("KnifesCount", hud, 0, 0).AddComponent<Text>();
        info.knifeSlider = Make("KnifeSlider", hud, 0, 0).AddComponent<Slider>();
        info.knifeSlider.maxValue = 2;
        info.ScoreText = Make("Score", hud, 0, 0).AddComponent<Text>();
        info.ScoreText.text = "Score 0";
        info.canvas = canvas;
        info.damageSound = runners.AddComponent<AudioSource>();

        var player = Runner("Player", "Player", runners, 1, 5);
        var movement = player.AddComponent<PlayerMovement>();
        movement.Speed = 2.5f;
        movement.jumpTime = 0.1f;
        movement.checkRadius = 0.1f;
        movement.whatIsGround = 1 << GroundLayer;
        movement.feetPos = player.transform.Find("Feet");
        // The arrows point at the prefabs' bodies. Instantiating a component clones its whole
        // object and hands back the clone's matching component.
        movement.whiteArrow = knife.GetComponent<Rigidbody2D>();
        movement.blackArrow = knifeVariant.GetComponent<Rigidbody2D>();
        movement.audioClips = new AudioClip[10];
        for (int i = 0; i < 10; i++) movement.audioClips[i] = new AudioClip { name = "Footstep" + i };
        movement.audioSource = player.AddComponent<AudioSource>();
        movement.attackSource = player.AddComponent<AudioSource>();
        movement.knifeSource = player.AddComponent<AudioSource>();
        movement.slideSource = player.AddComponent<AudioSource>();

        // The shadow's gravity scale is negative: its ground is above it.
        var shadow = Runner("Shadow", "PlayerShadow", runners, -1, -5);
        var mirrored = shadow.AddComponent<ShadowScript>();
        mirrored.Speed = 2.5f;
        mirrored.jumpTime = 0.1f;
        mirrored.checkRadius = 0.1f;
        mirrored.whatIsGround = 1 << GroundLayer;
        mirrored.feetPos = shadow.transform.Find("Feet");
        mirrored.whiteArrow = knife.GetComponent<Rigidbody2D>();
        mirrored.blackArrow = knifeVariant.GetComponent<Rigidbody2D>();

        var spawner = Make("ObjSpawner", null, 0, 0, "ObjSpawner").AddComponent<SpawnObstacle>();
        spawner.spawnRate = 2;
        // The single tower is built under the inactive holder, so it and its enemies stay idle
        // until they are cloned.
        spawner.towers = new[] { Tower(prefabs, fireball, fireballShadow) };
    }

    static GameObject Make(string name, GameObject parent, float x, float y, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        // The parent is set before localPosition, so x and y are relative to the parent; a null
        // parent makes a root.
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    // A runner at height y with its feet on the ground line between the two.
    static GameObject Runner(string name, string tag, GameObject parent, float y, float gravityScale)
    {
        var runner = Make(name, parent, 0, y, tag);
        runner.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
        runner.AddComponent<CapsuleCollider2D>();
        runner.AddComponent<SpriteRenderer>();
        runner.AddComponent<Animator>();
        runner.AddComponent<AnimatonScript>();
        // The feet sit halfway to the ground line. The player at y 1 has its feet at world y 0.5,
        // and the shadow at -1 has them at -0.5. Each lands on an edge of the ground box, which
        // spans -0.5 to 0.5, so a 0.1 radius check touches it.
        Make("Feet", runner, 0, -y / 2, "Untagged");
        return runner;
    }

    static GameObject Projectile(string name, GameObject holder)
    {
        var projectile = Make(name, holder, 0, 0);
        projectile.AddComponent<Rigidbody2D>().gravityScale = 0;
        projectile.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        projectile.AddComponent<knifeScript>();
        return projectile;
    }

    // A tower with a chain pair, a light and a dark enemy on each side of the ground, and a light and
    // a dark shooting enemy.
    static GameObject Tower(GameObject holder, GameObject fireball, GameObject fireballShadow)
    {
        var tower = Make("Tower", holder, 0, 0);
        // Neither the tower nor its chains and shooters have a Rigidbody2D, so all of them have a
        // null attached body and the physics step never pairs them with each other.
        tower.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        tower.AddComponent<MoveObstacle>();

        foreach (var (name, tag, chainPos) in new[] { ("Chain", "Chain", 2), ("ChainShadow", "Untagged", -2) }) {
            // Each chain is 3 to the right of the tower, at height 2 or -2, and only the upper one
            // carries the Chain tag.
            var chain = Make(name, tower, 3, chainPos, tag);
            chain.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 2);
            var script = chain.AddComponent<ChainScript>();
            script.chainPos = chainPos;
            script.pingPongRate = 2;
        }

        foreach (var (tag, y) in new[] { ("Enemy", 1), ("EnemyShadow", -1) }) {
            // The enemies stand at x 6, one above and one below the ground line, and are named
            // after their tags.
            var enemy = Make(tag, tower, 6, y, tag);
            enemy.AddComponent<Rigidbody2D>();
            enemy.AddComponent<BoxCollider2D>();
            enemy.AddComponent<Animator>();
            enemy.AddComponent<AudioSource>();
        }

        // The dark shooter is told apart by its sprite's red 0, and aims at the shadow.
        foreach (var (name, tag, y, bullet, red) in new[] { ("EnemyShoot", "EnemyShoot", 3, fireball, 1), ("EnemyShootDark", "Untagged", -3, fireballShadow, 0) }) {
            var shooter = Make(name, tower, 9, y, tag);
            // A red of 1 gives a white sprite and a red of 0 a black one.
            shooter.AddComponent<SpriteRenderer>().color = new Color(red, red, red, 1);
            shooter.AddComponent<BoxCollider2D>();
            shooter.AddComponent<Animator>();
            shooter.AddComponent<AnimatonScript>();
            var script = shooter.AddComponent<EnemyShootScript>();
            script.weaponMuzzle = Make("Muzzle", shooter, -0.6f, 0).transform;
            script.bullet = bullet;
            script.shootingPower = 0.2f;
            script.gruntSound = shooter.AddComponent<AudioSource>();
        }
        return tower;
    }
}
