/*
 * Drives one scripted session and prints the state after each phase. The phases are build and
 * first step, a tap, gazing at the music stone, the viking and the start stone, and a run steered
 * by head yaw, followed by the screens after it. Each phase runs on the state the previous one
 * left behind.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays one session on the engine stand-in and prints what a player would see and what was sent
/// (the AppsFlyer stand-in prints each event as it goes).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.WriteLine("== App start");
        GameScene scene = GameScene.Build();
        // One step runs before anything is read.
        Engine.Step();
        Console.WriteLine("VR mode: " + scene.core.gvrViewer.VRModeEnabled);
        PrintBoard(scene);

        Console.WriteLine("== Tap");
        scene.Tap();
        Console.WriteLine("VR mode: " + scene.core.gvrViewer.VRModeEnabled);

        Console.WriteLine("== Gaze at the music stone");
        GameScene.Gaze(scene.musicStone, 1.2f);
        Console.WriteLine("Music: " + Configuration.Music + ", stone shows " + scene.musicRenderer.sharedMaterial.mainTexture.name);

        Console.WriteLine("== Gaze at the viking");
        GameScene.Gaze(scene.Viking, 3.2f);
        // The viking is read while the start chunk is still current.
        Console.WriteLine("Viking plays " + scene.Viking.GetComponent<Animator>().triggers.Last());

        Console.WriteLine("== Gaze at the start stone");
        GameScene.Gaze(scene.startStone, 3.2f);
        Console.WriteLine("Reticle shown: " + scene.reticle.activeSelf);

        Console.WriteLine("== The run");
        bool dead = false;
        // The death callback ends the loop, and the 120 s cap ends it if no death comes.
        scene.controller.OnDeath += () => dead = true;
        float seconds = 0f;
        while (!dead && seconds < 120f)
        {
            // Straight on for 25 s, then the head turns right, toward the lava.
            if (seconds >= 25f)
                scene.Look(35f);
            Engine.Run(1f);
            seconds += 1f;
            // This prints on every third second (3, 6, 9…) and also on the second the death
            // happens.
            if (seconds % 3 == 0 || dead)
                PrintRun(scene, seconds);
        }
        // This is the last recorded analytics call that contains end_game. Last throws if there is
        // none.
        Console.WriteLine("The run ended: " + AppsFlyer.calls.Last(c => c.Contains("end_game")));

        Console.WriteLine("== After the death");
        // The board is read after 4 s, and the result window after 15 more.
        Engine.Run(4f);
        PrintBoard(scene);
        Console.WriteLine("Reticle shown: " + scene.reticle.activeSelf);
        Engine.Run(15f);
        PrintWindow(scene.resultWindow);
    }

    static void PrintRun(GameScene scene, float seconds)
    {
        ColliderPlayerObject boulder = scene.boulder;
        Console.WriteLine("{0,3}s score {1,5}  level {2}  booster {3}  huge {4}  x {5:F1}  speed {6:F1}  chunk {7}",
            seconds, scene.controller.levelScore, scene.controller.playerLevel, boulder.bonusEffect, boulder.huge,
            boulder.transform.position.x, boulder.GetComponent<Rigidbody>().velocity.magnitude, scene.runner.currentChunk.name);
    }

    static void PrintBoard(GameScene scene)
    {
        UIScoreBoard board = scene.scoreBoard;
        Console.WriteLine("Score board: {0} | {1} | {2} | {3} | {4} | progress {5}", board.scoreText.text, board.levelText.text,
            board.lastScoreText.text, board.bestScoreText.text, board.scoreToUnlockText.text, board.levelProgress.progressValue.text);
    }

    static void PrintWindow(UIResultWindow window)
    {
        Console.WriteLine("Result window: score {0} | total {1} | {2} | to open {3} | {4} | new best {5} | locker {6}",
            window.scoreText.text, window.totalText.text, window.levelText.text, window.openScoreText.text, window.openedObjectsText.text,
            window.newBestAnimator.triggers.Contains("show"), window.lockerAnimator.gameObject.activeSelf);
    }
}
