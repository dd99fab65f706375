using System;

/// <summary>
/// dotnet run --project example -- SCENE [WORD ...]: scenes garage, level and results; see README.md
/// for the words.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- garage|level|results [WORD ...]");
            return 2;
        }
        Player.Run(args, Console.Out);
        return 0;
    }
}
