using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        AudioSource.Played.Clear();
        Application.HasQuit = false;
    }

    [Fact]
    public void SplashFadesTheLogoThenTheCoverThenLoadsGameScene()
    {
        Program.Load("Splash");
        fadeCopertina fade = Scenes.Fade;
        Program.Run(100);
        Assert.InRange(fade.GetComponent<Image>().color.a, 0.45f, 0.55f);
        int frames = 100, coverAt = 0;
        while (Host.Scene == "Splash" && frames < 2000)
        {
            Program.Run(1);
            frames++;
            if (coverAt == 0 && fade.panelCopertina.activeSelf)
            {
                coverAt = frames;
                Assert.False(fade.panelLogo.activeSelf);
                Assert.True(fade.GetComponent<Image>().color.a >= 1);
            }
        }
        // Each fade takes 200 frames; the logo holds 3 s and the cover 5 s.
        Assert.InRange(coverAt * Time.deltaTime, 11f, 11.2f);
        Assert.InRange((frames - coverAt) * Time.deltaTime, 13f, 13.2f);
        Assert.Equal("GameScene", Host.Scene);
    }
}
