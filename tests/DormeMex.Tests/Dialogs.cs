using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Answers the next modal dialog as a user would, once it shows.</summary>
static class Dialogs
{
    public static void Answer(Func<Form, bool> answer)
    {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                if (form.Modal && answer(form))
                {
                    timer.Stop();
                    return;
                }
        };
        timer.Start();
    }

    public static IEnumerable<Control> All(Control control)
    {
        foreach (Control child in control.Controls)
        {
            yield return child;
            foreach (var grandchild in All(child))
                yield return grandchild;
        }
    }

    /// <summary>Presses the dialog's button with the text.</summary>
    public static bool Press(Form form, string button)
    {
        All(form).OfType<Button>().First(b => b.Text == button).PerformClick();
        return true;
    }

    /// <summary>Types the path into a file dialog and presses its button.</summary>
    public static void AnswerFile(string path, string button)
    {
        Answer(form =>
        {
            var name = All(form).OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).Skip(1).FirstOrDefault();
            if (name == null)
                return false;
            name.Text = path;
            return Press(form, button);
        });
    }
}
