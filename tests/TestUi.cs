using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Briteza.Base.Configuration;
using Briteza.Base.FunctionAssistant;
using Briteza.Pdm.Configuration;

namespace PdmTests
{
    /// <summary>
    /// UI helpers for tests: answer message boxes (recording their text) and let queued window messages run.
    /// </summary>
    static class TestUi
    {
        public static readonly List<string> Messages = new List<string>();

        /// <summary>Puts the shipped bin/RibbonSetting.xml in the tests' folder and reads it as the program does: its items by InterName.</summary>
        public static Dictionary<string, RibbonItemInfo> ShippedRibbon()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin", "RibbonSetting.xml"), SinglePathMgr.GetInstance().GetBasePath_App() + "/RibbonSetting.xml", true);
            SingleRibbonMgr.GetInstance().ReloadData();
            return SingleRibbonMgr.GetInstance().m_dicKeyRibbonItemData;
        }

        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        /// <summary>
        /// Until disposed, closes every message box shown on this thread (clicking its first button, e.g. OK or Yes, or the one named _strButton) and records its text.
        /// </summary>
        public static IDisposable AnswerMessageBoxes(string _strButton = null)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    // Mono's MessageBoxForm draws its text (field msgbox_text) instead of holding it in a label
                    string strText = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(f) as string;
                    Messages.Add(strText ?? string.Join(" ", All(f).Where(c => !(c is Button)).Select(c => c.Text)));
                    Button b = All(f).OfType<Button>().FirstOrDefault(x => _strButton == null || x.Text == _strButton);
                    if (b != null)
                    {
                        b.PerformClick();
                    }
                    else
                    {
                        f.Close();
                    }
                }
            };
            timer.Start();
            return new Stopper(timer);
        }

        class Stopper : IDisposable
        {
            System.Windows.Forms.Timer m_timer;
            public Stopper(System.Windows.Forms.Timer _timer) { m_timer = _timer; }
            public void Dispose() { m_timer.Stop(); m_timer.Dispose(); }
        }

        /// <summary>
        /// Runs queued window messages for about _ms milliseconds.
        /// </summary>
        public static void Pump(int _ms = 200)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(_ms); DateTime.Now < end; Thread.Sleep(10))
            {
                Application.DoEvents();
            }
        }
    }
}
