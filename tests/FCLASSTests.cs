/*
 * Exercises msgbox and read_xml: the box is found, read and closed by a WinForms timer while
 * msgbox blocks, and read_xml is run on temp files rewritten between calls to show which row it
 * takes, that it rereads the file, and what it throws.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using FCLASS;
using Xunit;

public class FCLASSTests
{
    [Fact]
    public void Msgbox_ShowsABoxUntilItIsClosed()
    {
        Form shown = null;
        object text = null;
        var timer = new Timer { Interval = 200 };
        // Ticks are dispatched by the message loop the modal box runs, so this handler runs while
        // msgbox is still blocked; it waits for an open form, stops the timer, then closes the
        // box, which lets msgbox return.
        timer.Tick += (s, e) =>
        {
            if (Application.OpenForms.Count == 0) return;
            timer.Stop();
            shown = Application.OpenForms[0];
            // Mono's message box keeps its text in this field.
            text = shown.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shown);
            shown.Close();
        };
        timer.Start();
        FC.msgbox("hello from the test");
        Assert.Equal("hello from the test", text);
    }

    [Fact]
    public void ReadXml_ReadsRowZeroAndSeesLaterEdits()
    {
        var fc = new FC { filename = Path.GetTempFileName() };
        File.WriteAllText(fc.filename, "<conn><db><server>one</server></db><db><server>two</server></db></conn>");
        // With two db rows, only the first row's server is returned.
        Assert.Equal("one", fc.read_xml("db", "server"));
        File.WriteAllText(fc.filename, "<conn><db><server>three</server></db></conn>");
        // The second call reads the rewritten file anew, so the edit shows up.
        Assert.Equal("three", fc.read_xml("db", "server"));
    }

    [Fact]
    public void ReadXml_ThrowsOnMissingTableAndDoctype()
    {
        var fc = new FC { filename = Path.GetTempFileName() };
        File.WriteAllText(fc.filename, "<conn><db><server>one</server></db></conn>");
        // A table name absent from the file surfaces as NullReferenceException.
        Assert.Throws<NullReferenceException>(() => fc.read_xml("nope", "server"));
        File.WriteAllText(fc.filename, "<!DOCTYPE conn [<!ENTITY e \"x\">]><conn><db><server>&e;</server></db></conn>");
        // A document carrying a DOCTYPE is refused with XmlException even though it is well
        // formed.
        Assert.Throws<XmlException>(() => fc.read_xml("db", "server"));
    }
}
