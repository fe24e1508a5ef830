using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorraBex.Tests
{
    /// <summary>
    /// Each test starts with an empty program data folder and runs the real main window on the
    /// shared STA thread, started and shown as Main does.
    /// </summary>
    public abstract class UiTest : IDisposable
    {
        private static readonly string DataRoot = Path.Combine(Path.GetTempPath(), "dorrabex-tests-" + Process.GetCurrentProcess().Id);
        protected readonly string Files;

        /// <summary>
        /// The per-user data folder (XDG_DATA_HOME under Mono) is set once, before anything draws:
        /// fontconfig reads it and aborts Mono if it changes under it. The UI thread starts only
        /// after that, so no thread reads the environment while it changes.
        /// </summary>
        static UiTest()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataRoot);
            UiThread = StartUiThread();
        }

        protected UiTest()
        {
            string programData = Path.Combine(DataRoot, "DorraBex");
            if (Directory.Exists(programData))
            {
                Directory.Delete(programData, true);
            }

            Files = Path.Combine(Path.GetTempPath(), "dorrabex-files-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Files);
        }

        protected string DatabasePath
        {
            get { return DatabaseLocation.GetDatabasePath(); }
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Files, true);
            }
            catch (IOException)
            {
            }
        }

        private static readonly System.Collections.Concurrent.BlockingCollection<Action> UiWork = new System.Collections.Concurrent.BlockingCollection<Action>();
        private static readonly Thread UiThread;

        /// <summary>
        /// All tests share one STA thread, as the program has one main thread: Mono's WinForms
        /// synchronization context marshals through a control made on the first thread that
        /// installs it.
        /// </summary>
        private static Thread StartUiThread()
        {
            Thread thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (Action work in UiWork.GetConsumingEnumerable())
                {
                    work();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }

        private static bool uiThreadStuck;

        protected static void OnUiThread(Action body)
        {
            Assert.False(uiThreadStuck, "An earlier test left the UI thread stuck.");
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                UiWork.Add(() =>
                {
                    try
                    {
                        body();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                if (!done.Wait(TimeSpan.FromSeconds(100)))
                {
                    uiThreadStuck = true;
                    Assert.Fail("The UI thread did not finish; open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f =>
                        f.GetType().Name + " '" + f.Text + "' " + (f.GetType().Name == "MessageBoxForm" ? (string)Field(f, "msgbox_text") : string.Empty))));
                }
            }

            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>Makes the database with the program's own schema.</summary>
        protected void EnsureDatabase()
        {
            if (File.Exists(DatabasePath))
            {
                return;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
            SQLiteConnection.CreateFile(DatabasePath);
            using (SQLiteConnection connection = new SQLiteConnection(DatabaseLocation.GetDatabaseConnectionString()))
            {
                connection.Open();
                Call(typeof(Form1), "CreateDatabaseSchema", connection);
            }
        }

        /// <summary>
        /// Starts the program's main window, waits for its startup, runs body and closes it. The
        /// database is made first unless the test is of the first start.
        /// </summary>
        protected void WithMainWindow(Action<Form1> body, bool firstStart = false)
        {
            if (!firstStart)
            {
                EnsureDatabase();
            }

            OnUiThread(() =>
            {
                Form1 form = new Form1(new string[0]);
                try
                {
                    form.Show();
                    WaitUntil(() => (bool)Field(form, "mStartupInitialized") && !Application.OpenForms.OfType<LoadingForm>().Any() && form.dgvSingers.Rows.Count > 0);
                    body(form);
                }
                finally
                {
                    form.Close();
                    Pump(200);
                }
            });
        }

        protected static void WaitUntil(Func<bool> condition, int timeoutMs = 15000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < timeoutMs, "Timed out waiting.");
                Application.DoEvents();
                Thread.Sleep(25);
            }
        }

        protected static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        internal static object Field(object target, string name)
        {
            return FindField(target.GetType(), name).GetValue(target);
        }

        internal static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo method = null;
            for (Type t = type; method == null && t != null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            }

            Assert.NotNull(method);
            try
            {
                return method.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return field;
                }
            }

            throw new MissingFieldException(type.Name, name);
        }

        /// <summary>Runs a trigger that opens dialogs, then waits until the script has answered them all.</summary>
        protected static DialogScript Drive(DialogScript script, Action trigger)
        {
            using (script)
            {
                trigger();
                WaitUntil(() => script.Done, 90000);
                Pump(300);
                Assert.True(script.Failure == null, script.Failure);
            }

            return script;
        }

        /// <summary>Raises a control's event as Windows Forms would, through its protected On method.</summary>
        internal static void Raise(Control control, string onMethod, EventArgs args)
        {
            Call(control, onMethod, args);
        }

        /// <summary>
        /// A CD+G file: packet 0 loads the colours (0 blue, 1 red), packet 1 clears the screen to
        /// blue, and packet tilePacket draws a solid red tile at row 5, column 10 (x 60-65, y 60-71).
        /// </summary>
        protected static void WriteCdg(string path, int packets, int tilePacket)
        {
            byte[] data = new byte[packets * 24];
            data[0] = 0x09;
            data[1] = 30;
            data[4] = 0x00;
            data[5] = 0x0F;
            data[6] = 0x3C;
            data[7] = 0x00;
            data[24] = 0x09;
            data[25] = 1;
            data[28] = 0;
            int tile = tilePacket * 24;
            data[tile] = 0x09;
            data[tile + 1] = 6;
            data[tile + 4] = 0;
            data[tile + 5] = 1;
            data[tile + 6] = 5;
            data[tile + 7] = 10;
            for (int i = 0; i < 12; i++)
            {
                data[tile + 8 + i] = 0x3F;
            }

            File.WriteAllBytes(path, data);
        }

        /// <summary>The colour the main video window shows at a point of the CD+G screen.</summary>
        protected static System.Drawing.Color MainVideoPixel(Form1 form, int x, int y)
        {
            Form window = (Form)Field(Field(form, "mVideoWindow"), "window");
            PictureBox picture = (PictureBox)Field(window, "cdgPictureBox");
            return (System.Drawing.Color)window.Invoke(new Func<System.Drawing.Color>(() =>
                picture.Image == null ? System.Drawing.Color.Empty : ((System.Drawing.Bitmap)picture.Image).GetPixel(x, y)));
        }

        protected static void DropFiles(Form1 form, params string[] paths)
        {
            DataObject data = new DataObject(DataFormats.FileDrop, paths);
            Raise(form.dgvSongQueue, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        protected static string[] QueueColumn(Form1 form, int column)
        {
            return form.dgvSongQueue.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();
        }

        protected static string[] LibraryColumn(Form1 form, int column)
        {
            return form.dgvSongLibrary.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();
        }

        /// <summary>A port on 127.0.0.1 that nothing listens on.</summary>
        protected static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        protected void AddLibrarySong(string discId, string artist, string song, string location)
        {
            Scalar("INSERT INTO karaoke(discid, artist, song, location) VALUES(@p0, @p1, @p2, @p3)", discId, artist, song, location);
        }

        protected static T FindControl<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T;
                if (found != null && match(found))
                {
                    return found;
                }

                found = FindControl(child, match);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        protected object Scalar(string sql, params object[] parameters)
        {
            using (SQLiteConnection connection = new SQLiteConnection(DatabaseLocation.GetDatabaseConnectionString()))
            using (SQLiteCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                for (int i = 0; i < parameters.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, parameters[i]);
                }

                return command.ExecuteScalar();
            }
        }
    }

    /// <summary>
    /// Answers the dialogs a handler opens, in order: each step waits for an open form it accepts
    /// and acts on it. A WinForms timer on the UI thread runs inside the dialogs' modal loops; the
    /// actions are posted, so one that opens another modal dialog does not hold up the next step.
    /// </summary>
    public sealed class DialogScript : IDisposable
    {
        private readonly Queue<Func<Form, bool>> steps = new Queue<Func<Form, bool>>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        public readonly List<string> Messages = new List<string>();

        private readonly Stopwatch sinceLastStep = Stopwatch.StartNew();

        /// <summary>Set when a step found no form to act on for 60 s; the dialogs are then closed.</summary>
        public string Failure;

        public DialogScript()
        {
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                List<Form> open = Application.OpenForms.Cast<Form>().Reverse().ToList();
                foreach (Form form in open)
                {
                    // The minute's reminder that the copy is unregistered is closed as a user would.
                    if (form.GetType().Name == "MessageBoxForm" && form.Text == "Unregistered Software" && form.Visible)
                    {
                        form.BeginInvoke(new Action(form.Close));
                        return;
                    }

                    if (steps.Count > 0 && form.Visible && form.IsHandleCreated && steps.Peek()(form))
                    {
                        steps.Dequeue();
                        sinceLastStep.Restart();
                        return;
                    }
                }

                if (steps.Count > 0 && sinceLastStep.ElapsedMilliseconds > 60000)
                {
                    Failure = "No step matched; open: " + string.Join(", ", open.Select(f => f.GetType().Name + " '" + f.Text + "'"));
                    steps.Clear();
                    foreach (Form form in open.Where(f => f.Modal))
                    {
                        form.Close();
                    }
                }
            };
            timer.Start();
        }

        public bool Done
        {
            get { return steps.Count == 0; }
        }

        public DialogScript On<T>(Action<T> action) where T : Form
        {
            steps.Enqueue(form =>
            {
                T typed = form as T;
                if (typed == null)
                {
                    return false;
                }

                form.BeginInvoke(new Action(() => action(typed)));
                return true;
            });
            return this;
        }

        /// <summary>
        /// Records the next message box's text and presses its button with the given text, or
        /// closes it when none is given.
        /// </summary>
        public DialogScript Message(string button = null)
        {
            steps.Enqueue(form =>
            {
                if (form.GetType().Name != "MessageBoxForm")
                {
                    return false;
                }

                Messages.Add((string)UiTest.Field(form, "msgbox_text"));
                Action answer = button == null
                    ? (Action)form.Close
                    : form.Controls.OfType<Button>().First(b => b.Text.Replace("&", string.Empty) == button).PerformClick;
                form.BeginInvoke(answer);
                return true;
            });
            return this;
        }

        /// <summary>Clicks a button of the next open form of type T, found by its field name.</summary>
        public DialogScript Click<T>(string buttonField) where T : Form
        {
            // OnClick, since PerformClick does nothing for a button on a tab page not shown.
            return On<T>(form => UiTest.Raise((Button)UiTest.Field(form, buttonField), "OnClick", EventArgs.Empty));
        }

        /// <summary>Types a path into the next open or save file dialog and confirms it.</summary>
        public DialogScript File(string path)
        {
            // Mono's file dialog opens in the last folder it saved in ~/.mono/mwf_config and
            // stalls when that folder is gone, as the tests' temporary folders are.
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig")
                .GetMethod("RemoveClassValue", BindingFlags.Static | BindingFlags.Public)
                .Invoke(null, new object[] { "FileDialog", "LastFolder" });
            steps.Enqueue(form =>
            {
                if (form.GetType().Name != "DialogForm" || !(UiTest.Field(form, "owner") is FileDialog))
                {
                    return false;
                }

                object dialog = UiTest.Field(form, "owner");
                form.BeginInvoke(new Action(() =>
                {
                    ((ComboBox)UiTest.Field(dialog, "fileNameComboBox")).Text = path;
                    ((Button)UiTest.Field(dialog, "openSaveButton")).PerformClick();
                }));
                return true;
            });
            return this;
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
