using System;
using System.IO;
using Xunit;

// The engine stand-in keeps one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Script
{
    // Runs the commands, split at ';', through the example and returns what it printed.
    public static string Play(string commands)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            foreach (string line in commands.Split(';'))
                Program.Run(line);
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    public static void Near(UnityEngine.Vector3 expected, UnityEngine.Vector3 actual)
    {
        Assert.True((actual - expected).magnitude < 0.01f, "expected " + expected + ", got " + actual);
    }

    public static T Get<T>(string name)
    {
        return Program.Find(name).GetComponent<T>();
    }
}
