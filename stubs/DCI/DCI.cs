// Stand-in for the DCI framework (not the real one): only the members that src/Captcha calls.
using System;
using System.Collections.Generic;

namespace vs.com.dalbero.gdsbg.easbu.dci.ped.itf
{
    public enum DCILogLevel
    {
        DCI_LOG_WARNING
    }
}

namespace vs.com.dalbero.easbg.easbu.dci.ped.itf
{
    public interface IDCIConfiguration
    {
        IDictionary<string, object> GlobalParamMap { get; }
    }

    public interface IDCILog
    {
        void write(int LogLevel, string sMsg, object oValue);
    }
}

namespace vs.com.dalbero.easbg.easbu.dci.ped.config
{
    using vs.com.dalbero.easbg.easbu.dci.ped.itf;

    public class DCIConfiguration : IDCIConfiguration
    {
        public IDictionary<string, object> GlobalParamMap { get; private set; }

        public DCIConfiguration(Dictionary<string, object> GlobalParamMap)
        {
            this.GlobalParamMap = GlobalParamMap;
        }
    }
}

namespace vs.com.dalbero.easbg.easbu.dci.ped.impl
{
    using vs.com.dalbero.easbg.easbu.dci.ped.itf;
    using vs.com.dalbero.gdsbg.easbu.dci.ped.itf;

    /// <summary>
    /// 記錄檔: writes each entry as a line to standard error.
    /// </summary>
    public class DCILog : IDCILog
    {
        public void write(int LogLevel, string sMsg, object oValue)
        {
            Console.Error.WriteLine("{0} {1} {2}", (DCILogLevel)LogLevel, sMsg, oValue);
        }
    }

    public abstract class DCIApplicationBase
    {
        private readonly IDCILog m_log;
        private volatile bool m_IsStopped;

        public bool IsStopped { get { return m_IsStopped; } }
        public bool IsTaskDisposing { get; protected set; }

        protected DCIApplicationBase(IDCIConfiguration idcic, IDCILog idcil)
        {
            m_log = idcil;
        }

        public virtual bool init() { return true; }

        public virtual bool start() { return true; }

        public virtual void stop() { m_IsStopped = true; }

        public void log(int LogLevel, string sMsg)
        {
            m_log.write(LogLevel, sMsg, null);
        }
    }
}

namespace vs.com.dalbero.easbg.easbu.dci.jnt
{
    public static class DCIProcessLife
    {
        /// <summary>
        /// 最後一次心跳的時間, so that the host can tell that the application is alive.
        /// </summary>
        public static DateTime LastHeartBeat { get; private set; }

        public static void onHeartBeating()
        {
            LastHeartBeat = DateTime.Now;
        }
    }
}
