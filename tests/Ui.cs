/*
 * Hosts every UI test on one background STA thread running a message loop, and acts as the user
 * there. Run marshals a test body onto that thread, catches its failure and closes all forms
 * afterwards. A 50 ms timer on the same thread answers the registration dialog, file dialogs,
 * registered dialog handlers and message boxes from static queues and flags that tests fill
 * beforehand. NewUser resets those queues together with the application's static state, and Start
 * builds and shows the main window on top of it. Field and Call reach private members by
 * reflection, searching base types as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;
using Caltalix.Windows.UI;
using Caltalix.Windows.UI.Support;

namespace Caltalix.Tests
{
    // Runs the tests' UI on one thread, as a user meets it: the registration dialog and message boxes
    // are answered as a user would answer them, and their texts are kept.
    public static class Ui
    {
        /// <summary>
        /// Created on the UI thread, so Invoke and BeginInvoke on it run code there; null until the
        /// first Run.
        /// </summary>
        private static Control dispatcher;
        /// <summary>
        /// True from the moment a click is queued until it runs, so timer ticks in between do not
        /// answer the same dialog again.
        /// </summary>
        private static bool clicking;
        private static readonly List<string> messages = new List<string>();
        private static readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        private static readonly Queue<string> files = new Queue<string>();

        // What the user does in a dialog of that type, by the type's name
        public static readonly Dictionary<string, Action<Form>> Dialogs = new Dictionary<string, Action<Form>>();

        // What the user does in the registration dialog: press Evaluate, or type a key and press Register, then Close
        public static string LicenceKey;
        /// <summary>
        /// Used by the registration answer only when no key is set; NewUser sets it back to true.
        /// </summary>
        public static bool PressEvaluate = true;
        /// <summary>
        /// Whether the Evaluate button was enabled the last time the registration dialog was
        /// answered.
        /// </summary>
        public static bool EvaluateWasOffered;

        // The texts of the message boxes shown, caption then message
        public static List<string> Messages { get { return messages; } }

        /// <summary>
        /// Results are taken in order, one per message box; a box shown while the queue is empty
        /// gets OK.
        /// </summary>
        public static void Answer(params DialogResult[] results)
        {
            foreach (DialogResult result in results)
            {
                answers.Enqueue(result);
            }
        }

        // The file to choose in the next open or save dialog
        public static void ChooseFile(string filepath)
        {
            files.Enqueue(filepath);
        }

        /// <summary>
        /// The thread starts on the first call and lives as long as the process; later calls reuse
        /// it.
        /// </summary>
        public static void Run(Action body)
        {
            if (dispatcher == null)
            {
                // The event holds the caller until the dispatcher has a handle, which Invoke
                // needs.
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread thread = new Thread(delegate()
                {
                    dispatcher = new Control();
                    dispatcher.CreateControl();
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                    timer.Interval = 50;
                    timer.Tick += delegate { AnswerDialogs(); };
                    timer.Start();
                    ready.Set();
                    Application.Run();
                });
                thread.IsBackground = true;
                // STA, as Windows Forms and its dialogs require.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
            }
            Exception failure = null;
            // Invoke blocks until the body has run on the UI thread; an exception is caught there
            // and rethrown, wrapped, on the calling thread below, so the test fails with its
            // message.
            dispatcher.Invoke(new MethodInvoker(delegate
            {
                try
                {
                    body();
                }
                catch (Exception exception)
                {
                    failure = exception;
                }
                finally
                {
                    // In finally so a failing test still leaves no forms behind for the next one.
                    CloseOpenWindows();
                }
            }));
            if (failure != null)
            {
                throw new Exception(failure.Message, failure);
            }
        }

        // A new user: a fresh application-data folder and the default settings
        public static void NewUser()
        {
            // A unique folder for each call, so no test sees another's settings.
            string home = Path.Combine(Path.GetTempPath(), "uc-probe-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            Settings.Instance = new Settings();
            Registration.CloseApplication = false;
            // Static application state that would otherwise carry over from the previous test.
            MdiWindow.LastComponentWithFocus = null;
            CommandCache.Instance.ClearCommands();
            messages.Clear();
            answers.Clear();
            files.Clear();
            Dialogs.Clear();
            LicenceKey = null;
            PressEvaluate = true;
        }

        // Starts the program as Program.Main does, as a new user who presses Evaluate
        public static MainWindow Start()
        {
            NewUser();
            MainWindow mainWindow = new MainWindow();
            mainWindow.Size = new System.Drawing.Size(1200, 900);
            mainWindow.Show();
            Pump(300);
            return mainWindow;
        }

        /// <summary>
        /// The do-while processes events at least once, even for 0 ms.
        /// </summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            while (DateTime.Now < end);
        }

        // Pumps until the condition holds (or the time is up)
        public static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end)
            {
                Pump(20);
            }
            // Checked once more, so the result is true if the condition holds at the deadline.
            return condition();
        }

        public static T Field<T>(object target, string name)
        {
            // GetField with NonPublic does not see private fields of base classes, so each base
            // type is searched in turn.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static object Call(object target, string name, params object[] arguments)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // Only the name and the argument count are matched and the first such method
                    // wins, so overloads with the same count are not told apart.
                    if (method.Name == name && method.GetParameters().Length == arguments.Length)
                    {
                        try
                        {
                            return method.Invoke(method.IsStatic ? null : target, arguments);
                        }
                        catch (TargetInvocationException exception)
                        {
                            // Unwrapped so the caller sees the method's own exception rather than
                            // the reflection wrapper.
                            throw exception.InnerException;
                        }
                    }
                }
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        private static void AnswerDialogs()
        {
            if (clicking)
            {
                return;
            }
            // Copied first because clicking or closing forms may change OpenForms during the loop.
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (form is Registration && form.Visible)
                {
                    Control evaluate = form.Controls["btnEvaluate"];
                    EvaluateWasOffered = evaluate.Enabled;
                    if (LicenceKey != null)
                    {
                        form.Controls["tbKey"].Text = LicenceKey;
                        // Cleared so the key is entered once; if the dialog comes back, Evaluate
                        // or Close is chosen instead.
                        LicenceKey = null;
                        Click(form.Controls["btnRegister"]);
                    }
                    else if (PressEvaluate && evaluate.Enabled)
                    {
                        Click(evaluate);
                    }
                    else
                    {
                        Click(form.Controls["btnClose"]);
                    }
                }
                else if (form.GetType().Name == "DialogForm" && form.Visible)
                {
                    // Types the file's name and presses Open (or Save)
                    FileDialog fileDialog = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form) as FileDialog;
                    // Leaves the dialog open when no file has been queued.
                    if (fileDialog != null && files.Count > 0)
                    {
                        Field<ComboBox>(fileDialog, "fileNameComboBox").Text = files.Dequeue();
                        Click(Field<Button>(fileDialog, "openSaveButton"));
                    }
                }
                else if (Dialogs.ContainsKey(form.GetType().Name) && form.Visible)
                {
                    Action<Form> dialog = Dialogs[form.GetType().Name];
                    // Removed before it runs, so the handler acts once; BeginInvoke runs it after
                    // the tick returns, so it may itself open dialogs that the timer then answers.
                    Dialogs.Remove(form.GetType().Name);
                    dispatcher.BeginInvoke(new MethodInvoker(delegate { dialog(form); }));
                }
                else if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    // Stored as caption, colon, message; the message is read from a private field
                    // and left empty when that field does not exist.
                    messages.Add(form.Text + ": " + (text != null ? text.GetValue(form) : string.Empty));
                    // Setting DialogResult on a modal form closes it with that result.
                    form.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
                }
            }
        }

        // Clicks after the timer's tick has returned, so that the dialogs the click opens get answered too
        private static void Click(Control button)
        {
            clicking = true;
            dispatcher.BeginInvoke(new MethodInvoker(delegate
            {
                // Reset before PerformClick because the click may show a modal dialog whose own
                // loop must let the timer answer it.
                clicking = false;
                ((Button)button).PerformClick();
            }));
        }

        private static void CloseOpenWindows()
        {
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                MainWindow mainWindow = form as MainWindow;
                if (mainWindow != null)
                {
                    // Old answers are dropped and No is queued for a question the main window may
                    // ask while closing.
                    answers.Clear();
                    Answer(DialogResult.No);
                    mainWindow.Close();
                }
                // Every form, the main window included, is disposed.
                form.Dispose();
            }
            // Lets the closing messages be processed before the next test.
            Pump(50);
        }
    }
}
