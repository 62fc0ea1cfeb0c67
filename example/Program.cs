using System;
using UnityEngine;

/// <summary>
/// dotnet run --project example [--data DIR] [--scene NAME] [--screen WxH] [--screenshots], then typed commands.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) Host.Run(line);
    }
}
