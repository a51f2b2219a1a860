// Stand-in for console.exe, the companion program that fileStream starts, not the original: it polls
// test.txt, empties it and acts on what it read. A number is kept, DELETEMIN removes the smallest,
// CONSOLESHOW prints the numbers kept, EXIT ends it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

class Program
{
    static void Main()
    {
        List<int> numbers = new List<int>();
        while (true)
        {
            Thread.Sleep(5);
            string command;
            using (FileStream f = new FileStream("test.txt", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                command = new StreamReader(f).ReadToEnd();
                if (command.Length > 0)
                {
                    f.SetLength(0);
                }
            }
            if (int.TryParse(command, out int num))
            {
                numbers.Add(num);
            }
            else if (command == "DELETEMIN" && numbers.Count > 0)
            {
                numbers.Remove(numbers.Min());
            }
            else if (command == "CONSOLESHOW")
            {
                Console.WriteLine(string.Join(" ", numbers));
            }
            else if (command == "EXIT")
            {
                return;
            }
        }
    }
}
