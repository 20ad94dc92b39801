using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Tests that play the host's house, as the host joins the game.</summary>
public abstract class HouseTest : GameTest
{
    protected HouseTest()
    {
        House.Build();
    }

    /// <summary>Starts the game again on the same save folder.</summary>
    protected void Restart()
    {
        ClearScene();
        House.Build();
    }

    /// <summary>Waits through the loading window and the camera intro to the main menu.</summary>
    protected static void ToMainMenu()
    {
        Wait(20);
        Assert.NotNull(Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.MainMenuWindow));
    }

    /// <summary>Starts a day with every tutorial already seen, so that none opens over it.</summary>
    protected static void StartDay()
    {
        ToMainMenu();
        foreach (TutorialManager.TutorialData tutorial in Singleton<TutorialManager>.Instance.m_ListTutos) tutorial.m_View = true;
        Press("Click_Play");
        Wait(1);
    }

    protected static void Press(string method)
    {
        Assert.Equal("", Commands.Button(method));
    }

    protected static string Label(Window window, string name)
    {
        return window.GetComponentsInChildren<UILabel>().First(l => l.name == name).text;
    }
}
