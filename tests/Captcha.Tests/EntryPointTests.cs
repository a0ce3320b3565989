/*
 * These tests drive EntryPoint the way the DCI host does: build it from a DCIConfiguration holding
 * IsDebug, call init(), then run start() on its own thread. Start() then waits for a visible
 * CaptchaView, and the tests act as a user by setting the TextBox text and raising key-up and
 * click events on the window's thread. Each test checks EntryPoint.IsValidate, the window's
 * Captcha, the heartbeat time and the console output, which the constructor redirects. Dispose
 * stops the application, joins the start thread and restores Console.Out, so every test must call
 * Start first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using vs.com.dalbero.easbg.easbu.dci.jnt;
using vs.com.dalbero.easbg.easbu.dci.ped.config;
using vs.com.dalbero.easbg.easbu.dci.ped.impl;
using vs.com.galretro.dds.util.captcha.view;
using Xunit;

namespace vs.com.galretro.dds.util.captcha.tests
{
    /// <summary>
    /// The jobs of ../shared/JOBS.md, through EntryPoint created and run as the DCI host does.
    /// </summary>
    public class EntryPointTests : IDisposable
    {
        /// <summary>
        /// Console.Out is shared by the whole process, so the original writer is saved here and put
        /// back in Dispose.
        /// </summary>
        private readonly TextWriter m_OldOut = Console.Out;
        private readonly StringWriter m_Out = new StringWriter();
        private EntryPoint m_ep;
        private Thread m_thdStart;
        private bool m_IsStarted;

        public EntryPointTests()
        {
            // The writer is synchronized because EntryPoint writes from the start thread and the
            // window thread while the test thread reads.
            Console.SetOut(TextWriter.Synchronized(m_Out));
        }

        public void Dispose()
        {
            // stop() must come before Join, since start() only returns after stop() is called, as
            // the Stop test shows.
            m_ep.stop();
            m_thdStart.Join();
            Console.SetOut(m_OldOut);
        }

        private string Out { get { lock (m_Out) return m_Out.ToString(); } }

        private CaptchaView Start(string sIsDebug = "0")
        {
            // IsDebug is a string such as "0" or "1", the same form the host's settings file gives
            // after trimming.
            m_ep = new EntryPoint(new DCIConfiguration(new Dictionary<string, object> { { "IsDebug", sIsDebug } }), new DCILog());
            Assert.True(m_ep.init());
            // The result of start() is kept so that the Stop test can check that start() returned
            // true once stopped.
            m_thdStart = new Thread(() => m_IsStarted = m_ep.start());
            m_thdStart.Start();
            return View();
        }

        /// <summary>
        /// 等待開啟中的驗證碼視窗
        /// </summary>
        private static CaptchaView View()
        {
            CaptchaView cv = null;
            // OpenForms is copied with ToArray because the window thread can open or close forms
            // during the scan. Hidden or disposed forms are skipped, so after challenge() the new
            // window is found, not the one that already passed.
            WaitFor(() => (cv = Application.OpenForms.OfType<CaptchaView>().ToArray().FirstOrDefault(f => f.Visible && !f.IsDisposed)) != null);
            return cv;
        }

        private static void WaitFor(Func<bool> IsDone)
        {
            // Polls up to 100 times at 100 ms, about 10 seconds. The final Assert makes a timeout
            // fail the test.
            for (int i = 0; i < 100 && !IsDone(); i++) Thread.Sleep(100);
            Assert.True(IsDone());
        }

        /// <summary>
        /// 在視窗的執行緒上觸發事件, 如同使用者操作
        /// </summary>
        private static void Raise(CaptchaView cv, Control oControl, string sOnEvent, EventArgs e)
        {
            // Invoke runs the handler on the form's thread and waits for it. OnKeyUp and OnClick
            // are protected, so they are reached through reflection on Control.
            cv.Invoke((MethodInvoker)delegate
            {
                typeof(Control).GetMethod(sOnEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oControl, new object[] { e });
            });
        }

        private static void Type(CaptchaView cv, string sText)
        {
            TextBox tb = cv.Controls.OfType<TextBox>().Single();
            // Setting Text alone does not trigger a check. The key-up raised next is what makes
            // the window compare the answer.
            cv.Invoke((MethodInvoker)delegate { tb.Text = sText; });
            Raise(cv, tb, "OnKeyUp", new KeyEventArgs(Keys.None));
        }

        [Fact]
        public void Start_OpensCaptchaWindowAndBeatsHeartbeat()
        {
            DateTime dtBefore = DateTime.Now;
            CaptchaView cv = Start();

            Assert.Matches("^[A-Z0-9]{6}$", cv.Captcha);
            // Reads the private bitmap to check that the drawn image is 190 by 80.
            Assert.Equal(new Size(190, 80), ((Bitmap)typeof(CaptchaView).GetField("m_bmpCaptcha", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cv)).Size);
            Assert.Contains(": init() is called.", Out);
            Assert.Contains(": start() is called.", Out);
            // The first wait proves a beat came after start. The second proves beats keep coming,
            // not just one.
            WaitFor(() => DCIProcessLife.LastHeartBeat >= dtBefore);
            DateTime dtBeat = DCIProcessLife.LastHeartBeat;
            WaitFor(() => DCIProcessLife.LastHeartBeat > dtBeat);
        }

        [Fact]
        public void Answer_OnlyTheExactTextPasses()
        {
            CaptchaView cv = Start();

            // Five of the six characters: the window stays open and nothing is validated.
            Type(cv, cv.Captcha.Substring(0, 5));
            Assert.True(cv.Visible);
            Assert.False(m_ep.IsValidate);

            Type(cv, cv.Captcha);
            Assert.True(m_ep.IsValidate);
            Assert.Contains("(PASS)", Out);
        }

        [Fact]
        public void Click_DrawsANewCaptchaAndOnlyItPasses()
        {
            CaptchaView cv = Start();
            string sOld = cv.Captcha;

            Raise(cv, cv, "OnClick", EventArgs.Empty);
            Assert.Matches("^[A-Z0-9]{6}$", cv.Captcha);
            Assert.NotEqual(sOld, cv.Captcha);

            Type(cv, sOld);
            Assert.False(m_ep.IsValidate);
            Type(cv, cv.Captcha);
            Assert.True(m_ep.IsValidate);
        }

        [Fact]
        public void Challenge_OpensAWindowForTheGivenText()
        {
            CaptchaView cv = Start();
            Type(cv, cv.Captcha);
            ICaptcha ic = m_ep;

            // challenge() returns 1 and resets IsValidate to false, even though the earlier
            // captcha had passed.
            Assert.Equal(1, ic.challenge("K9X2QZ"));
            Assert.False(ic.IsValidate);
            cv = View();
            Assert.Equal("K9X2QZ", cv.Captcha);
            Type(cv, "K9X2QZ");
            Assert.True(ic.IsValidate);
        }

        [Fact]
        public void Stop_ClosesTheOpenWindowAndEndsStart()
        {
            Start();

            m_ep.stop();
            // Stopping with no answer logs FAILED, and start() still returns true.
            Assert.Contains("(FAILED)", Out);
            Assert.Contains(": stop() is called: m_cv.Close() is called.", Out);
            Assert.True(m_thdStart.Join(10000));
            Assert.True(m_IsStarted);
            Assert.Contains("EntryPoint.Intertimer_Tick(): down.", Out);
            // stop() is called a second time after start() has returned, and Dispose calls it a
            // third time.
            m_ep.stop();
        }

        [Theory]
        [InlineData("1", true)]
        [InlineData("0", false)]
        public void Debug_PrintsCaptchaAndWrongInputOnlyWhenOn(string sIsDebug, bool IsPrinted)
        {
            CaptchaView cv = Start(sIsDebug);

            // "?" can never match a six-character captcha, so the wrong-input line appears only
            // when IsDebug is "1".
            Type(cv, "?");
            Assert.Equal(IsPrinted, Out.Contains("captcha string is " + cv.Captcha));
            Assert.Equal(IsPrinted, Out.Contains("input = ?, compared = " + cv.Captcha));
        }
    }
}
