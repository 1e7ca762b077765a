/*
 * Runs the built game as a separate dotnet process in a fresh temporary folder, writes a pad
 * script to its standard input and collects everything it prints. Each test then checks, with
 * InOrder, that the expected printed texts appear in order. Some tests also read the high-score
 * XML the run left under SavedGames/Antibody. Hold builds long stretches of identical frames, and
 * SaveLowScores writes a table before a run so that run's score gets a place.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Antibody;
using Xunit;

/// <summary>The game played from its start: the built game, a pad script, what it prints and saves.</summary>
public class GameTests
{
    internal static string NewDir()
    {
        // Each call gives a new, uniquely named folder, so each run's SavedGames folder starts out
        // absent unless the test writes one.
        return Directory.CreateTempSubdirectory("antibody").FullName;
    }

    /// <summary>
    /// Each input line is one frame of controller One's state, so repeating a line holds that
    /// state. For example, Hold("A LX=-1", 2) is "A LX=-1\nA LX=-1\n", and an empty pad gives
    /// frames with nothing pressed.
    /// </summary>
    static string Hold(string pad, int frames)
    {
        return string.Concat(Enumerable.Repeat(pad + "\n", frames));
    }

    static string Play(string dir, string script)
    {
        // The working directory is the test folder, so the game's storage folder and high-score
        // file are created there.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Antibody.dll"))
        {
            WorkingDirectory = dir,
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using (Process game = Process.Start(start))
        {
            // Output is read in the background before any input is written, so neither process
            // blocks on a full pipe while the other waits.
            var output = game.StandardOutput.ReadToEndAsync();
            try
            {
                game.StandardInput.Write(script);
                // Closing the input ends the script; after its last line, the game's reads of
                // standard input return null.
                game.StandardInput.Close();
            }
            catch (IOException)
            {
                //the game quit before it read all of the script
            }
            game.WaitForExit();
            return output.Result;
        }
    }

    /// <summary>True when each text is printed after the one before it.</summary>
    internal static bool InOrder(string output, params string[] texts)
    {
        // Each search starts just past the end of the previous match, so the texts must appear in
        // order without overlapping. For example, with output "ab" and texts "ab", "b", the second
        // search starts at 2, finds nothing, and the result is false. With no texts, the result is
        // true.
        int at = 0;
        foreach (string text in texts)
        {
            at = output.IndexOf(text, at);
            if (at < 0)
            {
                return false;
            }
            at += text.Length;
        }
        return true;
    }

    static string ScoresFile(string dir)
    {
        return Path.Combine(dir, "SavedGames", "Antibody", "Antibody.lst");
    }

    internal static Stores.HighScoreData Scores(string dir)
    {
        using (FileStream file = File.OpenRead(ScoresFile(dir)))
        {
            return (Stores.HighScoreData)new XmlSerializer(typeof(Stores.HighScoreData)).Deserialize(file);
        }
    }

    /// <summary>A high-score table that any game gets a place in.</summary>
    static void SaveLowScores(string dir)
    {
        Stores.HighScoreData data = new Stores.HighScoreData(5) { magic = 48879 };
        // The folder must exist before File.Create can make the file in it.
        Directory.CreateDirectory(Path.GetDirectoryName(ScoresFile(dir)));
        using (FileStream file = File.Create(ScoresFile(dir)))
        {
            new XmlSerializer(typeof(Stores.HighScoreData)).Serialize(file, data);
        }
    }

    [Fact]
    public void StartShowsTitleThenMenuAndKeepsTheHighScoreFile()
    {
        string dir = NewDir();
        // The script is a blank frame, then Start held for one frame and released.
        string output = Play(dir, "\nStart\n\n");
        Assert.True(InOrder(output, "sprites/title \"press start\"", "sprites/menu sprites/play sprites/help sprites/quit"), output);
        Stores.HighScoreData saved = Scores(dir);
        Assert.Equal(new[] { "Nova", "Blip", "Quark", "Zephyr", "Orbit" }, saved.PlayerName);
        Assert.Equal(new[] { 18, 9, 7, 5, 3 }, saved.Level);

        // The saved file is edited on disk. The second run must keep the edited name, so the game
        // reads the existing file instead of writing its defaults again.
        File.WriteAllText(ScoresFile(dir), File.ReadAllText(ScoresFile(dir)).Replace("Nova", "Vega"));
        Play(dir, "Start\n\n");
        Assert.Equal("Vega", Scores(dir).PlayerName[0]);
    }

    [Fact]
    public void MenuMovesWithPadAndStickAndStopsAtBothEnds()
    {
        //Down past quit stays on quit, then the stick up to help; Up past play stays on play, then the stick down to help
        string output = Play(NewDir(), "Start\n\nDown\n\nDown\n\nDown\n\nLY=1\n\nA\n\nA\n\nA\n\nA\n\nA\n\n"
            + "Up\n\nUp\n\nUp\n\nLY=-1\n\nA\n\n");
        Assert.True(InOrder(output, "sprites/help_0", "sprites/help_3", "sprites/menu", "sprites/help_0"), output);
    }

    [Fact]
    public void HelpStepsThroughItsPagesBackToTheMenu()
    {
        // Down moves to help, then each A turns a page: four pages, then back to the menu.
        string output = Play(NewDir(), "Start\n\nDown\n\nA\n\nA\n\nA\n\nA\n\nA\n\n");
        Assert.True(InOrder(output, "sprites/help_0\n", "sprites/help_1\n", "sprites/help_2\n", "sprites/help_3\n",
            "sprites/menu sprites/play sprites/help sprites/quit"), output);
    }

    [Fact]
    public void QuitInTrialThanksThenExits()
    {
        // The script moves down twice to quit and presses A. The message box prints its title,
        // text and buttons, and the run's last printed text is the [Quit] button.
        string output = Play(NewDir(), "Start\n\nDown\n\nDown\n\nA\n\nUp\n\n");
        Assert.Contains("\"Thanks for trying Antibody.", output);
        Assert.EndsWith("[Quit]", output.TrimEnd());
    }

    [Fact]
    public void FlyingThroughTheGermsClearsWaves()
    {
        // Holding A with the stick left for 1500 frames must reach level 3 without losing a life.
        string output = Play(NewDir(), "Start\n\nA\n" + Hold("A LX=-1", 1500));
        Assert.True(InOrder(output, "models/antibody models/germ \" Lives: 3\" \" Level: 1\" \"Shield\"", "\" Level: 2\"", "\" Level: 3\""), output);
        Assert.DoesNotContain(" Lives: 2", output);
    }

    [Fact]
    public void LosingEndsTheGameWithItsHighScore()
    {
        string dir = NewDir();
        SaveLowScores(dir);
        // 1500 empty frames leave the player idle until no lives are left. SaveLowScores gives the
        // Guest score first place.
        string output = Play(dir, "Start\n\nA\n" + Hold("", 1500) + "Start\n\n");
        Assert.True(InOrder(output, "\" Lives: 0\"", "\"1: Guest L", "\"press start\"",
            "sprites/menu sprites/play"), output);
        Assert.Equal("Guest", Scores(dir).PlayerName[0]);
    }

    [Fact]
    public void ShieldCatchesGermsThenDrainsAndRecharges()
    {
        //B at the left edge, where the germs meet the shield, then flying at the right edge while it recharges
        string output = Play(NewDir(), "Start\n\nA\nB LX=-1\n" + Hold("LX=-1", 280) + Hold("A LX=1", 340));
        Assert.True(InOrder(output, "\" Level: 1\" \"Shield\"\n", "\" Level: 1\"\n", "\"Shield\"\n"), output);
        Assert.DoesNotContain(" Lives: 2", output);
    }

    [Fact]
    public void PauseMenuContinuesShowsHelpAndQuitsToMenu()
    {
        string output = Play(NewDir(), "Start\n\nA\n\nStart\n\nA\n\nStart\n\nDown\n\nA\n\nA\n\nA\n\nA\n\nA\n\n"
            + "Start\n\nDown\n\nDown\n\nA\n\n");
        Assert.True(InOrder(output, "\"continue\" \"help\" \"quit/menu\"", "models/germ \" Lives", "\"continue\"",
            "sprites/help_0", "sprites/help_1", "sprites/help_2", "sprites/help_3", "models/germ \" Lives", "\"continue\"",
            "sprites/menu sprites/play"), output);
    }

    [Fact]
    public void TrialEndsAfterLevelFiveWithItsHighScore()
    {
        string dir = NewDir();
        // With the default levels 18, 9, 7, 5, 3, a Guest ending at L6 falls below 7 and above 5,
        // so it takes index 3, printed as "4:".
        string output = Play(dir, "Start\n\nA\n" + Hold("A LX=-1", 3000) + "\nStart\n\n");
        Assert.True(InOrder(output, "\"Thanks for trying out ANTIBODY.", "\"4: Guest L6\"", "\"press start\"", "sprites/menu sprites/play"), output);
        Assert.Equal("Guest", Scores(dir).PlayerName[3]);
    }

    [Fact]
    public void SignedInGamerIsShownAndOwnsTheGame()
    {
        string dir = NewDir();
        SaveLowScores(dir);
        // The SignIn line signs Ann in on controller One before Start, so her name and avatar are
        // drawn and she owns the score.
        string output = Play(dir, "SignIn=Ann\nStart\n\n\nA\n" + Hold("", 1500));
        Assert.True(InOrder(output, "sprites/menu Ann sprites/play sprites/help sprites/quit avatar \"Ann\"", "models/germ Ann avatar",
            "\"1: Ann L"), output);
        Assert.Equal("Ann", Scores(dir).PlayerName[0]);
    }

    [Fact]
    public void SignOutGoesBackToTitleForTheNextGamer()
    {
        // After SignOut, the message and the title show; Bob then signs in and reaches a menu that
        // shows his name.
        string output = Play(NewDir(), "SignIn=Ann\nStart\n\n\nSignOut\n\nA\n\nSignIn=Bob\nStart\n\n\n");
        Assert.True(InOrder(output, "\"Ann\"", "sprites/menu \"You have signed out.\"", "\"press start\"", "sprites/menu Bob sprites/play"), output);
    }

    [Fact]
    public void UnpluggedControllerPausesTheGameUntilPluggedIn()
    {
        // While "Off" is held, controller One reads as disconnected. The game must show the
        // connect message, then resume on the same life and level.
        string output = Play(NewDir(), "SignIn=Ann\nStart\n\n\nA\n" + Hold("Off", 1000) + "\n");
        Assert.True(InOrder(output, "models/germ Ann avatar \" Lives: 3\"", "\"Please connect controller.\"\n",
            "models/germ Ann avatar \" Lives: 3\" \" Level: 1\""), output);
        Assert.DoesNotContain(" Lives: 2", output);
    }
}
