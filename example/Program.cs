using System;

/// <summary>
/// The start: makes the game, then reads commands from standard input, one a line, and prints what
/// the game shows after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameHost host = GameHost.Start();
        Console.WriteLine(host.Describe());

        string command;
        while ((command = Console.ReadLine()) != null)
        {
            Console.WriteLine(host.Execute(command));
        }
    }
}
