/*
 * xUnit builds a new Jobs for each test, so every test gets a fresh Scene, moves into its own
 * temporary folder and runs the first frames at a fixed 1/60 s so each script's Start has run.
 * Press clears test.txt, clicks, runs frames until nothing is pending and returns what the scripts
 * wrote, while Add presses add once per space-separated number. The facts then check the printed
 * screen, the button states and what reached test.txt.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Drives the example's scene in a folder of its own, where no console.exe is started, at 60 frames a second
public class Jobs
{
    const float Frame = 1 / 60f;
    /// <summary>
    /// The initializer runs before the constructor body, so the Scene is built, and Player cleared,
    /// before the directory changes.
    /// </summary>
    readonly Scene scene = new Scene();

    public Jobs()
    {
        Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
        scene.Run(Frame);
    }

    // Clicks as the example does, runs the frames and returns what the click wrote to test.txt
    string Press(string line)
    {
        // Deleting first makes an empty result mean the click wrote nothing.
        File.Delete("test.txt");
        scene.Click(line);
        scene.Run(Frame);
        return File.Exists("test.txt") ? File.ReadAllText("test.txt") : "";
    }

    void Add(string numbers)
    {
        foreach (string num in numbers.Split(' '))
        {
            Press("add " + num);
        }
    }

    bool DeleteMinEnabled { get { return scene.DeleteMinButton.GetComponent<Button>().enabled; } }

    [Fact]
    public void AddPutsTheNumberWhereTheMinStoodAndSendsIt()
    {
        Add("5 3");
        Assert.Equal("8", Press("add 8"));
        Assert.Equal("8 (0, 0)\n3 (54, 0)\n5 (108, 0)\nmin: 3", scene.Show());
    }

    /// <summary>
    /// An empty text, a negative number and int.MaxValue + 1 must each be refused.
    /// </summary>
    [Theory]
    [InlineData("")]
    [InlineData("-5")]
    [InlineData("2147483648")]
    public void AddShowsTheErrorForWhatIsNotANumber(string text)
    {
        Add("5");
        Text error = scene.TextError.GetComponent<Text>();
        scene.Click("add " + text);
        // The error shows right after the click, and the frames that Press runs hide it again with
        // nothing sent.
        Assert.True(error.enabled);
        Assert.Equal("", Press("add " + text));
        Assert.False(error.enabled);
        Assert.Equal("5 (0, 0)\nmin: 5", scene.Show());
    }

    [Fact]
    public void DeleteMinLinksRootsOfEqualDegreeAndLaysThemOut()
    {
        Add("4 7 2 9 5 1 6 3");
        scene.Click("deletemin");
        // DeleteMin stays disabled while its work is pending and comes back once Run finds two
        // quiet frames.
        Assert.False(DeleteMinEnabled);
        scene.Run(Frame);
        Assert.True(DeleteMinEnabled);
        Assert.Equal("2 (0, 0)\n    3 (0, -1.36)\n4 (87.75, 0)\n5 (263.25, 0)\n    7 (-1.36, -1.36)\n        9 (0, -1.36)\n    6 (0, -1.36)\nmin: 2", scene.Show());
        Assert.Equal("DELETEMIN", Press("deletemin"));
        Assert.Equal("3 (0, 0)\n    4 (0, -1.36)\n5 (175.5, 0)\n    7 (-1.36, -1.36)\n        9 (0, -1.36)\n    6 (0, -1.36)\nmin: 3", scene.Show());
    }

    [Fact]
    public void DeleteMinEmptiesAHeapOfNumbersOver10000()
    {
        Add("20000 30000");
        Press("deletemin");
        Assert.Equal("30000 (0, 0)\nmin: 30000", scene.Show());
        Assert.True(scene.MinNumTxt.GetComponent<ChangeMinElem>().IsMinNums("25000"));
        Press("deletemin");
        Assert.Equal("", Press("deletemin"));
        Assert.Equal("min: hidden", scene.Show());
        Assert.True(DeleteMinEnabled);
    }

    [Fact]
    public void CleanRemovesEveryNodeAndEnablesDeleteMin()
    {
        Add("5 3");
        scene.DeleteMinButton.GetComponent<Button>().enabled = false;
        Press("clean");
        Assert.Equal(0, scene.AllNodes.transform.childCount);
        Assert.True(DeleteMinEnabled);
    }

    [Fact]
    public void ShowAndExitAreSentToTheConsole()
    {
        Assert.Equal("CONSOLESHOW", Press("show"));
        Assert.Equal("EXIT", Press("exit"));
    }

    [Fact]
    public void MinLabelStandsAboveTheMinAndHidesWithoutNodes()
    {
        Add("5 8");
        // The min 5 is the root at x 54, and the label stands 50 above it.
        Assert.Equal(new Vector3(54, 50, 0), scene.MinNumTxt.transform.position);
        Press("clean");
        Assert.False(scene.MinNumTxt.GetComponent<Text>().enabled);
    }

    [Fact]
    public void LinesRunFromTheParentAndCollapseOnRoots()
    {
        Add("4 7 2 9 5 1 6 3");
        Press("deletemin");
        // After deletemin the roots are 2, 4 and 5, so child 2 is the 5 tree; its own line
        // collapses onto its position and its child 7 gets one from the root.
        Transform root = scene.AllNodes.transform.GetChild(2);
        LineRenderer rootLine = root.GetComponentInChildren<LineRenderer>();
        LineRenderer childLine = root.GetChild(2).GetComponentInChildren<LineRenderer>();
        Assert.Equal(new[] { root.position, root.position }, new[] { rootLine.GetPosition(0), rootLine.GetPosition(1) });
        Assert.Equal(new[] { root.position, root.GetChild(2).position }, new[] { childLine.GetPosition(0), childLine.GetPosition(1) });
    }

    [Fact]
    public void SliderSlowsDeleteMin()
    {
        Add("5 3 8 1");
        scene.Click("deletemin");
        int fast = scene.Run(Frame);
        Press("speed 0.5");
        scene.Click("deletemin");
        // Run returns the frames taken, so the second deletemin must need more of them after speed
        // 0.5.
        Assert.True(scene.Run(Frame) > fast);
    }
}
