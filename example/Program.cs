using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays Level01 with a scripted input and prints what comes of it. Everything that moves is moved
// by the scripts; this only sets input and runs frames.
var level = new Level01();
var player = level.player.transform;

// Runs frames until the condition holds, at most a minute of game time.
void RunUntil(Func<bool> done)
{
    for (int frame = 0; frame < 3600 && !done(); frame++)
    {
        Engine.Frame();
    }
}

Input.SetAxis("Vertical", 1);
RunUntil(() => level.displayText.text != "");
Console.WriteLine($"1. Checkpoint: \"{level.displayText.text}\" at z {player.position.z:F1}");
RunUntil(() => player.position.z >= 11);
Input.SetAxis("Vertical", 0);

var box = level.box.GetComponent<BoxBehaviour>();
Console.WriteLine($"2. Aiming at the box (GetGrav {box.GetGrav()}), shooting Fire2");
Input.Press("Fire2");
Engine.Frame();
Input.Release("Fire2");
Engine.Frame(40);
Console.WriteLine($"   the box's gravity is gone: GetGrav {box.GetGrav()}");

Input.SetAxis("Horizontal", 1);
RunUntil(() => level.playerController.thisIsDead);
Input.SetAxis("Horizontal", 0);
Console.WriteLine($"3. Died at {player.position}");
RunUntil(() => !level.playerController.thisIsDead);
Console.WriteLine($"   respawned at {player.position}, the SpawnPoint");

Input.SetAxis("Horizontal", -1);
RunUntil(() => SceneManager.GetActiveScene().name != "Level01");
Console.WriteLine($"4. Teleported: time taken {level.timeText.text} s, SavedLevel {PlayerPrefs.GetInt("SavedLevel")}, scene {SceneManager.GetActiveScene().name}");
