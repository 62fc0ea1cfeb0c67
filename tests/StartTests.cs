using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void MainMakesTheScreenshotFolderSetsIphoneXAndLoadsStart()
    {
        string output = Start("--screen", "1125x2436");
        Assert.True(Directory.Exists(Path.Combine(data, "persistent", "screenshot")));
        Assert.Contains("Application.persistentDataPath:" + Path.Combine(data, "persistent"), output);
        Assert.True(GlobalConfig.IS_IPHONEX);
        Assert.Contains("scene Start", Run("show"));
    }
}
