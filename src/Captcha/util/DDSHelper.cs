/*
 * Gives the captcha code static access to the DCI configuration and log, reads the debug switch,
 * and writes messages to the log and the console.
 */
using System;
using System.Collections.Generic;
using vs.com.dalbero.easbg.easbu.dci.ped.itf;
using vs.com.dalbero.gdsbg.easbu.dci.ped.itf;
using vs.com.dalbero.easbg.easbu.dci.ped.impl;
using vs.com.dalbero.easbg.easbu.dci.jnt;

namespace vs.com.galretro.dds.util.captcha.util
{
    class DDSHelper
    {
        public static IDCIConfiguration IDCIConfiguration;    // 設定檔
        public static IDCILog IDCILog;                        // 記錄檔

        /// <summary>
        /// 取出 IDCIConfiguration 中的參數 IsDebug, 回傳值以布林決定是否要輔助除錯
        /// </summary>
        public static bool IsDebug
        {
            get
            {
                // GlobalParamMap must be a Dictionary<string, object> with an IsDebug key; a
                // missing key throws, and only the text 1 turns debugging on.
                return ((Dictionary<string, object>)IDCIConfiguration.GlobalParamMap)["IsDebug"].ToString() == "1";
            }
        }

        /// <summary>
        /// 顯示除錯訊息並寫入至 Log 模組中
        /// </summary>
        public static void Log(DCILogLevel LogLevel, string sMsg, object oValue)
        {
            // oValue goes only to the log; the console line gets an HH:mm:ss.fff timestamp.
            IDCILog.write((int)LogLevel, sMsg, oValue);
            Console.WriteLine("{0} █ {1}", DateTime.Now.ToString("HH:mm:ss.fff"), sMsg);
        }

        /// <summary>
        /// 顯示除錯訊息並寫入至 Log 模組中
        /// </summary>
        public static void Log(DCILogLevel LogLevel, string sMsg)
        {
            IDCILog.write((int)LogLevel, sMsg, null);
            Console.WriteLine("{0} █ {1}", DateTime.Now.ToString("HH:mm:ss.fff"), sMsg);

        }
    }
}
