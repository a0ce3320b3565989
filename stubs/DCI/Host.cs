// Stand-in for the DCI host (not the real one): loads a DCI application and runs it.
// Usage: DCI.exe <application assembly> <settings file, one key=value a line>
// A line on standard input, or its end, stops the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using vs.com.dalbero.easbg.easbu.dci.ped.config;

namespace vs.com.dalbero.easbg.easbu.dci.ped.impl
{
    public static class DCIHost
    {
        public static int Main(string[] args)
        {
            Dictionary<string, object> GlobalParamMap = new Dictionary<string, object>();
            foreach (string sLine in File.ReadAllLines(args[1]))
            {
                int i = sLine.IndexOf('=');
                if (i > 0) GlobalParamMap[sLine.Substring(0, i).Trim()] = sLine.Substring(i + 1).Trim();
            }

            Type oType = Assembly.LoadFrom(args[0]).GetTypes().First(t => t.IsSubclassOf(typeof(DCIApplicationBase)) && !t.IsAbstract);
            DCIApplicationBase oApp = (DCIApplicationBase)Activator.CreateInstance(oType, new DCIConfiguration(GlobalParamMap), new DCILog());
            if (!oApp.init()) return 1;

            bool IsStarted = false;
            Thread thdStart = new Thread(() => IsStarted = oApp.start());
            thdStart.Start();

            Console.In.ReadLine();
            oApp.stop();
            thdStart.Join();

            return IsStarted ? 0 : 1;
        }
    }
}
