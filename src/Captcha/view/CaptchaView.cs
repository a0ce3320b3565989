/*
 * Borderless, top-most form that paints the captcha bitmap at its top-left corner and closes
 * itself once the typed text equals Captcha. EntryPoint reads IsCaptchaValidate after the form
 * closes, and a click on the form swaps in a new Captcha and bitmap.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace vs.com.galretro.dds.util.captcha.view
{
    public partial class CaptchaView : Form
    {
        /// <summary>
        /// Invalidate makes Paint redraw the form with the new bitmap.
        /// </summary>
        public Bitmap CaptchaImage { set { this.m_bmpCaptcha = value; Invalidate(); } }
        private Bitmap m_bmpCaptcha;

        public string Captcha { get; set; }
        private bool m_IsDebug;
        public bool IsCaptchaValidate { get; private set; }

        public CaptchaView(Bitmap bmpCaptcha, string sCaptcha, bool IsDebug)
        {
            InitializeComponent();

            m_bmpCaptcha = bmpCaptcha;
            Captcha = sCaptcha;
            this.m_IsDebug = IsDebug;
        }


        private void Form1_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawImage(m_bmpCaptcha, Point.Empty);
        }

        private void textBox1_KeyUp(object sender, KeyEventArgs e)
        {
                // Checked on every key release as an exact, case-sensitive match.
                if (tb_InputCaptcha.Text == Captcha)
                {
                    IsCaptchaValidate = true;
                    this.Close();
                }
                else
                {
                    if (m_IsDebug) Console.WriteLine("{0}.textBox1_KeyUp(): input = {1}, compared = {2}", Assembly.GetExecutingAssembly().FullName, tb_InputCaptcha.Text, Captcha);
                }
        }
    }
}
