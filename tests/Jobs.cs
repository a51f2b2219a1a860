using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Drives the example's scene in a folder of its own, where no console.exe is started, at 60 frames a second
public class Jobs
{
    const float Frame = 1 / 60f;
    readonly Scene scene = new Scene();

    public Jobs()
    {
        Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
        scene.Run(Frame);
    }

    // Clicks as the example does, runs the frames and returns what the click wrote to test.txt
    string Press(string line)
    {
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

    [Fact]
    public void AddPutsTheNumberWhereTheMinStoodAndSendsIt()
    {
        Add("5 3");
        Assert.Equal("8", Press("add 8"));
        Assert.Equal("8 (0, 0)\n3 (54, 0)\n5 (108, 0)\nmin: 3", scene.Show());
    }
}
