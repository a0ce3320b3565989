/*
 * Contract for starting a captcha challenge and reading whether it passed.
 */
namespace vs.com.galretro.dds.util.captcha
{
    public interface ICaptcha
    {
        bool IsValidate { get; }

        int challenge(string sCaptcha);
    }
}
