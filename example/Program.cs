// The host's part: builds the scene that the scripts expect, wired as the inspector would, presses its
// buttons from standard input, one click a line, runs the frames and prints what the screen shows.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player is static, so clearing it first keeps the roots, pending invokes, coroutines and doomed
/// objects of an earlier Scene, such as another test's, out of this one.
/// </summary>
public class Scene
{
    public GameObject AllNodes, Node, FileStream, InputField, TextError, MinNumTxt, Slider;
    public GameObject AddButton, DeleteMinButton, CleanButton, ShowButton, ExitButton;

    public Scene()
    {
        Player.Clear();
        AllNodes = new GameObject("AllNodes") { tag = "AllNodes" };
        Node = new GameObject("node");
        // Left out of Player.roots, the template and its children get no Start or Update, while
        // Instantiate can still copy it into the scene.
        Player.roots.Remove(Node.transform); // a prefab lives outside the scene
        Node.AddComponent<AnimLerp>();
        Node.AddComponent<LineScr>();
        // Child order is relied on: Show reads child 0 as the number and treats children from
        // index 2 on as sub-nodes, so Number and Line must stay first and second.
        Child(Node, "Number").AddComponent<Text>();
        Child(Node, "Line").AddComponent<LineRenderer>();
        FileStream = new GameObject("FileStream");
        FileStream.AddComponent<fileStream>();
        InputField = new GameObject("InputField");
        // Click writes into child 1, so Text must stay after Placeholder.
        Child(InputField, "Placeholder").AddComponent<Text>().text = "Enter a number";
        Child(InputField, "Text").AddComponent<Text>();
        TextError = new GameObject("TextError");
        Text error = TextError.AddComponent<Text>();
        error.text = "Incorrect number";
        error.enabled = false;
        TextError.AddComponent<Incorrectnum>();
        MinNumTxt = new GameObject("MinNumTxt");
        MinNumTxt.AddComponent<Text>().text = "min";
        MinNumTxt.AddComponent<ChangeMinElem>().AllNodes = AllNodes;
        Slider = new GameObject("Slider");
        Slider.AddComponent<Slider>();
        AddButton = Button("AddButton");
        addNode add = AddButton.AddComponent<addNode>();
        add.InputField = InputField;
        add.node = Node;
        add.FileStream = FileStream;
        add.TextError = TextError;
        add.AllNodes = AllNodes;
        add.MinNumTxt = MinNumTxt;
        DeleteMinButton = Button("DeleteMinButton");
        DeleteMin deleteMin = DeleteMinButton.AddComponent<DeleteMin>();
        deleteMin.MinNumTxt = MinNumTxt;
        deleteMin.AddButton = AddButton;
        deleteMin.AllNodes = AllNodes;
        deleteMin.Slider = Slider;
        deleteMin.FileStream = FileStream;
        CleanButton = Button("CleanButton");
        CleanScr clean = CleanButton.AddComponent<CleanScr>();
        clean.AllNodes = AllNodes;
        clean.DeleteMinBut = DeleteMinButton;
        ShowButton = Button("ShowButton");
        ShowButton.AddComponent<ShowInCLI>().FileStream = FileStream;
        // The exit button carries no script; its click goes to the fileStream component instead.
        ExitButton = Button("ExitButton");
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static GameObject Button(string name)
    {
        GameObject button = new GameObject(name);
        button.AddComponent<Button>();
        return button;
    }

    // One click: add TEXT, deletemin, clean, show, exit, or speed V for the slider
    public void Click(string line)
    {
        // The limit of 2 keeps everything after the first space as one argument, so "add 1 2" sets
        // the text "1 2"; a first word outside the cases does nothing.
        string[] words = line.Split(' ', 2);
        switch (words[0])
        {
            case "add":
                InputField.transform.GetChild(1).GetComponent<Text>().text = words.Length > 1 ? words[1] : "";
                Press(AddButton, AddButton, "ButtonDownAdd");
                break;
            case "deletemin":
                Press(DeleteMinButton, DeleteMinButton, "deleteMin");
                break;
            case "clean":
                Press(CleanButton, CleanButton, "DeleteAllNodes");
                break;
            case "show":
                Press(ShowButton, ShowButton, "PrShowInCLI");
                break;
            case "exit":
                Press(ExitButton, FileStream, "SendExitProg");
                break;
            case "speed":
                // InvariantCulture makes "0.5" parse the same whatever the machine's locale.
                Slider.GetComponent<Slider>().value = float.Parse(words[1], CultureInfo.InvariantCulture);
                break;
        }
    }

    static void Press(GameObject button, GameObject target, string handler)
    {
        // A disabled button swallows the click, as a non-interactable button would; target differs
        // from button only for exit.
        if (button.GetComponent<Button>().enabled)
        {
            target.SendMessage(handler);
        }
    }

    // Runs frames of deltaTime, or in real time when it is 0, until two frames in a row leave nothing pending
    public int Run(float deltaTime)
    {
        int frames = 0;
        Stopwatch watch = Stopwatch.StartNew();
        // quiet counts frames in a row that end with nothing pending and drops to 0 whenever
        // Player.Busy is true, so at least two frames run; a 0.5 s wait at 1/60 s adds about 30
        // frames before the two quiet ones, and the returned count lets tests compare durations.
        for (int quiet = 0; quiet < 2; quiet = Player.Busy ? 0 : quiet + 1)
        {
            if (deltaTime == 0)
            {
                Thread.Sleep(16);
            }
            // In real time the delta is what the stopwatch measured since its last restart, the 16
            // ms sleep included.
            Player.Frame(deltaTime > 0 ? deltaTime : (float)watch.Elapsed.TotalSeconds);
            watch.Restart();
            frames++;
        }
        return frames;
    }

    public string Show()
    {
        StringBuilder screen = new StringBuilder();
        for (int i = 0; i < AllNodes.transform.childCount; i++)
        {
            Tree(AllNodes.transform.GetChild(i), "", screen);
        }
        // minElem is always read, but its text only while the label is enabled; otherwise the line
        // says hidden.
        GameObject min = MinNumTxt.GetComponent<ChangeMinElem>().minElem;
        bool shown = MinNumTxt.GetComponent<Text>().enabled;
        return screen.Append("min: " + (shown ? min.GetComponentInChildren<Text>().text : "hidden")).ToString();
    }

    static void Tree(Transform node, string indent, StringBuilder screen)
    {
        Vector3 p = node.localPosition;
        // Positions are local to the parent node and printed with at most two decimals, so 1.36
        // stays and 0 prints as 0.
        screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:0.##}, {3:0.##})", indent, node.GetChild(0).GetComponent<Text>().text, p.x, p.y));
        // Children 0 and 1 are Number and Line; nested nodes start at 2 and are indented four more
        // spaces per level.
        for (int i = 2; i < node.childCount; i++)
        {
            Tree(node.GetChild(i), indent + "    ", screen);
        }
    }
}

public static class Program
{
    public static void Main()
    {
        // Relative file paths such as test.txt then resolve in the program's folder.
        Environment.CurrentDirectory = AppContext.BaseDirectory;
        Scene scene = new Scene();
        scene.Run(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            scene.Click(line);
            // The error is read right after the click, before the frames run, since the tests show
            // that by the end of them it is hidden again.
            Text error = scene.TextError.GetComponent<Text>();
            if (error.enabled)
            {
                Console.WriteLine(error.text);
            }
            // exit stops without running frames or printing the screen; end of input also ends the
            // loop.
            if (line == "exit")
            {
                return;
            }
            scene.Run(0);
            Console.WriteLine(scene.Show());
        }
    }
}
