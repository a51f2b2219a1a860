/*
 * Starts console.exe from the process's current directory when the scene begins, then passes it
 * commands by writing text into test.txt in that same directory. Each Send method opens the file
 * for writing, writes one string in the platform default encoding and closes it again. The string
 * is either the number given to SendNum or one of the keywords DELETEMIN, EXIT and CONSOLESHOW.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.IO.Pipes;
using System.Diagnostics;
using System;
using System.Security;

public class fileStream : MonoBehaviour
{
    public string path = "";
    private string nameOfFile = "test.txt";
    // Start is called before the first frame update
    void Start()
    {
        
        // Start must run before any Send call, because until then path is the empty default and
        // the file name is combined with it alone.
        path = Environment.CurrentDirectory;
        System.Diagnostics.Process.Start(System.Environment.CurrentDirectory + "//console.exe");

    }
    
    private void Update()
    {
    }
    public void SendNum(string num)
    {
        // FileShare.ReadWrite lets the console process hold the file open while this write
        // happens, and OpenOrCreate begins writing at the start of an existing file.
        FileStream f = new FileStream((path + "//" + nameOfFile), FileMode.OpenOrCreate, System.IO.FileAccess.Write, FileShare.ReadWrite);
        byte[] b = Encoding.Default.GetBytes(num);
        f.Write(b, 0, b.Length);
        f.Close();
    }
    public void SendDeleteMin()
    {
        FileStream f = new FileStream((path + "//" + nameOfFile), FileMode.OpenOrCreate, System.IO.FileAccess.Write, FileShare.ReadWrite);
        byte[] b = Encoding.Default.GetBytes("DELETEMIN");
        f.Write(b, 0, b.Length);
        f.Close();
    }
    public void SendExitProg()
    {
        FileStream f = new FileStream((path + "//" + nameOfFile), FileMode.OpenOrCreate, System.IO.FileAccess.Write, FileShare.ReadWrite);
        byte[] b = Encoding.Default.GetBytes("EXIT");
        f.Write(b, 0, b.Length);
        f.Close();
    }
    public void SendShowInCLI() 
    {
        FileStream f = new FileStream((path + "//" + nameOfFile), FileMode.OpenOrCreate, System.IO.FileAccess.Write, FileShare.ReadWrite);
        byte[] b = Encoding.Default.GetBytes("CONSOLESHOW");
        f.Write(b, 0, b.Length);
        f.Close();
    }
}
