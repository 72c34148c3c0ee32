using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace NorvaLia.WM6.Tests
{
    /// <summary>
    /// Starts the API stand-in (stubs/server) and points the program's requests at it as their
    /// proxy, and runs one UI thread with a message loop, on which every form is built, as in the
    /// program, so that the forms' Invoke calls from their worker threads are served.
    /// </summary>
    public class Ui : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly int Port;
        public readonly List<string> ServerLog = new List<string>();
        private readonly Process server;
        private Control invoker;

        public Ui()
        {
            server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Root, "stubs", "server", "server.py") + "\"")
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            });
            server.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (ServerLog) ServerLog.Add(e.Data); };
            server.BeginErrorReadLine();
            Port = int.Parse(server.StandardOutput.ReadLine());
            UseProxy(Port);
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                invoker = new Control();
                invoker.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
        }

        private HomeForm home;

        /// <summary>The home screen, built and shown as Program.Main does.</summary>
        public HomeForm Home()
        {
            if (home == null)
            {
                home = Run(() => HomeForm.sf);
                Run(() => home.Show());
            }
            return home;
        }

        public static void UseProxy(int port)
        {
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
        }

        /// <summary>Runs f on the UI thread.</summary>
        public T Run<T>(Func<T> f)
        {
            return (T)invoker.Invoke(f);
        }

        public void Run(Action a)
        {
            invoker.Invoke(a);
        }

        /// <summary>Waits, up to 20 s, until the condition, read on the UI thread, holds.</summary>
        public void WaitFor(Func<bool> condition, string what)
        {
            var clock = Stopwatch.StartNew();
            while (!Run(condition))
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(20), "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        /// <summary>A tap: the control raises Click as it does when the screen is touched.</summary>
        public void Tap(Control control)
        {
            Run(() => Click(control));
        }

        private static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>Taps a control that opens a dialog, and closes the dialog; returns the dialog.</summary>
        public Form TapToDialog(Control control)
        {
            return OpenDialog(() => Click(control));
        }

        /// <summary>Runs open on the UI thread, where it opens a dialog, and closes the dialog; returns the dialog.</summary>
        public Form OpenDialog(Action open)
        {
            Form opened = null;
            invoker.BeginInvoke(open);
            WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => f.Modal), "a dialog");
            Run(() => { opened = Application.OpenForms.Cast<Form>().Last(f => f.Modal); opened.Close(); });
            WaitFor(() => !Application.OpenForms.Cast<Form>().Any(f => f.Modal), "the dialog to close");
            return opened;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static List<T> All<T>(Control parent) where T : Control
        {
            var found = new List<T>();
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                {
                    found.Add((T)child);
                }
                found.AddRange(All<T>(child));
            }
            return found;
        }

        public void Dispose()
        {
            // The home screen's clock thread ends with an Invoke 15 s after the start.
            if (home != null)
            {
                WaitFor(() => Field<MenuItem>(home, "menuItemExit").Enabled, "the exit menu");
            }
            server.Kill();
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "server", "server.py")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }
    }

    [CollectionDefinition("ui")]
    public class UiCollection : ICollectionFixture<Ui>
    {
    }
}
