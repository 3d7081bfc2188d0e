/*
 * Drives the HPGL-to-script converter form through its private text boxes and its Convert handler,
 * then checks the script text it produces for a two-pen drawing and the message it shows for a
 * missing file. Field and Click reach private members by reflection, so renaming a control or
 * handler in the form breaks these tests at run time rather than at compile time.
 */
extern alias hpgl;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using HForm = hpgl::HPGLToScript.HPGLToScriptForm;
using HCNST = hpgl::MyUtils.CNST;

public class HPGLToScriptTests
{
    /// <summary>
    /// GetField returns null for a misspelt name, so a wrong control name fails here with a
    /// NullReferenceException rather than with an assertion.
    /// </summary>
    static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

    /// <summary>
    /// Calls the handler directly with the form as sender and EventArgs.Empty, so no Click event is
    /// raised.
    /// </summary>
    static void Click(object o, string handler) =>
        o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { o, EventArgs.Empty });

    [Fact]
    public void ConvertsTwoPensIntoSlewPanAndSoundLines() => Ui.Run(() =>
    {
        string dir = Path.Combine(Path.GetTempPath(), "hpgl" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // HomeDir must end in a separator, because the expected sound paths are built by plain
        // concatenation with "Sounds\\".
        HCNST.HomeDir = dir + Path.DirectorySeparatorChar;
        string file = Path.Combine(dir, "two.hpgl");
        // Pen 1 draws from (0,0) to (1000,0); pen 2 draws from (0,500) to (1000,500), its numbers
        // right after the command letters.
        File.WriteAllLines(file, new[] { "IN;", "SP1;", "PU 0,0;", "PD 1000,0;", "PU;", "SP2;", "PU0,500;", "PD1000,500;", "PU;" });
        using (var form = new HForm())
        {
            Field<TextBox>(form, "TBSourceHPGLFile").Text = file;
            Field<TextBox>(form, "TBStartRA").Text = "06:00:00";
            Field<TextBox>(form, "TBStartDec").Text = "00:00:00";
            Field<TextBox>(form, "TBRAWidth").Text = "01:00:00";
            Field<TextBox>(form, "TBDecWidth").Text = "01:00:00";
            Field<TextBox>(form, "TBSpeed").Text = "0.06";
            Click(form, "BTConvert_Click");
            // RemoveEmptyEntries drops blank lines, so the comparison ignores any empty lines in
            // the output.
            string[] lines = Field<TextBox>(form, "TBOutput").Text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Traced: x=0 is 500 units (0.5 degree) from the centre, which is 2 minutes of RA,
            // giving 06:02:00, and x=1000 gives 05:58:00, so RA falls as x grows; y=0 is 250 units
            // below centre, giving -00:15:00. Only the first Pan carries the speed 0.06, and later
            // ones carry "=".
            string s = HCNST.HomeDir + "Sounds\\";
            // Width 1000 units -> 1 degree, so 1 unit = 0.001 degree; the box is centred on the start.
            Assert.Equal(new[] {
                "Sound " + s + "CoverScope.wav", "Wait 2", "Slew 06:00:00 00:00:00",
                "Sound " + s + "Filter1.wav",
                "Pan 06:02:00 -00:15:00 0.06",
                "Sound " + s + "UncoverScope.wav", "Wait 0.5",
                "Pan 05:58:00 -00:15:00 =",
                "Sound " + s + "CoverScope.wav", "Wait 0.5",
                "Sound " + s + "Filter2.wav", "Pause",
                "Pan 06:02:00 00:15:00 =",
                "Sound " + s + "UncoverScope.wav", "Wait 0.5",
                "Pan 05:58:00 00:15:00 =",
                "Sound " + s + "CoverScope.wav", "Wait 0.5",
                "Sound " + s + "Complete.wav" }, lines);
        }
    });

    [Fact]
    public void MissingHpglFileIsReportedAndNothingIsConverted() => Ui.Run(() =>
    {
        using (var form = new HForm())
        using (var closer = new Timer { Interval = 200 })
        {
            string message = null;
            // Click blocks inside the modal message box, whose message loop still runs this
            // timer's Tick, so the box is read and closed from here.
            closer.Tick += (o, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f != form && f.GetType().Name.Contains("MessageBox")) { message = string.Join("|", Controls(f)); f.Close(); return; }
            };
            closer.Start();
            Field<TextBox>(form, "TBSourceHPGLFile").Text = "/nonexistent/drawing.hpgl";
            Click(form, "BTConvert_Click");
            Assert.Contains("couldn't find file /nonexistent/drawing.hpgl", message);
            Assert.Equal("Output Script File", Field<TextBox>(form, "TBOutput").Text);
        }
    });

    // The text a message box shows, whichever field its form keeps it in.
    static System.Collections.Generic.IEnumerable<string> Controls(Form f)
    {
        // Walks from the message box's own type up to, but not including, Form, and yields every
        // private string field declared at each level.
        for (Type t = f.GetType(); t != typeof(Form); t = t.BaseType)
            foreach (FieldInfo fi in t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                if (fi.FieldType == typeof(string)) yield return (string)fi.GetValue(f);
    }
}
