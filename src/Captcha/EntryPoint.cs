/*
 * Shows a captcha prompt inside a DCI application. start() makes a random six-character code, and
 * challenge() draws it onto a hatched bitmap and opens a CaptchaView form on a thread of its own.
 * start() then sends heartbeats every three seconds until the application is stopped. The form's
 * FormClosed handler copies its pass/fail flag into IsValidate. stop() closes the form on the
 * form's own thread. The constructor must store the configuration in DDSHelper before any image is
 * drawn, because drawing reads DDSHelper.IsDebug.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using vs.com.galretro.dds.util.captcha.view;
using System.Threading;
using System.Reflection;
using vs.com.galretro.dds.util.captcha.util;
using vs.com.dalbero.gdsbg.easbu.dci.ped.itf;
using vs.com.dalbero.easbg.easbu.dci.ped.impl;
using vs.com.dalbero.easbg.easbu.dci.ped.itf;
using vs.com.dalbero.easbg.easbu.dci.ped.config;
using vs.com.dalbero.easbg.easbu.dci.jnt;
using System.Windows.Forms;

namespace vs.com.galretro.dds.util.captcha
{
    public class EntryPoint : DCIApplicationBase, ICaptcha
    {
        private CaptchaView m_cv = null;
        /// <summary>
        /// Set to false by challenge() and to the form's result by the FormClosed handler on the
        /// view thread.
        /// </summary>
        public bool IsValidate { get; private set; }
        private Thread m_thdCaptchaView = null;

        public EntryPoint(IDCIConfiguration idcic, IDCILog idcil) : base(idcic, idcil)
        { 
            // Stored statically so that createCaptchaImage and challenge can read IsDebug from
            // this configuration.
            DDSHelper.IDCIConfiguration = idcic;
        }
        public override bool init()
        {
            base.init();

            Console.Out.WriteLine(Assembly.GetExecutingAssembly().FullName + ": init() is called.");

            return true;
        }

        public override bool start()
        {
            base.start();
            Console.Out.WriteLine(Assembly.GetExecutingAssembly().FullName + ": start() is called.");

            // challenge() returns at once, so this loop is what keeps start() from returning while
            // the form is open.
            challenge(generateRandomString());
            
            // Loop
            while (!IsStopped)
            {
                // A failed heartbeat is only logged as a warning, and the loop keeps running until
                // IsStopped turns true.
                try
                {
                    DCIProcessLife.onHeartBeating();
                }
                catch (Exception e)
                {
                    log((int)DCILogLevel.DCI_LOG_WARNING, "Intertimer_Tick(): DCIProcessLife.onHeartBeating(): is failed.\n" + e);
                }

                Thread.Sleep(3000);
            }
            Console.Out.WriteLine("EntryPoint.Intertimer_Tick(): down.");

            return true;
        }
		
        /// <summary>
        /// Picks DigitNum characters from the 36 upper-case letters and digits, each by taking a
        /// non-negative Next() modulo 36. Zero or a negative DigitNum gives an empty string.
        /// </summary>
        private string generateRandomString(int DigitNum = 6)
        {
			StringBuilder oSB = new StringBuilder();
            Random oRnd = new Random();

			string sChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			for (int i = 0; i < DigitNum; i++)
            {
				oSB.Append(sChars[oRnd.Next() % sChars.Length]);
			}
			return oSB.ToString();
		}


        /// <summary>
        /// Returns 1 as soon as the view thread starts, before the user has answered; the outcome
        /// is known only after the form closes and sets IsValidate.
        /// </summary>
        public int challenge(string sCaptcha)
        {
            IsValidate = false;
            // Height 80, width 190: the image covers the form's left 190 pixels, and the text box
            // starts at x = 190.
            Bitmap oOutputBitmap = createCaptchaImage(80, 190, sCaptcha);
            this.m_thdCaptchaView = new Thread(
                new ThreadStart(
                    delegate
                    {
                        // The message loop and the form live on this thread, so other threads must
                        // go through Invoke to touch m_cv.
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);

                        this.m_cv = new CaptchaView(oOutputBitmap, sCaptcha, DDSHelper.IsDebug);
                        m_cv.FormClosed += new FormClosedEventHandler(
                            (sender, e) =>
                            {
                                // Runs on the view thread whenever the form closes, whether after
                                // a correct entry or because stop() closed it.
                                this.IsValidate = m_cv.IsCaptchaValidate;
                                if (IsValidate)
                                {
                                    Console.WriteLine("Captcha\\ICaptcha.challenge: m_cv.FormClosed(): 密語檢查, (PASS)");
                                }
                                else
                                {
                                    Console.WriteLine("Captcha\\ICaptcha.challenge: m_cv.FormClosed(): 密語檢查, (FAILED)");
                                }
                            }
                            );
                        // A click replaces both code and image; the CaptchaImage setter triggers a
                        // repaint, and the KeyUp check then compares against the new Captcha.
                        m_cv.Click += new EventHandler(
                            (sender, e) =>
                            {
                                m_cv.Captcha = this.generateRandomString(6);
                                oOutputBitmap = this.createCaptchaImage(80, 190, m_cv.Captcha);

                                m_cv.CaptchaImage = oOutputBitmap;
                            }
                            );

                        Application.Run(m_cv);
                        Application.ExitThread();
                        Console.WriteLine("Captcha\\ICaptcha.challenge: m_thdCaptchaView is done.");
                    }
                    )
                );
            m_thdCaptchaView.Start();

            return 1;
        }

		/// <summary>
		/// 產生驗證碼影像圖
		/// </summary>
		/// <returns>驗證碼影像</returns>
        private Bitmap createCaptchaImage(int Height, int Width, string sCaptcha)
        {
            if (DDSHelper.IsDebug) Console.WriteLine("{0}.createCaptchaImage(): captcha string is {1}", Assembly.GetExecutingAssembly().FullName, sCaptcha);

            Random oRandom = new Random();
			int[] iRandColor = new int[] { 150, 150, 150 };		// lower the value to darker, 境界在 150, 150, 150
            int[] risRandForeColor = new int[3];
			int[] FontSize = new int[] { 15, 20, 25, 30, 35 };	// 字型大小
			string[] strFont = new string[] { "Comic Sans MS", "Arial", "Times New Roman", "Georgia", "Verdana", "Geneva" }; // 單字字型
            FontStyle[] fontStyle = new FontStyle[]
            {
            FontStyle.Bold, FontStyle.Italic, FontStyle.Regular, FontStyle.Strikeout, FontStyle.Underline
            };
            HatchStyle[] hatchStyle = new HatchStyle[]
            {
            HatchStyle.BackwardDiagonal, HatchStyle.Cross, HatchStyle.DashedDownwardDiagonal, HatchStyle.DashedHorizontal, HatchStyle.DashedUpwardDiagonal,
            HatchStyle.DashedVertical, HatchStyle.DiagonalBrick, HatchStyle.DiagonalCross,
            HatchStyle.Divot, HatchStyle.DottedDiamond, HatchStyle.DottedGrid,
            HatchStyle.ForwardDiagonal, HatchStyle.Horizontal, HatchStyle.HorizontalBrick,
            HatchStyle.LargeCheckerBoard, HatchStyle.LargeConfetti, HatchStyle.LargeGrid,
            HatchStyle.LightDownwardDiagonal, HatchStyle.LightHorizontal, HatchStyle.LightUpwardDiagonal, HatchStyle.LightVertical, 
            HatchStyle.Cross, HatchStyle.Horizontal,
            HatchStyle.NarrowHorizontal, HatchStyle.NarrowVertical, HatchStyle.OutlinedDiamond, HatchStyle.Plaid, HatchStyle.Shingle,
            HatchStyle.SmallCheckerBoard, HatchStyle.SmallConfetti, HatchStyle.SmallGrid, HatchStyle.SolidDiamond, HatchStyle.Sphere, HatchStyle.Trellis,
            HatchStyle.Vertical, HatchStyle.Wave, HatchStyle.Weave, HatchStyle.WideDownwardDiagonal, HatchStyle.WideUpwardDiagonal,
            HatchStyle.ZigZag
            };

            Bitmap oOutputBitmap = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics g = Graphics.FromImage(oOutputBitmap);

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;	// default is AntiAlias
            RectangleF rect = new RectangleF(0, 0, Width, Height);
            // The background is a random hatch in a light colour (each channel 100 to 254) over
            // white, while the characters get channels 0 to 99, so text stays darker than the
            // noise.
            Brush br = new HatchBrush(hatchStyle[oRandom.Next(hatchStyle.Length - 1)],
                Color.FromArgb(oRandom.Next(100, 255), oRandom.Next(100, 255), oRandom.Next(100, 255)),
                Color.White);
            g.FillRectangle(br, rect);

            Matrix objMatrix = new Matrix();
			// 逐字繪至影像
            for (int index = 0; index <= sCaptcha.Length - 1; index++)
            {
                objMatrix.Reset();
                int intLength = sCaptcha.Length;
                // Integer spacing Width/(length+1): 190 with six characters gives 27, so x runs 0,
                // 27, 54, 81, 108, 135.
                int x = Width / (intLength + 1) * index;
                int y = Height / 2;
                // Each character turns by -40 to 39 degrees about (x, Height/2). Reset at the top
                // of the loop keeps rotations from adding up.
                objMatrix.RotateAt(oRandom.Next(-40, 40), new PointF(x, y));
                g.Transform = objMatrix;
                g.DrawString(sCaptcha.Substring(index, 1),
                    new Font(strFont[oRandom.Next(strFont.Length - 1)], FontSize[oRandom.Next(FontSize.Length - 1)], fontStyle[oRandom.Next(fontStyle.Length - 1)]),
                    new SolidBrush(Color.FromArgb(oRandom.Next(0, 100), oRandom.Next(0, 100), oRandom.Next(0, 100))),
                    x,
                    oRandom.Next(10, 40));
                g.ResetTransform();
            }

            return oOutputBitmap;
        }

        public override void stop()
        {
            // A second stop() call returns here without closing the form or calling base.stop()
            // again.
            if (IsTaskDisposing) return;
            else IsTaskDisposing = true;

            if (m_cv != null && m_cv.IsDisposed == false)
            {
                // Invoke runs Close on the thread that owns the form and waits for it; closing
                // fires FormClosed, which refreshes IsValidate.
                m_cv.Invoke((MethodInvoker) delegate { m_cv.Close(); } );
                Console.Out.WriteLine("{0}: stop() is called: m_cv.Close() is called.", Assembly.GetExecutingAssembly().FullName);
            }
            m_cv = null;

            base.stop();
        }

    }
}
