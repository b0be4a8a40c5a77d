/*
 * xUnit tests drive the game through the console host one command string at a time and check the
 * returned screen line and the captured console output. The constructor redirects output into a
 * buffer, clears the saved values and the quit flag, and boots a fresh scene, because all of that
 * state is static and would otherwise carry over from the previous test. Do runs commands in order
 * and returns only the last screen.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so every test stays in this one class and they run one at a time.
public class GameTests
{
    readonly StringWriter console = new();

    public GameTests()
    {
        // Output is redirected before Boot so that "Sound:" and vibration lines land in the buffer
        // the asserts read.
        Console.SetOut(console);
        PlayerPrefs.DeleteAll();
        Application.hasQuit = false;
        Program.Boot();
    }

    static string Do(params string[] commands)
    {
        var screen = "";
        // Screens from the earlier commands are discarded.
        foreach (var c in commands) screen = Program.Do(c);
        return screen;
    }

    // A throw from the ball, then the wait until the next ball is at the spawn point.
    static void Throw() => Do("swipe 540 300 600 1300 0.25", "wait 1");

    [Fact]
    public void StartMenuShowsTheSavedBestAndStartPutsABallInPlay()
    {
        PlayerPrefs.SetInt("score", 7);
        // Boot runs again after the value is saved, so the rebuilt scene shows it.
        Assert.Contains("Best \"Best Score: 7\" | menus: start | balls: 0", Program.Boot());
        Assert.Contains("Lives \"5\" | menus: none | balls: 1", Do("start"));
    }

    [Fact]
    public void SwipeFromTheBallThrowsItTheWayTheFingerMovedAndTheNextBallFollows()
    {
        Do("start");
        // A swipe that begins away from the ball, here on the miss object at (540, 1000), throws
        // nothing.
        Assert.Contains("balls: 1 | thrown: none", Do("swipe 540 1000 540 1900 0.25"));
        Assert.Contains("balls: 1 | thrown: (-133, 1333, 78)", Do("swipe 540 300 440 1300 0.5"));
        Assert.Contains("Sound: ball", console.ToString());
        // Between 0.7 s and 0.9 s after the throw the next ball joins the thrown one.
        Assert.Contains("balls: 1", Do("wait 0.7"));
        Assert.Contains("balls: 2", Do("wait 0.2"));
        // The same path in half the time keeps x and y and about doubles z, from 78 to 157.
        Assert.Contains("thrown: (-133, 1333, 157)", Do("swipe 540 300 440 1300 0.25", "wait 1"));
        // At 30 frames a second only x and y are checked. deltaTime is restored before the assert,
        // so a failure there cannot leave later tests at the slow rate.
        Time.deltaTime = 1 / 30f;
        var slowFrames = Do("swipe 540 300 440 1300 0.5");
        Time.deltaTime = 1 / 60f;
        Assert.Contains("thrown: (-133, 1333,", slowFrames);
    }

    [Fact]
    public void BasketCountsShowsGreatForASecondAndTheHoopMovesFromFive()
    {
        Do("start");
        for (var score = 1; score <= 5; score++)
        {
            Throw();
            var screen = Do("hoop");
            Assert.Contains($"Score \"{score}\"", screen);
            Assert.Contains("Message \"Great!\"", screen);
            // The hoop starts moving only at a score of 5.
            Assert.EndsWith(score < 5 ? "hoop still" : "hoop moving", screen);
        }
        Assert.Contains("Sound: hoop", console.ToString());
        Assert.Contains("Great!", Do("wait 0.9"));
        // "Great!" still shows 0.9 s after the fifth basket and is gone by 1.1 s.
        Assert.DoesNotContain("Great!", Do("wait 0.2"));
    }

    [Fact]
    public void BoardSoundsOnContact()
    {
        Do("start");
        Throw();
        Do("board");
        Assert.Contains("Sound: board", console.ToString());
    }

    [Fact]
    public void MissCostsALifeAndTheLastEndsTheGame()
    {
        Do("start");
        Throw();
        // One basket first, so that the final score is 1.
        Do("hoop");
        for (var lives = 4; lives > 0; lives--)
        {
            // Each of these four misses leaves a life and shows "Try Again!"; the fifth miss,
            // after the loop, ends the game.
            var screen = Do("swipe 540 300 600 1300 0.25", "miss");
            Assert.Contains($"Lives \"{lives}\" | Message \"Try Again!\" | menus: none", screen);
            Assert.Contains("balls: 1", Do("wait 1"));
        }
        Assert.Contains("The phone vibrates", console.ToString());
        Throw();
        Assert.Contains("High \"High Score : 1\" | Final \"Your Score : 1\"", Do("miss"));
        Assert.Contains("menus: game over | balls: 0", Do("wait 1"));
    }

    [Fact]
    public void BestScoreIsSavedOnlyWhenBeatenKeptAcrossRestartAndCleared()
    {
        PlayerPrefs.SetInt("score", 2);
        Do("restart", "start");
        Throw();
        // Scores 1 and 2 do not beat the saved 2, so the best stays 2 until the third basket.
        Assert.Contains("Best \"Best Score: 2\"", Do("hoop", "wait 1"));
        Throw();
        Do("hoop");
        Throw();
        Assert.Contains("Best \"Best Score: 3\"", Do("hoop", "wait 1"));
        Assert.Contains("Best \"Best Score: 3\" | menus: start", Do("restart"));
        Assert.Contains("Best \"Best Score: 0\"", Do("clear"));
    }

    [Fact]
    public void RestartResetsScoreLivesAndTheStartMenu()
    {
        Do("start");
        Throw();
        Do("hoop");
        Throw();
        Do("miss");
        Assert.Contains("menus: start | balls: 0", Do("restart"));
        Assert.StartsWith("Score \"0\" | Best \"Best Score: 1\" | Lives \"5\"", Do("start"));
    }

    [Fact]
    public void MenuDuringAGameEndsTheRunAndQuitEndsTheProgram()
    {
        Do("start");
        Throw();
        Do("hoop");
        Throw();
        Do("miss", "wait 1.1");
        // After game over, "menu" shows both menus at once and keeps the final score text.
        Assert.Contains("Final \"Your Score : 1\" | menus: start, game over | balls: 0", Do("menu"));
        Assert.Matches("Score \"0\".*Lives \"5\".*menus: none", Do("start"));
        Console.SetIn(new StringReader("quit\nstart"));
        // Do returns screens without writing them, so only Main's output is in the buffer; Main
        // must stop after "quit" without running "start", whose screen would show Lives "5".
        Program.Main();
        Assert.DoesNotContain("Lives \"5\"", console.ToString());
    }
}
