using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the start's scene and steps it as the player would.</summary>
public abstract class SceneTest
{
    protected readonly PlayerInfo info;
    protected readonly GameObject player, shadow;

    protected SceneTest()
    {
        GameScene.Load();
        info = GameObject.Find("Runners").GetComponent<PlayerInfo>();
        player = GameObject.Find("Player");
        shadow = GameObject.Find("Shadow");
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < MathF.Round(seconds * 60); i++) Engine.Step();
    }

    // A prefab, or a part of one, placed in the scene.
    protected static GameObject Place(string prefab, float x, float y) =>
        UnityEngine.Object.Instantiate(Engine.objects.First(o => o.name == prefab), new Vector3(x, y, 0), Quaternion.identity);

    protected static GameObject[] Clones(string prefab) => Engine.objects.Where(o => o.name == prefab + "(Clone)").ToArray();

    // The highest a body gets, in its own upward direction, over a jump with Space held for hold s.
    protected static float JumpPeak(GameObject body, float hold, float up)
    {
        Input.Press(KeyCode.Space);
        Run(hold);
        Input.Release(KeyCode.Space);
        float peak = 0;
        for (int i = 0; i < 60; i++) {
            Engine.Step();
            peak = Math.Max(peak, body.transform.position.y * up);
        }
        return peak;
    }
}
