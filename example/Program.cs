// The host's part of the engine, in a console program: loads the scene, steps it at 60 frames a
// second from timed input on standard input and prints the state once a second of game time.
// Input, one event a line: "<seconds> down|up <key>" (A, D, S, Q, Space, Mouse0, Mouse1) or
// "<seconds> mouse <x> <y>" (a screen point in pixels, 0,0 at the bottom left).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

var events = new List<(float time, string[] words)>();
string line;
for (int number = 1; (line = Console.ReadLine()) != null; number++) {
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    if (Number(words[0], out float time) && (words.Length == 3 && (words[1] == "down" || words[1] == "up") && Enum.IsDefined(typeof(KeyCode), words[2])
        || words.Length == 4 && words[1] == "mouse" && Number(words[2], out _) && Number(words[3], out _))) {
        events.Add((time, words));
    }
    else {
        Console.Error.WriteLine($"line {number} skipped, not an event: {line}");
    }
}
events = events.OrderBy(e => e.time).ToList();

GameScene.Load();
var info = GameObject.Find("Runners").GetComponent<PlayerInfo>();
var runners = new[] { GameObject.Find("Player").transform, GameObject.Find("Shadow").transform };
int frames = events.Count == 0 ? 0 : (int)MathF.Ceiling(events[^1].time * 60);
for (int frame = 1, next = 0; frame <= frames; frame++) {
    for (; next < events.Count && events[next].time <= frame * Engine.FrameTime; next++) {
        var words = events[next].words;
        if (words[1] == "mouse") Input.mousePosition = new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture), 0);
        else if (words[1] == "down") Input.Press(Enum.Parse<KeyCode>(words[2]));
        else Input.Release(Enum.Parse<KeyCode>(words[2]));
    }
    Engine.Step();
    if (frame % 60 != 0) continue;
    var state = string.Join(" | ", runners.Select(r => $"{r.name} ({r.position.x:0.00}, {r.position.y:0.00}) {r.gameObject.tag}"));
    Console.WriteLine($"t={frame / 60}s camera x={Camera.main.transform.position.x:0.00} | {state} | {info.ScoreText.text} | hearts {info.hearts} | knives {info.knifesCount.text}"
        + $" | clones {Engine.objects.Count(o => o.name.EndsWith("(Clone)"))} | game over: {(info.canvas.transform.Find("GameOver").gameObject.activeSelf ? "yes" : "no")}");
}

static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
