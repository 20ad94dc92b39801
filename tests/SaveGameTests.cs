/*
 * Checks that TutorialManager's seen flags are written to savegame/TutorialManager.svg and read
 * back by a new manager on the same folder. A file that cannot be read resets them to unseen.
 * NewTutorials builds the managers with two tutorials and runs a frame.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveGameTests : GameTest
{
    static TutorialManager NewTutorials()
    {
        GameObject go = new GameObject("Managers");
        go.AddComponent<SaveGameManager>();
        TutorialManager tutorials = go.AddComponent<TutorialManager>();
        tutorials.m_ListTutos = new List<TutorialManager.TutorialData>
        {
            new TutorialManager.TutorialData { m_Tuto_ID = TutorialManager.TUTORIAL_ID.First_Day },
            new TutorialManager.TutorialData { m_Tuto_ID = TutorialManager.TUTORIAL_ID.Hello },
        };
        Engine.Step();
        return tutorials;
    }

    [Fact]
    public void TutorialSeenSurvivesARestartAndACorruptFileResetsIt()
    {
        NewTutorials().OpenTutorial(TutorialManager.TUTORIAL_ID.Hello);
        string file = Path.Combine(SaveFolder, "savegame", "TutorialManager.svg");
        // The file must not contain the type name as plain text.
        Assert.DoesNotContain("TutorialManager", File.ReadAllText(file));

        ClearScene();
        TutorialManager restarted = NewTutorials();
        Assert.True(restarted.GetTutorialData(TutorialManager.TUTORIAL_ID.Hello).m_View);
        // Only the tutorial that was opened is marked seen.
        Assert.False(restarted.GetTutorialData(TutorialManager.TUTORIAL_ID.First_Day).m_View);

        ClearScene();
        // Three arbitrary bytes make the file unreadable.
        File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
        TutorialManager reset = NewTutorials();
        Assert.False(reset.GetTutorialData(TutorialManager.TUTORIAL_ID.Hello).m_View);
    }
}
