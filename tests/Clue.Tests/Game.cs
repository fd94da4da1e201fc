using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Clue_CS2022;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Clue.Tests
{
    /// <summary>
    /// Drives the real main window as Main builds it. Every form and timer lives on one UI thread,
    /// because the game's event controller keeps one static timer for the whole process.
    /// </summary>
    public static class Game
    {
        static Thread thrUI;
        static readonly AutoResetEvent evtWork = new AutoResetEvent(false);
        static Action actWork;
        static Exception excWork;
        static readonly ManualResetEvent evtDone = new ManualResetEvent(false);

        public static formClue_2022 Form;

        /// <summary>Runs the action on the UI thread and rethrows what it threw.</summary>
        public static void Run(Action act)
        {
            if (thrUI == null)
            {
                thrUI = new Thread(() =>
                {
                    while (true)
                    {
                        evtWork.WaitOne();
                        try { actWork(); } catch (Exception ex) { excWork = ex; }
                        evtDone.Set();
                    }
                }) { IsBackground = true };
                thrUI.SetApartmentState(ApartmentState.STA);
                thrUI.Start();
            }
            excWork = null;
            evtDone.Reset();
            actWork = act;
            evtWork.Set();
            evtDone.WaitOne();
            if (excWork != null)
                throw new Exception("on the UI thread", excWork);
        }

        /// <summary>A new main window, initialised by its own Init ticket, at the introduction.</summary>
        public static formClue_2022 Start()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            if (Form != null && !Form.IsDisposed)
                Form.Close();
            // The event controller's ticket list is static: the closed game's tickets would go on
            // firing into the next test's game.
            ((System.Collections.IList)typeof(Wordinator.classEventController)
                .GetField("lstTickets", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            Form = new formClue_2022();
            Form.Show();
            Assert.True(PumpUntil(() => (bool)Get("bolInit"), 300000), "the initialisation did not finish");
            return Form;
        }

        /// <summary>Pumps the message loop (the game's timers) until cond holds or ms pass.</summary>
        public static bool PumpUntil(Func<bool> cond, int ms)
        {
            DateTime dtEnd = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                if (cond()) return true;
                Thread.Sleep(5);
            }
            return cond();
        }

        public static void Pump(int ms) { PumpUntil(() => false, ms); }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Get(string name, object obj = null)
        {
            obj = obj ?? Form;
            Type t = obj.GetType();
            FieldInfo fi = t.GetField(name, Any);
            if (fi != null) return fi.GetValue(obj);
            return t.GetProperty(name, Any).GetValue(obj);
        }

        public static void Set(string name, object value, object obj = null)
        {
            obj = obj ?? Form;
            Type t = obj.GetType();
            FieldInfo fi = t.GetField(name, Any);
            if (fi != null) fi.SetValue(obj, value);
            else t.GetProperty(name, Any).SetValue(obj, value);
        }

        public static object Call(string name, params object[] args)
        {
            return Call(Form, name, args);
        }

        public static object Call(object obj, string name, params object[] args)
        {
            foreach (MethodInfo mi in obj.GetType().GetMethods(Any))
                if (mi.Name == name && mi.GetParameters().Length == args.Length)
                    return mi.Invoke(obj, args);
            throw new MissingMethodException(obj.GetType().Name, name);
        }

        /// <summary>Raises a handler the way its control would, with a sender and empty args.</summary>
        public static void Click(string handler)
        {
            Call(handler, Form, EventArgs.Empty);
        }

        public static enuMode Mode { get { return (enuMode)Get("eMode"); } }
    }
}
