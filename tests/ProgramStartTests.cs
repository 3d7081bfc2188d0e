using System.Windows.Forms;
using CymeRa;
using Xunit;

/// <summary>The main window shows the position the controller's encoders give.</summary>
[Collection("Program")]
public class ProgramStartTests
{
    readonly ProgramFixture p;
    public ProgramStartTests(ProgramFixture p) { this.p = p; }

    [Fact]
    public void MainWindowFollowsTheControllersEncoders()
    {
        TextBox ra = (TextBox)typeof(CymeRaWin).GetField("TBRA", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(RTelescope.STW);
        Assert.False(RTelescope.TelCon.scFakeA);
        string before = p.OnUi(() => ra.Text);
        // The count is large, so the displayed RA is sure to change.
        p.Sim("az +3000000");
        Assert.True(ProgramFixture.WaitFor(() => p.OnUi(() => ra.Text) != before, 10000), "RA stayed " + before);
    }
}
