using UnityEngine;
using Xunit;

public class ButtonPuzzleTests : EngineTest
{
    static ButtonPuzzle Puzzle(out GameObject wheel, out Animation cage)
    {
        var puzzle = Build.Obj("puzzle").AddComponent<ButtonPuzzle>();
        puzzle.puzzleNumber = 1;
        puzzle.correctString = "WBS";
        puzzle.enteredString = "";
        puzzle.correctSound = Build.Audio();
        puzzle.incorrectSound = Build.Audio();
        wheel = Build.Audio().gameObject;
        wheel.AddComponent<SpinWheel>();
        var look = wheel.AddComponent<LookAtWheel>();
        look.linda = new Player().linda;
        look.crosshairs = Build.Obj("crosshairs").AddComponent<GUITexture>();
        puzzle.theWheel = wheel;
        puzzle.theCage = Build.Obj("cage");
        cage = Build.Anim(puzzle.theCage, 2f, "gate_open_3");
        return puzzle;
    }

    [Fact]
    public void RightCodeOpensTheCageAndUnlocksTheWheel()
    {
        ButtonPuzzle puzzle = Puzzle(out GameObject wheel, out Animation cage);
        foreach (string letter in new[] { "W", "B", "S" }) puzzle.PressedButton(letter);
        // One frame lets the puzzle act on the entered code before anything is checked.
        Engine.Frame();
        Assert.True(puzzle.solved);
        Assert.True(puzzle.correctSound.isPlaying);
        Assert.True(cage.IsPlaying("gate_open_3"));
        Assert.True(wheel.GetComponent<SpinWheel>().canTurn);
        Assert.True(wheel.GetComponent<LookAtWheel>().canTurn);
    }

    [Fact]
    public void WrongCodeShowsTheWrongEntryForAWhile()
    {
        ButtonPuzzle puzzle = Puzzle(out _, out _);
        foreach (string letter in new[] { "W", "S", "B" }) puzzle.PressedButton(letter);
        Engine.Frame();
        Assert.True(puzzle.incorrectEntered);
        Assert.True(puzzle.incorrectSound.isPlaying);
        Assert.False(puzzle.solved);
        Engine.Run(0.5f);
        Assert.True(puzzle.incorrectEntered);
        // The wrong-entry flag still holds 0.5 s after the frame and is cleared by 0.65 s.
        Engine.Run(0.15f);
        Assert.False(puzzle.incorrectEntered);
    }
}
