// The app's message loop runs on its own thread; under Mono, forms of other tests pumped at the
// same time miss their events, so the test collections run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.App
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using DeviceMonitor;
    using Microsoft.Win32;
    using Torrora.Media.Sync;
    using Torrora.UI.MediaSync;
    using Torrora.UI.MediaSync.Views;
    using Xunit;

    [CollectionDefinition("App", DisableParallelization = true)]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    /// <summary>
    /// Starts the media sync app once, as Program.Main does (application context, main controller,
    /// message loop on an STA thread), against a device stand-in folder; devices are attached by
    /// writing device folders. The saved display language is French.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        private const string SettingsKey = @"SOFTWARE\ZalroLia\GallaVia Media Sync\Settings";
        private readonly Thread _ui;
        private MediaSyncApplicationContext _context;

        public AppFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "app-devices-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable(FolderDeviceMonitor.RootVariable, Root);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
            {
                key.SetValue("Preferred Language", "1036");
            }

            ManualResetEvent started = new ManualResetEvent(false);
            _ui = new Thread(() =>
            {
                MusicSyncAppOptions options = new MusicSyncAppOptions();
                options.Freeze();
                _context = new MediaSyncApplicationContext();
                _context.Options = options;
                System.Windows.Forms.Application.ThreadException += (sender, e) => Errors.Add(e.Exception.ToString());
                bool run = _context.InitContext();
                started.Set();
                if (run)
                {
                    System.Windows.Forms.Application.Run(_context);
                }
            });
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.IsBackground = true;
            _ui.Start();
            Assert.True(started.WaitOne(60000), "the app did not start");
            Form = (MainForm)Field(MediaSyncApplicationContext.MainController, "_view");
        }

        public readonly List<string> Errors = new List<string>();

        public string Root { get; private set; }

        public MainForm Form { get; private set; }

        public IBBMusicSyncAPI Api
        {
            get { return BBMusicSyncAPI.Instance; }
        }

        public void Dispose()
        {
            Ui(() => Form.Close());
            _ui.Join(10000);
            MediaSyncApplicationContext.MainController.Dispose();
            Thread.Sleep(300);
            Directory.Delete(Root, true);
        }

        /// <summary>Writes a device folder; the stand-in attaches it.</summary>
        public void AddDevice(string name, uint pin, params string[] lines)
        {
            Tests.Media.DeviceConnectionTests.WriteDevice(Path.Combine(Root, name), pin, new[] { "model=9700", "capacity.internal=64M", "capacity.card=1G" }.Concat(lines));
        }

        /// <summary>
        /// Removes a device folder and gives the app time to show the connect prompt again (tests
        /// call it when they end, also after a failure, so it does not fail itself).
        /// </summary>
        public void RemoveDevice(string name)
        {
            Directory.Delete(Path.Combine(Root, name), true);
            DateTime end = DateTime.Now.AddSeconds(30);
            while (DateTime.Now < end && Ui(() => Form.Text) != Torrora.UI.MediaSync.Resources.Language.MediaSyncTitle)
            {
                Thread.Sleep(100);
            }
        }

        public T Ui<T>(Func<T> call)
        {
            return (T)Form.Invoke(call);
        }

        public void Ui(Action call)
        {
            Form.Invoke(call);
        }

        public void WaitFor(Func<bool> condition, string what)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting for " + what + " " + string.Join(Environment.NewLine, Errors.ToArray()));
                Thread.Sleep(100);
            }
        }

        /// <summary>Waits for a modal dialog of the app and returns it.</summary>
        public T WaitForDialog<T>() where T : Form
        {
            T dialog = null;
            WaitFor(() => (dialog = Ui(() => System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible))) != null, typeof(T).Name);
            return dialog;
        }

        /// <summary>The texts of every visible control of the main form.</summary>
        public List<string> VisibleTexts()
        {
            return Ui(() =>
            {
                List<string> texts = new List<string>();
                Collect(Form, texts);
                return texts;
            });
        }

        /// <summary>Finds the first visible control of a type in the main form.</summary>
        public T Find<T>() where T : Control
        {
            return Ui(() => Descendants(Form).OfType<T>().FirstOrDefault(c => c.Visible));
        }

        /// <summary>
        /// Clicks a button as the user does, without waiting (a click may open a modal dialog). The
        /// gloss buttons are not selectable, so PerformClick would ignore them.
        /// </summary>
        public void Click(Control button)
        {
            MethodInfo onClick = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
            Form.BeginInvoke((Action)(() =>
            {
                try
                {
                    onClick.Invoke(button, new object[] { EventArgs.Empty });
                }
                catch (TargetInvocationException e)
                {
                    Errors.Add(e.InnerException.ToString());
                }
            }));
        }

        public static object Field(object target, string name)
        {
            Type type = target.GetType();
            while (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
            {
                type = type.BaseType;
            }
            return type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control inner in Descendants(child))
                {
                    yield return inner;
                }
            }
        }

        private static void Collect(Control control, List<string> texts)
        {
            foreach (Control child in control.Controls)
            {
                if (child.Visible)
                {
                    texts.Add(child.Text);
                    Collect(child, texts);
                }
            }
        }
    }
}
