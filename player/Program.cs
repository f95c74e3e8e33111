using System;
using System.IO;

/// <summary>
/// `dotnet run --project player [commands-file]`: starts the game at its first scene and reads
/// commands from standard input or the file: tree [path], click path, send path method [arg],
/// wait seconds, quit.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        GamePlayer.Start(Path.Combine(AppContext.BaseDirectory, "persistent"));
        var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (!GamePlayer.Execute(line, Console.Out))
            {
                break;
            }
        }
        return 0;
    }
}
