using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests.Setup
{
    /// <summary>
    /// Entry point of Tests.exe when a wizard test starts it as its own process in a media folder:
    /// runs Setup's Main there, as Setup.exe does, while a second thread acts as the user on the
    /// open windows, one argument (step) at a time, and prints what it sees.
    /// Steps: <c>panel:NAME</c> waits until the wizard shows that panel alone; <c>click:NAME|TEXT</c> clicks a button;
    /// <c>message</c> waits for a message box and prints its text; <c>select:COMBO=ITEM</c>;
    /// <c>tick:CHECKBOX=True|False</c>; <c>folder:PATH</c> picks a folder in the open folder dialog;
    /// <c>file:FILE</c> waits for a file; <c>feed:FILE</c> writes to a pipe; <c>text:NAME[=START]</c> prints a
    /// control's text (once it starts so); <c>items:COMBO</c> a combo box's items. A control is found by its name, type name or text.
    /// A first step <c>second</c> makes this Setup the second one: another thread holds the setup mutex first.
    /// </summary>
    internal static class WizardDriver
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        [STAThread]
        private static void Main(string[] steps)
        {
            if (steps.Length > 0 && steps[0] == "second")
            {
                string name = (string)typeof(global::SetupDll.SetupApp).GetField("_mutexName", Any).GetValue(null);
                ManualResetEvent held = new ManualResetEvent(false);
                new Thread(() => { new Mutex(true, name); held.Set(); Thread.Sleep(Timeout.Infinite); }) { IsBackground = true }.Start();
                held.WaitOne();
                steps = steps.Skip(1).ToArray();
            }
            Thread user = new Thread(() => Act(steps));
            user.IsBackground = true;
            user.Start();
            typeof(global::Setup.SetupMain).GetMethod("Main", Any).Invoke(null, new object[] { new string[0] });
            Console.WriteLine("exit");
        }

        private static void Act(string[] steps)
        {
            foreach (string step in steps)
            {
                string verb = step.Split(':')[0];
                string arg = step.Substring(verb.Length).TrimStart(':');
                string name = arg.Split('=')[0];
                string value = arg.Substring(name.Length).TrimStart('=');
                Console.WriteLine(Wait(step, form => Do(form, verb, name, value)));
            }
        }

        /// <summary>Retries a step on the topmost window until it succeeds (gives a line to print).</summary>
        private static string Wait(string step, Func<Form, string> attempt)
        {
            for (int i = 0; i < 600; i++)
            {
                // As for the user, only the topmost window takes the step: a window behind a modal
                // one would act inside that window's loop, before its result is handled.
                string seen = null;
                try
                {
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    seen = form == null ? null : (string)form.Invoke((Func<string>)(() => attempt(form)));
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
                if (seen != null)
                {
                    return seen;
                }
                Thread.Sleep(100);
            }
            Console.WriteLine("timeout " + step + " " + string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + ":" + f.Text + ":" + string.Join("|", All(f).Select(c => c.Text)))));
            Environment.Exit(3);
            return null;
        }

        private static Control Named(Form form, string name)
        {
            return All(form).FirstOrDefault(c => c.Visible && (c.Name == name || c.GetType().Name == name || c.Text.Replace("&", "") == name));
        }

        private static Control[] All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))).ToArray();
        }

        private static string Do(Form form, string verb, string name, string value)
        {
            Control control = Named(form, name);
            switch (verb)
            {
                case "panel":
                    // The one panel showing: the welcome panel starts out visible beneath the init panel.
                    string[] shown = form.Controls.OfType<UserControl>().Where(c => c.Visible).Select(c => c.Name).ToArray();
                    return shown.Length == 1 && shown[0] == name ? "panel " + name : null;
                case "message":
                    FieldInfo text = form.GetType().GetField("msgbox_text", Any);
                    return text == null ? null : "message " + text.GetValue(form);
                case "click":
                    if ((control is Button || control is RadioButton) && control.Enabled)
                    {
                        // Later: the click may open a modal window, which would hold this call.
                        MethodInvoker click = control is Button ? (MethodInvoker)((Button)control).PerformClick : ((RadioButton)control).PerformClick;
                        form.BeginInvoke((MethodInvoker)delegate
                        {
                            try
                            {
                                click();
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine("exception " + e);
                            }
                        });
                        return "clicked " + name;
                    }
                    return null;
                case "select":
                    ComboBox combo = control as ComboBox;
                    if (combo == null || !combo.Items.Contains(value))
                    {
                        return null;
                    }
                    combo.SelectedItem = value;
                    return "selected " + value;
                case "tick":
                    if (control == null)
                    {
                        return null;
                    }
                    ((CheckBox)control).Checked = bool.Parse(value);
                    return "ticked " + name + "=" + value;
                case "folder":
                    TreeView tree = All(form).OfType<TreeView>().FirstOrDefault();
                    if (tree == null)
                    {
                        return null;
                    }
                    // As the user does: open My Computer, its disk and each folder down to the one wanted.
                    TreeNode node = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "My Computer");
                    foreach (string part in new[] { "" }.Concat(name.Split('/').Skip(1)))
                    {
                        node.Expand();
                        node = node.Nodes.Cast<TreeNode>().First(n => part == "" ? n.Tag.ToString() == "/" : n.Text == part);
                    }
                    tree.SelectedNode = node;
                    return "folder " + name;
                case "file":
                    return System.IO.File.Exists(name) ? "file " + name : null;
                case "feed":
                    // Lets a package file that is a pipe be read to its end; the reader may close it
                    // before the write ends.
                    try
                    {
                        System.IO.File.WriteAllText(name, "data");
                    }
                    catch (System.IO.IOException)
                    {
                    }
                    return "fed " + name;
                case "items":
                    ComboBox list = control as ComboBox;
                    return list == null ? null : "items " + string.Join("|", list.Items.Cast<object>());
                case "text":
                    return control == null || control.Text == "" || !control.Text.StartsWith(value) ? null : "text " + name + "=" + control.Text;
            }
            throw new ArgumentException(verb);
        }
    }
}
