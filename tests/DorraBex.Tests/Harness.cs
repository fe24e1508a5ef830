using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorraBex.Tests
{
    /// <summary>
    /// Each test gets its own per-user data folder (XDG_DATA_HOME under Mono) and runs the real
    /// main window on an STA thread, started and shown as Main does.
    /// </summary>
    public abstract class UiTest : IDisposable
    {
        protected readonly string DataFolder;
        protected readonly string Files;

        /// <summary>
        /// Fontconfig reads XDG_DATA_HOME when it first starts and aborts Mono if that folder then
        /// changes under it, so it is started on the real one before any test moves it.
        /// </summary>
        static UiTest()
        {
            TextRenderer.MeasureText("DorraBex", new System.Drawing.Font("Segoe UI", 9F));
        }

        protected UiTest()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "dorrabex-tests-" + Guid.NewGuid().ToString("N"));
            Files = Path.Combine(DataFolder, "files");
            Directory.CreateDirectory(Files);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
        }

        protected string DatabasePath
        {
            get { return DatabaseLocation.GetDatabasePath(); }
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(DataFolder, true);
            }
            catch (IOException)
            {
            }
        }

        protected static void OnUiThread(Action body)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    body();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromMinutes(3)), "The UI thread did not finish.");
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>Starts the program's main window, waits for its startup, runs body and closes it.</summary>
        protected void WithMainWindow(Action<Form1> body)
        {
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
                Thread.Sleep(10);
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

        protected static object Field(object target, string name)
        {
            return FindField(target.GetType(), name).GetValue(target);
        }

        protected static object Call(object target, string name, params object[] args)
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

        /// <summary>The text of an open message box (Mono's MessageBoxForm keeps it in msgbox_text).</summary>
        protected static string MessageBoxText(Form form)
        {
            return form.GetType().Name == "MessageBoxForm" ? (string)Field(form, "msgbox_text") : null;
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
    /// and acts on it. A WinForms timer on the UI thread runs inside the dialogs' modal loops.
    /// </summary>
    public sealed class DialogScript : IDisposable
    {
        private readonly Queue<Func<Form, bool>> steps = new Queue<Func<Form, bool>>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        public readonly List<string> Messages = new List<string>();

        public DialogScript()
        {
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
                {
                    if (steps.Count > 0 && form.Visible && steps.Peek()(form))
                    {
                        steps.Dequeue();
                        break;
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

                action(typed);
                return true;
            });
            return this;
        }

        /// <summary>Records the next message box's text and closes it with its default button.</summary>
        public DialogScript Message()
        {
            steps.Enqueue(form =>
            {
                if (form.GetType().Name != "MessageBoxForm")
                {
                    return false;
                }

                Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                form.Close();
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
