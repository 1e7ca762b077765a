/*
 * Calls the game's code inside the test process: Stores' high-score rules directly, and a whole
 * GameEngine run with the console redirected. These tests change process-wide state such as
 * Stores.theData, the current directory, the console streams and Guide.IsTrialMode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Antibody;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

/// <summary>Runs in this process, one at a time: the high-score rules, and a whole game with the trial off.</summary>
public class RulesTests
{
    /// <summary>
    /// Supplies one line per ReadLine from a function, so each frame's input can depend on what has
    /// been printed so far. Returning null ends the input.
    /// </summary>
    class Pad : TextReader
    {
        private readonly Func<string> next;

        public Pad(Func<string> next)
        {
            this.next = next;
        }

        public override string ReadLine()
        {
            return next();
        }
    }

    [Fact]
    public void HighScoreTakesThePlaceOfTheFirstLowerLevel()
    {
        Stores.theData = new Stores.HighScoreData(3);
        Stores.theData.PlayerName = new[] { "Nova", "Blip", "Quark" };
        Stores.theData.Level = new[] { 9, 5, 3 };

        // Level 6 beats Blip's 5, so Ann takes index 1 and Quark drops off; her entry is stored as
        // level 7. Bob's 4 is then below every entry, so the result is -1 and the table is
        // unchanged.
        Assert.Equal(1, Stores.SaveHighScore("Ann", 6, 100));
        Assert.Equal(new[] { "Nova", "Ann", "Blip" }, Stores.theData.PlayerName);
        Assert.Equal(new[] { 9, 7, 5 }, Stores.theData.Level);
        Assert.Equal(-1, Stores.SaveHighScore("Bob", 4, 10));
        Assert.Equal(new[] { "Nova", "Ann", "Blip" }, Stores.theData.PlayerName);
    }

    [Fact]
    public void NoStorageDeviceWarnsAndKeepsDefaultsUnsaved()
    {
        // A fresh current directory makes it possible to check that no SavedGames folder is
        // created.
        Directory.SetCurrentDirectory(GameTests.NewDir());
        StringWriter screen = new StringWriter();
        Console.SetOut(screen);
        Stores.theData = new Stores.HighScoreData();

        Stores.Initialize(null);
        Assert.Contains("Storage device was not selected. Game will not save.", screen.ToString());
        Assert.Equal("Nova", Stores.theData.PlayerName[0]);
        Assert.False(Directory.Exists("SavedGames"));
    }

    [Fact]
    public void ClearingTheLastLevelShowsAllClearUntilA()
    {
        string dir = GameTests.NewDir();
        Directory.SetCurrentDirectory(dir);
        StringWriter screen = new StringWriter();
        Console.SetOut(screen);
        // With the trial off, play can go past level five to the last level.
        Guide.IsTrialMode = false;
        Queue<string> start = new Queue<string>(new[] { "Start", "", "A" });
        Queue<string> end = new Queue<string>(new[] { "", "A", "" });
        int frames = 0;
        // First Start, release and A start a game. Then A with the stick left is fed until
        // "sprites/allclear" is printed, giving up after 30000 frames. Then a blank frame, A and a
        // blank frame are fed, and null ends the input.
        Console.SetIn(new Pad(() => start.Count > 0 ? start.Dequeue()
            : !screen.ToString().Contains("sprites/allclear") ? (frames++ < 30000 ? "A LX=-1" : null)
            : end.Count > 0 ? end.Dequeue() : null));

        using (GameEngine game = new GameEngine())
        {
            game.Run();
        }
        string output = screen.ToString();
        Assert.True(GameTests.InOrder(output, "\" Level: 20\"", "sprites/allclear\n", "sprites/menu sprites/play"), output);
        Stores.HighScoreData saved = GameTests.Scores(dir);
        Assert.Equal("Guest", saved.PlayerName[0]);
        // The top entry records level 20 for the Guest.
        Assert.Equal(20, saved.Level[0]);
    }
}
