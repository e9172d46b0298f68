/*
 * Talks to an HTTP licence server to activate, deactivate and check a licence key for this
 * machine, and records the outcome in the registry and in the Li fields la and individualKey. Each
 * request is a GET to rest_web_address; its query string carries woo_sl_action, the product id
 * and, where needed, the key and an encrypted machine name. GetAck scans the reply text for values
 * such as status_code, and the first letter found, e or s, decides the branch. Activation and
 * deactivation first call CheckServer, which tests the local network and then asks the server for
 * its code version. LocalLicenseChecker works offline: it compares the stored machine value with
 * this machine's value and loads the stored key that CheckLicenseMain later sends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using NLog;
using System.Threading.Tasks;
using System.Net.Http;

namespace CyneLor.Model
{
    public class LicenseOperatorNspCode
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The encrypted computer name, computed once in the constructor. It is sent as the domain
        /// value and compared with the registry value in LocalLicenseChecker.
        /// </summary>
        private readonly string localDm;


        /// <summary>
        /// Sent as product_unique_id with both the version check and every key request.
        /// </summary>
        private const string product_id = "cynelor4";
        // ライセンスサーバーのアドレス (環境変数 CYNELOR_LICENSE_URL があればそちら) / licence server address, CYNELOR_LICENSE_URL overrides it
        private readonly string rest_web_address = Environment.GetEnvironmentVariable("CYNELOR_LICENSE_URL") ?? "https://vendor.example/";

        private readonly EncryptOperation enc = new EncryptOperation();
        private readonly RegistryOperation reg = new RegistryOperation();
        private readonly Settings settings = new Settings();

        /// <summary>
        /// ライセンスのインスタンス設定 プライベートな情報
        /// コンピュータ名をローカル情報として設定する
        /// </summary>
        public LicenseOperatorNspCode()
        {
            localDm = enc.GetMachineName();
        }

        /// <summary>
        /// ライセンスをアクティベートする POST文を記載してサーバーへ送る、ライセンスのレジストリ登録
        /// </summary>
        /// <param name="licenseStr">ライセンス番号</param>
        /// <returns>アクティベーション可能/未可能</returns>
        public async Task<LicenseEnum> ActivateLicenseMain(string licenseStr)
        {
            // Passes null and true, so this machine's encrypted name is sent and a set Li.la
            // blocks the call.
            return await ActivateLicenseMain(licenseStr, null, true);
        }

        /// <summary>
        /// ライセンスをアクティベートする POST文を記載してサーバーへ送る、ライセンスのレジストリ登録
        /// </summary>
        /// <param name="licenseStr">ライセンス番号</param>
        /// <returns>アクティベーション可能/未可能</returns>
        public async Task<LicenseEnum> ActivateLicenseMain(string licenseStr, string pcname, bool lacheck)
        {
            // A null or empty key returns NONE before any network access. With lacheck true and
            // Li.la already set, the method returns ALREADY_ACTIVATE_OTHER without contacting the
            // server, so callers must pass lacheck false to activate again.
            if (string.IsNullOrEmpty(licenseStr))
                return LicenseEnum.NONE;

            string encpcname = pcname;
            if (lacheck && Li.la)
            {
                logger.Info("ALREADY_ACTIVATE_OTHER");
                return LicenseEnum.ALREADY_ACTIVATE_OTHER;
            }

            #region status-checkを入手  terget site alive
            //status-checkを入手  terget site alive 
            Con ret = await CheckServer();
            // Only Con.OK continues. No local network (DISCON) is reported as NO_RESPONSE, and a
            // server error or an unrecognised reply (ERR or NON) is reported as ERROR.
            if (ret == Con.DISCON)
            {
                logger.Warn(" DISCON");
                return LicenseEnum.NO_RESPONSE;
            }
            else if (ret == Con.ERR || ret == Con.NON)
            {
                logger.Warn(" ERR or NON {0}", ret.ToString());
                return LicenseEnum.ERROR;
            }
            #endregion
            // A null pcname means this machine: localDm is both sent as the domain and stored in
            // the registry.
            if (encpcname == null)
                encpcname = localDm;
            #region activate with post
            //Activate with post
            #region Try
            string result;
            result = await PostDataMain(licenseStr, Nsp.ACTIVATE, encpcname);
            if (string.IsNullOrEmpty(result))
            {
                logger.Warn(" NO_RESPONSE");
                return LicenseEnum.NO_RESPONSE;
            }

            // Only the first status_code in the reply is used. A reply without one clears Li.la
            // and gives ERROR.
            var ret2 = GetAck(result, Nsp.C_STATUS_CODE).FirstOrDefault();

            if (ret2 == null)
            {
                logger.Warn("have error of activation. code:null");
                Li.la = false;
                return LicenseEnum.ERROR;
            }
            // The tests use Contains and check 'e' first, so a code holding both letters counts as
            // an error. Every error code clears Li.la: e112 maps to REACHED_MAX_NUMBER_DOMAIN,
            // e002 to NOT_AVILABLE_NUMBER, and any other e-code to NACK.
            if (ret2.Contains('e'))
            {
                logger.Error("have error of activation. code:{0}", ret2);
                Li.la = false;
                if (ret2 == "e112")
                {
                    return LicenseEnum.REACHED_MAX_NUMBER_DOMAIN;
                }
                else if (ret2 == "e002")
                {
                    return LicenseEnum.NOT_AVILABLE_NUMBER;
                }
                else
                {
                    return LicenseEnum.NACK;
                }
            }
            else if (ret2.Contains('s'))
            {
                // s101 and every other s-code end the same way: the registry entry is written with
                // the key and the machine value, Li.la is set, and ACK is returned. Only the log
                // text differs.
                if (ret2 == "s101")
                {
                    //license is already activated
                    Li.la = true;
                    reg.MakeNewLicRegData(licenseStr, encpcname);
                    logger.Info("license already activated. code:{0}", ret2);
                    return LicenseEnum.ACK;
                }
                else
                {
                    reg.MakeNewLicRegData(licenseStr, encpcname);
                    Li.la = true;
                    logger.Info("license recognized. code:{0}", ret2);
                    return LicenseEnum.ACK;
                }
            }
            else
            {
                // A code with neither letter leaves Li.la as it was.
                logger.Error("have error of activation. code:{0}", ret2);
                return LicenseEnum.ERROR;
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// ライセンスをディアクティベートする POST文を記載してサーバーへ送る、ライセンスのレジストリを削除する
        /// </summary>
        /// <param name="licenseStr">ライセンス番号</param>
        /// <returns>ディアクティベーション可能/未可能</returns>
        public async Task<LicenseEnum> DeactivateLicenseMain(string licenseStr)
        {
            // Passes null and true, so this machine is deactivated and its registry entry is
            // removed whenever the server answers with a code.
            return await DeactivateLicenseMain(licenseStr, null, true);
        }

        /// <summary>
        /// ライセンスをディアクティベートする POST文を記載してサーバーへ送る、ライセンスのレジストリを削除する
        /// </summary>
        /// <param name="pcname">arg none then will set at local pc</param>
        /// <returns>ディアクティベーション可能/未可能</returns>
        public async Task<LicenseEnum> DeactivateLicenseMain(string licenseStr, string pcname, bool eraceReg)
        {
            // Unlike activation, there is no Li.la check, so deactivation is attempted whatever
            // the local state.
            if (string.IsNullOrEmpty(licenseStr))
                return LicenseEnum.NONE;

            string encpcname = pcname;


            #region status-checkを入手  terget site alive
            //status-checkを入手  terget site alive
            Con ret = await CheckServer();
            if (ret == Con.DISCON)
            {
                logger.Warn("DISCON");
                return LicenseEnum.NO_RESPONSE;
            }
            else if (ret == Con.ERR || ret == Con.NON)
            {
                logger.Warn("ERR or NON {0}", ret.ToString());
                return LicenseEnum.ERROR;
            }
            #endregion
            // A null pcname sends this machine's encrypted name as the domain, though PostDataMain
            // includes it only when the settings call for it.
            if (encpcname == null)
                encpcname = localDm;
            #region deactivate with post
            //deactivate with post
            #region Try
            string result;
            result = await PostDataMain(licenseStr, Nsp.DEACTIVATE, encpcname);
            if (string.IsNullOrEmpty(result))
            {
                logger.Warn("NO_RESPONSE");
                return LicenseEnum.NO_RESPONSE;
            }

            var ret2 = GetAck(result, Nsp.C_STATUS_CODE).FirstOrDefault();

            if (ret2 == null)
            {
                logger.Error("have error of deactivate. code:null");
                return LicenseEnum.ERROR;
            }
            // On an s-code the registry entry is removed only when eraceReg is true, but
            // Li.individualKey and Li.la are cleared either way.
            if (ret2 != null && ret2.Contains('s'))
            {
                // deactive success
                logger.Info("license deactive success. code:{0}", ret2);
                if (eraceReg)
                    reg.ClearLicenseRegData();
                Li.individualKey = null;
                Li.la = false;
                return LicenseEnum.ACK;
            }

            // An e-code clears the same local state as success, so the local licence is dropped
            // even though the server refused. e002 and e110 get their own results; every other
            // e-code gives ERROR.
            if (ret2 != null && ret2.Contains('e'))
            {
                if (eraceReg)
                reg.ClearLicenseRegData();
                Li.individualKey = null;
                Li.la = false;
                logger.Info("license deactive has error code and cleared reg data. code:{0}", ret2);
                if (ret2 == "e002")
                {
                    return LicenseEnum.NOT_AVILABLE_NUMBER;
                }
                else if (ret2 == "e110")//ライセンスキーはドメインに対して有効ではありません
                {
                    logger.Info("Invalid Licence Key or Licence Key not Active for Domain. code:{0}", ret2);
                    return LicenseEnum.NO_DOMAIN;
                }
                else
                {
                    logger.Info("license deactive error. code:{0}", ret2);
                    return LicenseEnum.ERROR;
                }
            }           

            // Reached only by a code with neither letter; local state is left as it was.
            logger.Info("license deactive error. code:{0}", ret2);
            return LicenseEnum.ERROR;
            #endregion
            #endregion

        }
        /// <summary>
        ///  Checking server whether it is able to activate.
        /// </summary>
        /// <returns>status code include</returns>
        public async Task<Con> CheckServer()
        {
            // Any exception from the request or from the parsing is logged and reported as ERR.
            try
            {
                // The local network test runs first, so an offline machine gets DISCON without
                // waiting for the HTTP timeout.
                if (!IsNetworkAvailable())
                {
                    logger.Warn("DISCONNECTION.");
                    return Con.DISCON;
                }
                string result = await PostDataCheck();

                string ret = GetAck(result, Nsp.C_STATUS_CODE).FirstOrDefault();

                if (ret != null && ret.Contains('s'))
                {
                    logger.Info("OK code:{0}", ret.ToString());
                    return Con.OK;
                }
                else if (ret != null && ret.Contains('e'))
                {
                    logger.Info("Error code:{0}", ret.ToString());
                    return Con.ERR;
                }
                logger.Info("NON code:{0}", ret.ToString());
                return Con.NON;
            }
            catch (Exception e)
            {
                logger.Error("Exception:{0}", e.Message);
                return Con.ERR;
            }
        }
        /// <summary>
        /// 結果の文字列から指定項目の値を取り出す
        /// </summary>
        /// <param name="result">結果</param>
        /// <param name="itemName">欲しい項目</param>
        /// <returns>欲しい値</returns>
        internal List<string> GetAck(string result, string itemName)
        {
            // Scans the raw reply text, without parsing it, for every occurrence of itemName and
            // takes the quoted value after the next colon. Trace for "status_code":"e103": the
            // name is found at 1, the colon at 13, and from = 15 because +2 skips the colon and
            // the opening quote. The closing quote is at 19, so "e103" is added. The next search
            // finds nothing and the loop ends. An absent item gives an empty list, and the +2
            // assumes the quoted value follows the colon directly.
            int start = 0;
            int end = 0;
            List<string> strs = new List<string>();


            while (start != -1)
            {
                // Each search resumes one past the previous value's closing quote, so repeated
                // items are collected in order.
                start = end + 1;
                start = result.IndexOf(itemName, start);

                if (start == -1)
                {
                    // subject is not include "status_code"
                    break;
                }

                // get status_code index. Find ":" after status_code.
                // data style 
                // ^"status_code":"e103",
                int from = result.IndexOf(":", start + itemName.Length)+2;

                // get status_code index. Find "\"" after status_code.
                end = result.IndexOf("\"", from+1);
            
                // set to values
                strs.Add(result.Substring(from, end-from));
            }
            return strs;
        }

        /// <summary>
        /// Sends the code_version action with only the product id, without key or machine. The
        /// request runs on Task.Run, and any exception is logged and rethrown to CheckServer.
        /// </summary>
        internal async Task<string> PostDataCheck()
        {
            Dictionary<string, string> values;
            try
            {
                values = new Dictionary<string, string>{
                        { "woo_sl_action", "code_version" },
                        { "product_unique_id", product_id },
                    };
                logger.Info("product_id : {0}", product_id);
                return await Task.Run(() => PostData(values));
            }
            catch (Exception e)
            {
                logger.Error("error : {0}", e.Message);
                throw;
            }

        }

        /// <summary>
        /// Gets an HttpClient from Proxy and sends the values as a GET query appended to
        /// rest_web_address. The reply body is returned whatever the HTTP status. The result is
        /// null only when no client was made; network failures and timeouts are logged and
        /// rethrown.
        /// </summary>
        private async Task<string> PostData(Dictionary<string, string> values)
        {
            try
            {
                Proxy p = new Proxy();
                p.MakeProxy(out HttpClient client);



                if(client == null)
                    return null;
                // A request that takes longer than 9 seconds ends in an exception, which the catch
                // below rethrows.
                client.Timeout = TimeSpan.FromMilliseconds(9000);


                // The query string starts with '?', so rest_web_address must not already contain a
                // query.
                string postData = rest_web_address + MakeHttpStrings(values);
                var content = await client.GetAsync(postData);
                var contents = await content.Content.ReadAsStringAsync(); logger.Info("PostData() ");

                return contents;
            }
            catch (Exception e)
            {
                logger.Error("Error: {0}", e.Message);
                throw;
            }
        }
        /// <summary>
        /// サーバーへライセンス情報を送る（ドメイン＋ライセンス番号）
        /// </summary>
        /// <returns></returns>

        private async Task<string> PostDataMain(String licenseNumber, string post_way, string domain)
        {
            Dictionary<string, string> values;
            // Deactivation sends the domain only when settings.IsLimitDeactivateDomainLicense() is
            // true; otherwise the server receives just the key. The literal equals Nsp.DEACTIVATE.
            if(post_way == "deactivate")
            {
                values = new Dictionary<string, string>{
                    { "woo_sl_action", post_way },
                    { "product_unique_id", product_id },
                    { "licence_key", licenseNumber }
                };
                if(settings.IsLimitDeactivateDomainLicense())
                    values.Add("domain", domain);
            }
            else
            { 
                // Activation and status checks always include the domain.
                values = new Dictionary<string, string>{
                    { "woo_sl_action", post_way },
                    { "product_unique_id", product_id },
                    { "domain", domain },
                    { "licence_key", licenseNumber }
                };
            }
            logger.Info("post_way:{0} product_unique_id:{1}", post_way, product_id);
            return await PostData(values);
        }

        /// <summary>
        /// Joins the pairs in dictionary enumeration order and URL-encodes only the values, so the
        /// '+', '/' and '=' of the Base64 machine value are percent-encoded. Example: {a: "x y", b:
        /// "1"} gives ?a=x+y&amp;b=1, and an empty dictionary gives an empty string.
        /// </summary>
        private string MakeHttpStrings(Dictionary<string, string> param)
        {
            string post_str = "";

            foreach (var d in param)
            {
                if (post_str == "")
                    post_str += "?";
                else
                    post_str += "&";

                post_str += d.Key + "=" + WebUtility.UrlEncode(d.Value);
            }
            return post_str;
        }
        /// <summary>
        /// サーバーへライセンスの認証状態を照会する（ドメイン＋ライセンス番号）
        /// </summary>
        /// <returns></returns>
        internal async Task<Ans> CheckLicenseMain()
        {
            // Needs Li.individualKey, which LocalLicenseChecker fills from the registry. Without
            // it no request is made: the registry entry and Li state are cleared and NON is
            // returned.
            try
            {
                // 引数なしだとアクティベートしたローカルドメインでライセンス照会
                if (!string.IsNullOrEmpty(Li.individualKey))
                {
                    string result = await PostDataMain(Li.individualKey, Nsp.CHECK, localDm);

                    logger.Info("PostDataMain. result:" + result);

                    if (string.IsNullOrEmpty(result))
                    {
                        logger.Warn("ERR.");
                        return Ans.ERR;
                    }

                    var ret2 = GetAck(result, Nsp.C_STATUS_CODE).FirstOrDefault();

                    logger.Info("GetAck. ret2:" + ret2);

                    // A missing code or an e-code means the server no longer accepts the key for
                    // this machine, so the local activation is removed.
                    if (ret2 == null || ret2.Contains("e"))
                    {
                        logger.Warn("local OK, error -> 未認証 code:{0}", ret2);
                        reg.ClearLicenseRegData();
                        Li.individualKey = null;
                        Li.la = false;
                        return Ans.NON;
                    }
                    else if (ret2.Contains("s"))
                    {
                        logger.Info("local OK, code:{0}", ret2);

                        // After an s-code, licence_status must equal active. Any other value, or
                        // none at all, clears the local state and gives NAK.
                        var ret = GetAck(result, Nsp.C_LICENSE_STATUS).FirstOrDefault();
                        if (ret != Nsp.R_ACTIVE)
                        {
                            logger.Warn("local OK, NON -> 無効 license_status:{0}", ret);
                            reg.ClearLicenseRegData();
                            Li.individualKey = null;
                            Li.la = false;

                            return Ans.NAK;
                        }

                        // s203 is treated like a rejection even though it holds an s.
                        if (ret2 == "s203")
                        {

                            logger.Warn("local OK, error -> 未認証 code:{0}", ret2);
                            reg.ClearLicenseRegData();
                            Li.individualKey = null;
                            Li.la = false;
                            return Ans.NON;
                        }

                        logger.Info("local OK, success -> 認証 code:{0}", ret2);
                        Li.la = true;
                        return Ans.ACK;

                    }
                }
                else
                {
                    logger.Info("local license nothing. NON");
                    reg.ClearLicenseRegData();
                    Li.individualKey = null;
                    Li.la = false;
                    return Ans.NON;
                }
                // Reached only when the code has neither letter; such a reply counts as ACK and
                // leaves Li.la unchanged.
                return Ans.ACK;
            }
            catch (Exception e)
            {
                // Network failures and timeouts leave the registry and Li state untouched and
                // return ERR.
                logger.Error("error -> {0}", e.Message);

                return Ans.ERR;
            }
        }

        /// <summary>
        /// サーバーへライセンスの登録数を照会する（ドメイン＋ライセンス番号）
        /// The seat counts are read from the status-check answer, items licence_instances / licence_max_instances.
        /// </summary>
        /// <returns>照会結果 (登録数 / 上限数)</returns>
        internal async Task<Common.Core.LicenseStatusReturn> LicenseCheck(string licenseStr)
        {
            // Nothing is thrown to the caller. A null reply becomes an empty string, and a missing
            // or non-numeric count becomes 0 because TryParse sets its out value to 0 on failure,
            // so 0 / 0 can mean no data. On an exception the object is returned as constructed.
            var ret = new Common.Core.LicenseStatusReturn();
            try
            {
                string result = await PostDataMain(licenseStr, Nsp.CHECK, localDm) ?? string.Empty;
                int.TryParse(GetAck(result, "licence_instances").FirstOrDefault(), out int registerd);
                int.TryParse(GetAck(result, "licence_max_instances").FirstOrDefault(), out int max);
                ret.registerdInstance = registerd;
                ret.maxInstance = max;
                logger.Info("LicenseCheck() {0} / {1}", registerd, max);
            }
            catch (Exception e)
            {
                logger.Error("error -> {0}", e.Message);
            }
            return ret;
        }

        /// <summary>
        /// レジストリ情報とコンピュータ名をチェック
        /// </summary>
        /// <returns></returns>
        internal Ans LocalLicenseChecker()
        {
            // Makes no network call. Both registry values must be non-empty, or the result is NON.
            // When both exist, the stored key is decrypted into Li.individualKey even if the
            // machine check then fails. ACK requires the stored K value to equal this machine's
            // encrypted name; a different computer name encrypts to a different value and gives
            // NAK.
            logger.Info(": Start.");
            string regDataK = reg.GetRegkeyK();
            string regDataL = reg.GetRegkeyL();
            logger.Info("regDataK:\t"+ regDataK);
            // The key value is logged only as set or none.
            logger.Info("regDataL:\t"+ (string.IsNullOrEmpty(regDataL) ? "(none)" : "(set)"));

            // then switch new machine.
            if (string.IsNullOrEmpty(regDataK) || string.IsNullOrEmpty(regDataL))
            {
                Li.la = false;
                logger.Warn("localDM check : NON");
                return Ans.NON;

            }
            else
            {
                Li.individualKey = enc.GetDecryptString(regDataL);
                if(localDm == regDataK)
                {
                    Li.la = true;
                    logger.Info("localDM check : ACK");
                    return Ans.ACK;
                }
                Li.la = false;
                logger.Error("localDM check : NAK");
                return Ans.NAK;
            }
        }
        /// <summary>
        /// 指定したアドレスのWEBサイトへ最大5回のPINGを実施する
        /// </summary>
        /// <param name="ip">WEBアドレス</param>
        /// <returns>失敗/成功（アドレス）</returns>
        private bool Ping(string ip)
        {
            // Tries up to five times and returns at the first success. An address that is not a
            // valid absolute URI makes the Uri constructor throw, and nothing here catches it.
            var ping = new Ping();
            for (int i = 0; i < 5; ++i)
            {
                Uri uri = new Uri(ip);
                if (ping.Send(uri.Host).Status == IPStatus.Success)
                {
                    logger.Info("Ping() : Success");
                    return true;
                }
            }
            logger.Info("Ping() : Failed.");
            return false;
        }

        public static bool IsNetworkAvailable()
        {
            // Zero as the minimum speed accepts an adapter of any speed.
            return IsNetworkAvailable(0);
        }

        public static bool IsNetworkAvailable(long minimumSpeed)
        {
            // Beyond the system-wide check, one adapter must pass every filter below for the
            // result to be true. Adapters with "virtual" in their name or description are skipped,
            // so a machine whose only working link is such an adapter counts as offline, and
            // CheckServer then reports DISCON.
            if (!NetworkInterface.GetIsNetworkAvailable())
                return false;

            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                // discard because of standard reasons
                if ((ni.OperationalStatus != OperationalStatus.Up) ||
                    (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback) ||
                    (ni.NetworkInterfaceType == NetworkInterfaceType.Tunnel))
                    continue;

                // this allow to filter modems, serial, etc.
                if (ni.Speed < minimumSpeed)
                    continue;

                // 2023.03.11 The PC what has Cisco AnyConnect has detected "Cisco Anyconnect Secure Mobility Client Virtual Miniport Adapter for Windows x64"
                // discard virtual cards (virtual box, virtual pc, etc.)
                if ((ni.Description.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) >= 0) ||
                    (ni.Name.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) >= 0))
                    continue;

                // discard "Microsoft Loopback Adapter", it will not show as NetworkInterfaceType.Loopback but as Ethernet Card.
                if (ni.Description.Equals("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase))
                    continue;

                return true;
            }
            return false;
        }
    }
}
