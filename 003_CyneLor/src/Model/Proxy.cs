/*
 * Creates the HttpClient used for licence requests. When a proxy.setting file sits next to the
 * executable and provides a URL, the client goes through that proxy, with credentials built from
 * the ID and PASS values. The file is read line by line: a line containing [URL], [ID] or [PASS]
 * takes the following line as that value.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Net.Http;
using NLog;
using System.Reflection;

namespace CyneLor.Model
{
    class Proxy
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private const string ProxySettingFile = "proxy.setting";


        public Proxy()
        { }

        /// <summary>
        /// client is always assigned; without a settings file it is a plain HttpClient with no
        /// explicit proxy.
        /// </summary>
        public void MakeProxy(out HttpClient client)
        {
            // get proxy.settingfile, if not file then use no proxy
            Proxy pro = new Proxy();
            ProxyData? data = pro.OpenSettingFile();


            if (data != null && data.url != string.Empty)
            {
                var httpClientHandler = new HttpClientHandler()
                {
                    Proxy = new WebProxy(data.url, false),
                    UseProxy = true,
                };
                if (data.id != string.Empty && data.pass != string.Empty)
                {
                    httpClientHandler.Credentials = new NetworkCredential(userName: data.id, password: data.pass);
                }
                // Create HttpClient object
                client = new HttpClient(httpClientHandler);
                return;
            }
            // Create HttpClient object
            client = new HttpClient();
            return;
        }


        /// <summary>
        /// Returns null when the file is missing; otherwise a ProxyData whose unread entries keep
        /// their default.
        /// </summary>
        public ProxyData? OpenSettingFile()
        {
            // location is the folder of the executable.
            String fname = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), ProxySettingFile);

            if (!File.Exists(fname))
            {
                logger.Debug("Could not find proxy setting file. {0}", fname);
                return null;
            }

            ProxyData data = new ProxyData();
            String line;

            // Read the file line by line.  
            using StreamReader file = new StreamReader(fname, Encoding.GetEncoding("UTF-8"));

            while ((line = file.ReadLine()) != null)
            {

                string group;

                // The value must be on the very next line, and a blank line there sets it to an
                // empty string. A next line containing '[' is consumed without being examined as a
                // heading. If a heading appears twice, the later value wins.
                if (line.Contains("[URL]"))
                {
                    group = file.ReadLine();
                    if (group != null && !group.Contains('['))
                    {
                        data.url = group;
                    }
                }
                else if (line.Contains("[ID]"))
                {
                    group = file.ReadLine();
                    if (group != null && !group.Contains('['))
                    {
                        data.id = group;
                    }
                }
                else if (line.Contains("[PASS]"))
                {
                    group = file.ReadLine();
                    if (group != null && !group.Contains('['))
                    {
                        data.pass = group;
                    }
                }
            }

            return data;
        }
    }



    /// <summary>
    /// Holds the three proxy settings; each property stays null until the file sets it.
    /// </summary>
    class ProxyData
    {
        public String url { get; set; }
        public String id { get; set; }
        public String pass { get; set; }

        public ProxyData()
        {

        }
    }
}
