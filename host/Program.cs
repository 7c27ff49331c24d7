using System;

/// <summary>
/// The start: registers the scenes, opens the world map menu (build index 0) and runs the commands
/// read from standard input, one a line, until the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.RegisterAll();
        Commands.Load("0");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
