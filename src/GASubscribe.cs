/*
 * Builds the Google Analytics Measurement Protocol collect URL from values in HKEY_LOCAL_MACHINE,
 * with the constants as fallbacks. Initialize must run before PostLink, because only GetGASendID
 * assigns SecretKey, Measurement_id and CollectHost. If it has not run, PostLink concatenates
 * nulls as empty text and yields "/mp/collect?measurement_id=&api_secret=". Two independent
 * registry flags steer the result: use_dev_id_for_ga chooses which secret and ID pair is loaded,
 * and develop_mode chooses the debug or live endpoint. Both flags are reread from the registry on
 * every call.
 */
using Logging;
using Microsoft.Win32;
using CALTETIXDataCollectionLib.Utils;
using System;

namespace DataCollection
{
    /* 3.2. collect
     * ・”api_secret”に与えられている値は、HTTPS で通信するもの方式での値となります。
     * ・curl コマンドのサンプルに記載されている “client_id” は Client ID（Google のアクセス解析用ブラウザ Cookie “_ga ”内）の値を、 “name” は各イベントの名前を、 “params” は各イベントのパラメータの値を 利用してください。
     * POST https://www.google-analytics.com/mp/collect?measurement_id=M_ID&api_secret=A_SECRET
     */
    public class GASubscribe
    {
        /// <summary>
        /// Shared instance created when the type is initialized; there is no explicit constructor,
        /// so the default public one can still create other instances.
        /// </summary>
        public static GASubscribe Instance { get; } = new GASubscribe();
        public string HostURL { get; private set; }

        // API secret
        public string SecretKey { get; private set; }

        // API Measurement ID
        public string Measurement_id { get; private set; }

        // Scheme and host that PostLink posts to
        public string CollectHost { get; private set; }

        // Initialize
        public void Initialize()
        {
            Logger.Log(Logger.LogSeverity.Info, "Initialize begin");
            try
            {
                // PostLink does not use HostURL, so URL building does not depend on it.
                this.HostURL = Constants.GA_GUIDE_GTAG_URL;
                GetGASendID();
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "Initialize has exception: " + ex.Message);
            }
            finally
            {
            }
            Logger.Log(Logger.LogSeverity.Info, "Initialize end");
        }

        public string PostLink
        {
            get
            {
                string result = string.Empty;
                if (IsDevelopingMode())
                {
                    result = this.CollectHost + "/debug/mp/collect" + "?measurement_id=" + this.Measurement_id + "&api_secret=" + this.SecretKey;
                }
                else
                {
                    result = this.CollectHost + "/mp/collect" + "?measurement_id=" + this.Measurement_id + "&api_secret=" + this.SecretKey;
                }
                // Only the measurement ID is logged; the secret, which sits in the returned URL,
                // is not.
                Logger.Log(Logger.LogSeverity.Info, "PostLink measurement_id: " + this.Measurement_id);
                return result;

            }
        }

        private void GetGASendID()
        {
            Logger.Log(Logger.LogSeverity.Info, "GetGASendID begin");
            try
            {
                // The pair is chosen once here, so a later change to use_dev_id_for_ga needs
                // another Initialize to take effect.
                if (IsUseDevIdForGa() == true)
                {
                    // for Develop
                    string apiSecret = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, Constants.DATACOLLECTION_REG_PATH, Constants.API_SECRET_DEVELOP)?.ToString();
                    // A value that exists but is empty also falls back to the default.
                    this.SecretKey = string.IsNullOrEmpty(apiSecret) ? Constants.API_SECRET_DEVELOP_DEFAULTVALUE : apiSecret;
                    string measurementId = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, Constants.DATACOLLECTION_REG_PATH, Constants.MEASUREMENT_ID_DEVELOP)?.ToString();
                    this.Measurement_id = string.IsNullOrEmpty(measurementId) ? Constants.MEASUREMENT_ID_DEVELOP_DEFAULTVALUE : measurementId;
                }
                else
                {
                    // for Product
                    string apiSecret = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, Constants.DATACOLLECTION_REG_PATH, Constants.API_SECRET_PRODUCT)?.ToString();
                    this.SecretKey = string.IsNullOrEmpty(apiSecret) ? Constants.API_SECRET_PRODUCT_DEFAULTVALUE : apiSecret;
                    string measurementId = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, Constants.DATACOLLECTION_REG_PATH, Constants.MEASUREMENT_ID_PRODUCT)?.ToString();
                    this.Measurement_id = string.IsNullOrEmpty(measurementId) ? Constants.MEASUREMENT_ID_PRODUCT_DEFAULTVALUE : measurementId;
                }
                // The collect host applies to both the develop and product pairs.
                string collectHost = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, Constants.DATACOLLECTION_REG_PATH, Constants.COLLECT_HOST)?.ToString();
                this.CollectHost = string.IsNullOrEmpty(collectHost) ? Constants.COLLECT_HOST_DEFAULTVALUE : collectHost;
            }
            catch (Exception ex)
            {
                // If a read throws partway, the properties already assigned keep their new values
                // and the rest keep their earlier ones, which are null on the first call.
                Logger.Log(Logger.LogSeverity.Error, "GetGASendID has exception: " + ex.Message);
            }
            finally
            {
            }
            Logger.Log(Logger.LogSeverity.Info, "GetGASendID end Measurement_id:" + this.Measurement_id);
        }
        public bool IsUseDevIdForGa()
        {
            Logger.Log(Logger.LogSeverity.Info, "IsUseDevIdForGa begin");
            Boolean isEnable = false;
            try
            {
                // Reads develop_mode or use_dev_id_for_ga only when RegistryUtils reports the
                // DataCollection subkey; otherwise the method returns false.
                if (RegistryUtils.IsRegKeyExisting(RegistryHive.LocalMachine, Constants.CALTETIX_REG_PATH, Constants.DATACOLLECTION_REG_KEY_NAME))
                {
                    string enable = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, Constants.DATACOLLECTION_REG_PATH, Constants.USE_DEV_ID_FOR_GA)?.ToString();
                    if (!string.IsNullOrEmpty(enable))
                    {
                        // Any integer other than zero enables the flag: "1" or "-3" gives true and
                        // "0" gives false. Text such as "yes" makes int.Parse throw, and the catch
                        // below then leaves the result false.
                        isEnable = int.Parse(enable) != 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "IsUseDevIdForGa has exception: " + ex.Message);
            }
            finally
            {
            }
            Logger.Log(Logger.LogSeverity.Info, $"IsUseDevIdForGa end, isEnable: {isEnable}");
            return isEnable;
        }

        /// <summary>
        /// This follows the same parsing and fallback rules as IsUseDevIdForGa, but for the
        /// develop_mode value.
        /// </summary>
        public bool IsDevelopingMode()
        {
            Logger.Log(Logger.LogSeverity.Info, "IsDevelopingMode begin");
            Boolean isDevelop = false;
            try
            {
                if (RegistryUtils.IsRegKeyExisting(RegistryHive.LocalMachine, Constants.CALTETIX_REG_PATH, Constants.DATACOLLECTION_REG_KEY_NAME))
                {
                    string developMode = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, Constants.DATACOLLECTION_REG_PATH, Constants.DEVELOPMODE_REG_KEY_NAME)?.ToString();
                    if (!string.IsNullOrEmpty(developMode))
                    {
                        isDevelop = int.Parse(developMode) != 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "IsDevelopingMode has exception: " + ex.Message);
            }
            finally
            {
            }
            Logger.Log(Logger.LogSeverity.Info, $"IsDevelopingMode end, isDevelop: {isDevelop}");
            return isDevelop;
        }
    }
}
