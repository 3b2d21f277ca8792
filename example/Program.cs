// The start: plays Unity's part for the game's scripts (scenes are built by the example issue).
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.WriteLine("Game scripts loaded.");
    }
}
