/*
 * Drives single components in an empty scene and checks their visible effects. QualityExecute
 * switches an Animator according to the device's memory and processors, and SubstanceManager's
 * debug GUI rebuilds and recolours a ProceduralMaterial. MenuButton forwards a press to a target
 * by method name, and CreditsScroller moves a label across its panel. Each test builds its objects
 * by hand, advances frames with Engine.Step or Wait, and reads the result from the components, the
 * material or Engine.GuiLabels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
    /// <summary>
    /// Only the 1024 MB, 2-processor row expects the Animator to stay on; 512 MB with 4 processors
    /// and 4096 MB with 1 processor both expect it off.
    /// </summary>
    [Theory]
    [InlineData(512, 4, false)]
    [InlineData(4096, 1, false)]
    [InlineData(1024, 2, true)]
    public void ALowEndDeviceTurnsTheAnimatorOff(int memoryMB, int processors, bool animatorOn)
    {
        Engine.SetDevice(memoryMB, processors);
        GameObject go = new GameObject("Fan");
        // The object stays inactive until bAnimator is set, because Unity runs a component's
        // activation callbacks only once its object is active, so QualityExecute sees the flag
        // already true.
        go.SetActive(false);
        Animator animator = go.AddComponent<Animator>();
        go.AddComponent<QualityExecute>().bAnimator = true;
        go.SetActive(true);
        Assert.Equal(animatorOn, animator.enabled);
    }

    [Fact]
    public void TheDebugGuiRebuildsCyclesAndColoursTheProceduralMaterialAndShowsTheFrameRate()
    {
        ProceduralMaterial substance = new ProceduralMaterial { m_ColorProperties = new[] { "Wood", "Fabric" }, m_FloatProperties = new[] { "Gloss" } };
        GameObject go = new GameObject("Sofa");
        go.AddComponent<MeshRenderer>().sharedMaterial = substance;
        go.AddComponent<SubstanceManager>().m_Renderer = go.GetComponent<Renderer>();
        Wait(1);
        Assert.Contains("Current property : Wood", Engine.GuiLabels);
        // The last GUI label is read as the frame rate after one second of frames, and it may lie
        // between 25 and 31.
        Assert.InRange(float.Parse(Engine.GuiLabels.Last()), 25f, 31f);

        Engine.ClickGUI(new Vector2(30, 20));
        Engine.Step();
        Assert.Equal(1, substance.m_RebuildCount);
        // The first click at (610, 20) starts repeated rebuilds, which reach 4 after 0.1 s; the
        // second click stops them, so the count stays at 4.
        Engine.ClickGUI(new Vector2(610, 20));
        Wait(0.1f);
        Assert.Equal(4, substance.m_RebuildCount);
        Engine.ClickGUI(new Vector2(610, 20));
        Wait(0.1f);
        Assert.Equal(4, substance.m_RebuildCount);

        Engine.ClickGUI(new Vector2(30, 80));
        Engine.Step();
        Assert.Contains("Current property : Fabric", Engine.GuiLabels);
        // With Fabric selected, the click at (150, 215) sets only Fabric to (1, 0.5, 1, 1), and
        // Wood keeps white.
        Engine.ClickGUI(new Vector2(150, 215));
        Engine.Step();
        Assert.Equal(new Color(1f, 0.5f, 1f, 1f), substance.GetProceduralColor("Fabric"));
        Assert.Equal(Color.white, substance.GetProceduralColor("Wood"));
        // The button at (30, 80) steps through the colour properties and wraps from Fabric back to
        // Wood.
        Engine.ClickGUI(new Vector2(30, 80));
        Engine.Step();
        Assert.Contains("Current property : Wood", Engine.GuiLabels);
    }

    /// <summary>
    /// Counts how often MenuButton reaches Click_Buy, which it finds by name on the target object.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public int m_Clicks;
        void Click_Buy() { m_Clicks++; }
    }

    [Fact]
    public void ADisabledMenuButtonSendsNothingAndTurnsItsColliderOff()
    {
        Receiver receiver = new GameObject("Window").AddComponent<Receiver>();
        GameObject go = new GameObject("Buy");
        Collider collider = go.AddComponent<BoxCollider>();
        MenuButton button = go.AddComponent<MenuButton>();
        button.m_Actions.Add(new MenuButton.ActionDelegate { m_Target = receiver.gameObject, m_Method = "Click_Buy" });
        Engine.Step();
        // One press and release pair is expected to give exactly one click.
        go.SendMessage("OnPress", true);
        go.SendMessage("OnPress", false);
        Assert.Equal(1, receiver.m_Clicks);

        button.SetEnabled(false);
        Assert.False(collider.enabled);
        // A press started while the button is disabled gives no click, even when its release comes
        // after the button is enabled again.
        go.SendMessage("OnPress", true);
        go.SendMessage("OnPress", false);
        go.SendMessage("OnPress", true);
        button.SetEnabled(true);
        Assert.True(collider.enabled);
        go.SendMessage("OnPress", false);
        Assert.Equal(1, receiver.m_Clicks);
    }

    [Fact]
    public void TheCreditsScrollFromBelowTheWindowToAboveItAndWrap()
    {
        GameObject panel = new GameObject("Panel");
        panel.AddComponent<UIPanel>();
        panel.AddComponent<BoxCollider>().size = new Vector3(400, 200, 1);
        GameObject text = new GameObject("Credits");
        UILabel label = text.AddComponent<UILabel>();
        label.height = 100;
        label.panel = panel.GetComponent<UIPanel>();
        text.AddComponent<CreditsScroller>();
        List<float> heights = new List<float>();
        // Records one y value per frame for 21 s of frames, counting 30 frames a second as the
        // indices below do.
        for (int frame = 0; frame < 21 * 30; frame++)
        {
            Engine.Step();
            heights.Add(text.transform.localPosition.y);
        }
        // The wrap is the first frame whose height is lower than the previous frame's height.
        int wrap = Enumerable.Range(1, heights.Count - 1).First(i => heights[i] < heights[i - 1]);
        // The label is expected at y = 0 after 10 s and to wrap near 20 s, jumping from +150 to
        // -150. That is half the 200 panel height plus half the 100 label height.
        Assert.Equal(0f, heights[10 * 30 - 1], 0);
        Assert.InRange(wrap, 20 * 30 - 1, 20 * 30 + 1);
        Assert.Equal(150f, heights[wrap - 1], 0);
        Assert.Equal(-150f, heights[wrap], 0);
    }
}
