// The start: builds the scene, then reads the player's input, one command a line, until quit or
// the end of the input.
using System;

public static class Program
{
    public static int Main()
    {
        GameHost.Start();
        string line;
        while (!GameHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.Write(GameHost.Execute(line));
            }
            catch (ArgumentException e)
            {
                Console.WriteLine(e.Message);
            }
        }
        if (!GameHost.HasQuit)
        {
            GameHost.Execute("quit");
        }
        return 0;
    }
}
