/*
 * Drives the splash scene from a fresh start and returns the first scene it hands over to after
 * the loading scene, so each test can check where a player of that progress lands.
 */
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    string StartGame()
    {
        string chosen = null;
        // The loading scene gets its controller built when it arrives. Any other scene that loads
        // is the one the splash chose, and its name ends the wait below.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Loading") SplashScene.BuildLoadingController();
            else chosen = scene.name;
        };
        SplashScene.Build();
        StepUntil(() => chosen != null);
        AssertNoExceptions();
        return chosen;
    }

    [Fact]
    public void FirstOpenGoesThroughLoadingToTheTutorial()
    {
        Assert.Equal("Tutorial", StartGame());
    }

    [Fact]
    public void ACompletedLevelGoesToTheMainMenu()
    {
        PlayerPrefsManager.SetCompletedStage(1);
        PlayerPrefsManager.SetCompletedLevel(1);
        Assert.Equal("MainMenu", StartGame());
    }
}
