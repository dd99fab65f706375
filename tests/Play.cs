using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays a scene through the example's own start, as `dotnet run --project example` does.</summary>
public static class Play
{
    public static string Run(params string[] words)
    {
        StringWriter output = new StringWriter();
        Player.Run(words, output);
        return output.ToString();
    }

    /// <summary>Goes on in the same scene.</summary>
    public static void Then(params string[] words)
    {
        foreach (string word in words)
        {
            Player.Do(word, TextWriter.Null);
        }
    }

    public static T Get<T>(string name) where T : Component
    {
        return Player.FindAny(name).GetComponent<T>();
    }

    public static bool Shown(string name)
    {
        return Player.FindAny(name).activeSelf;
    }

    public static string Text(string name)
    {
        return Get<UILabel>(name).text;
    }
}
