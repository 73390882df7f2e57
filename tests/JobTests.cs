using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps static state, so all tests stay in this one class and run one at a time.
public class JobTests
{
    static string Run(params string[] commands)
    {
        var line = "";
        foreach (var command in commands) line = Host.Run(command);
        return line;
    }

    [Fact]
    public void SplashLoadsSampleAfterFiveSeconds()
    {
        Host.Start();
        Assert.StartsWith("Splash ", Run("wait 4.9"));
        Assert.StartsWith("sample ", Run("wait 0.2"));
    }
}
