/*
 * Runs the program's own entry point in process, with a scene name as its argument and scripted
 * commands as its input, and captures what it writes to standard output and error. The console
 * streams are swapped before the call and restored in finally. Because of that, a throw inside the
 * host cannot leave later tests writing into these buffers.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[Collection("Engine")]
public class HostTests
{
    // The host as a player starts it: the scene on its command line, the commands on its input.
    static (string output, string errors) Host(string scene, string commands)
    {
        var (output, errors) = (new StringWriter(), new StringWriter());
        var (stdin, stdout, stderr) = (Console.In, Console.Out, Console.Error);
        Console.SetIn(new StringReader(commands));
        Console.SetOut(output);
        Console.SetError(errors);
        try
        {
            // The entry point takes the scene name as its only command-line argument and reads the
            // commands line by line from the StringReader.
            typeof(WidgetsScene).Assembly.EntryPoint.Invoke(null, new object[] { new[] { scene } });
        }
        finally
        {
            Console.SetIn(stdin);
            Console.SetOut(stdout);
            Console.SetError(stderr);
        }
        return (output.ToString(), errors.ToString());
    }

    [Fact]
    public void TheFrameworksExampleStartsWithoutTheGamesLoadTimeMethods()
    {
        TestEngine.Fresh();
        var (output, errors) = Host("widgets", "");
        Assert.Contains("[example] grid 1000 wide, 3 columns, spacing 20: cells 320x480", output);
        Assert.Equal("", errors);
    }

    [Fact]
    public void MenuNamesASettingsAssetByItsType()
    {
        TestEngine.Fresh();
        // Once the product is marked paid, tapping the buy button stores purchase data. After
        // Relaunch, the menu command clears it without writing any error.
        StandInBilling.MarkPaid("remove_ads");
        Host("widgets", "tap UI/BuyButton\n");
        Assert.NotEqual("", PlayerPrefs.GetString("PurchaseDataKey"));

        TestEngine.Relaunch();
        var (_, errors) = Host("widgets", "menu PurchaseManager Reset PurchasedData\n");
        Assert.Equal("", errors);
        Assert.Equal("", PlayerPrefs.GetString("PurchaseDataKey"));
    }
}
