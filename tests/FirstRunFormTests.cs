/*
 * Drives FirstRunForm under xUnit by showing it, finding controls by name and pumping the message
 * loop so its timers and handlers run. Trial mode should count Continue down from 5 to 0 before
 * enabling plain Continue. Expired mode reads Exit until both name and key hold non-blank text.
 * Other tests catch Buy's error window with a timer and check that closing mid-countdown disposes
 * the form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using MCiTunesSynchronizer;
using Xunit;

public class FirstRunFormTests
{
    /// <summary>
    /// Searches nested controls too; [0] throws when no control has that name, and the cast throws
    /// on a type mismatch.
    /// </summary>
    static T Find<T>(Form form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true)[0];
    }

    /// <summary>
    /// Returns quietly on timeout, leaving failure to the caller's asserts; the 20 ms sleep keeps
    /// the poll from spinning.
    /// </summary>
    static void PumpUntil(Func<bool> done, double seconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed.TotalSeconds < seconds)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    [Fact]
    public void TrialCountsDownThenContinueReturnsEmptyLicense()
    {
        using (FirstRunForm form = new FirstRunForm(false))
        {
            form.Show();
            Button button = Find<Button>(form, "continueButton");
            List<string> seen = new List<string> { button.Text };
            PumpUntil(delegate
            {
                // Records only label changes, so a label seen over many polls is listed once.
                if (button.Text != seen[seen.Count - 1])
                {
                    // A numbered label must never show while the button is clickable.
                    Assert.False(button.Enabled && button.Text != "Continue");
                    seen.Add(button.Text);
                }
                return button.Enabled;
            }, 10);

            Assert.Equal(new[] { "Continue", "Continue (5)", "Continue (4)", "Continue (3)",
                "Continue (2)", "Continue (1)", "Continue (0)", "Continue" }, seen);
            Assert.True(button.Enabled);

            button.PerformClick();
            Assert.True(form.ClickedContinue);
            // A trial continue returns empty strings, not null.
            Assert.Equal(string.Empty, form.LicenseName);
            Assert.Equal(string.Empty, form.LicenseKey);
        }
    }

    [Fact]
    public void ExpiredReadsContinueOnlyWithNameAndKeyThenReturnsThemTrimmed()
    {
        using (FirstRunForm form = new FirstRunForm(true))
        {
            form.Show();
            Button button = Find<Button>(form, "continueButton");
            TextBox name = Find<TextBox>(form, "nameBox");
            TextBox key = Find<TextBox>(form, "keyBox");
            Assert.True(button.Enabled);
            Assert.Equal("Exit", button.Text);

            // The label is checked straight after each assignment without pumping; whitespace-only
            // text counts as blank.
            name.Text = "  Jane Doe ";
            Assert.Equal("Exit", button.Text);
            key.Text = "   ";
            Assert.Equal("Exit", button.Text);
            key.Text = " ABC-123  ";
            Assert.Equal("Continue", button.Text);
            name.Text = " ";
            Assert.Equal("Exit", button.Text);
            name.Text = "  Jane Doe ";
            Assert.Equal("Continue", button.Text);

            button.PerformClick();
            Assert.True(form.ClickedContinue);
            // Values come back trimmed: "  Jane Doe " becomes "Jane Doe".
            Assert.Equal("Jane Doe", form.LicenseName);
            Assert.Equal("ABC-123", form.LicenseKey);
        }
    }

    [Fact]
    public void BuyFailureShowsErrorCaptionedWithProgramTitle()
    {
        using (FirstRunForm form = new FirstRunForm(true))
        using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
        {
            form.Show();
            string caption = null;
            timer.Interval = 200;
            // PerformClick blocks while the error window runs its own message loop, which still
            // fires this timer; it records the first other open form's caption and closes it so
            // the click returns. If none appears, caption stays null and the assert fails.
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open != form)
                    {
                        caption = open.Text;
                        open.Close();
                        break;
                    }
                }
            };
            timer.Start();
            Find<Button>(form, "buyButton").PerformClick();
            // Stopped before asserting, so it cannot close later forms.
            timer.Stop();

            Assert.Equal("MC & iTunes Synchronizer", caption);
        }
    }

    [Fact]
    public void ClosingDuringCountdownStopsItWithoutContinue()
    {
        // No using block: the test checks that Close alone disposes the shown form.
        FirstRunForm form = new FirstRunForm(false);
        form.Show();
        Button button = Find<Button>(form, "continueButton");
        PumpUntil(() => button.Text == "Continue (5)", 5);
        form.Close();

        // past the countdown's end: a thread still running would Invoke on the closed form
        PumpUntil(() => false, 6);
        Assert.True(form.IsDisposed);
        Assert.False(form.ClickedContinue);
    }
}
