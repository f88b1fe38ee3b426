using System;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Runs a call that may open modal message boxes, closes each and returns their captions and texts.
static class MessageBoxCloser
{
    public static string Run(Action call)
    {
        string seen = "";
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms)
                if (f.Modal)
                {
                    var text = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    seen += f.Text + ": " + text?.GetValue(f) + "\n";
                    f.Close();
                    return;
                }
        };
        timer.Start();
        call();
        timer.Stop();
        timer.Dispose();
        return seen;
    }
}
