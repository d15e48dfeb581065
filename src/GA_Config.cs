/*
 * Keeps the client ID, grouping number and install date in memory and persists them as JSON in
 * appdata.json under the common application data folder. Load replaces the in-memory data with the
 * file contents. Save and SaveClientId write the whole object back. The property setters change
 * memory only. Callers normally go through the shared Instance and call Load before reading;
 * otherwise the properties return the empty values of a new ConfigData. Every file operation logs
 * its exception instead of throwing.
 */
using Logging;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;

namespace DataCollection
{
    /* Config of the client ID consists of:
     * 1. Grouping Number
     * 2. InstallDate
     * 
     * the config data will be saved to the file "appdata.json"
     */
    class ConfigData
    {
        /// <summary>
        /// Json.NET uses these property names as the JSON keys, for example
        /// {"GA_Client_ID":"…","GA_Grouping_Num":…,"GA_Install_Date":…}.
        /// </summary>
        public string GA_Client_ID { get; set; }
        public string GA_Grouping_Num { get; set; }
        public string GA_Install_Date { get; set; }
    }
    public class GAConfig
    {

        private ConfigData _app_config_data = new ConfigData();
        /// <summary>
        /// The path is fixed, is computed once per instance, and sits inside the
        /// DataClientIdFetcher.exe.WebView2 folder.
        /// </summary>
        private string _appdata_filepath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
            + @"\NEC\Power\DataCollection\DataClientIdFetcher.exe.WebView2\appdata.json";

        public GAConfig() { }

        public void Load()
        {
            Logger.Log(Logger.LogSeverity.Info, "Load begin");
            try
            {
                // A missing or unreadable file throws here; the catch then leaves the previously
                // held data unchanged.
                string jsonData = File.ReadAllText(_appdata_filepath, Encoding.UTF8);
                Logger.Log(Logger.LogSeverity.Info, "Load jsonData:" + jsonData);
                // A file holding the JSON literal null sets the data to null. The getters then
                // return null, or empty for InstallDate.
                _app_config_data = JsonConvert.DeserializeObject<ConfigData>(jsonData);
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "Load has exception: " + ex.Message);
            }
            finally
            {
            }
            Logger.Log(Logger.LogSeverity.Info, "Load end");
        }

        public Boolean Save()
        {
            Logger.Log(Logger.LogSeverity.Info, "Save begin");
            try
            {
                // The data is null only after Load has deserialized a null.
                if (_app_config_data == null)
                {
                    Logger.Log(Logger.LogSeverity.Error, "Save, data is null");
                    return false;
                }
                string data = JsonConvert.SerializeObject(_app_config_data);
                // File.WriteAllText writes UTF-8 without a byte order mark, which Load reads back
                // with Encoding.UTF8.
                File.WriteAllText(_appdata_filepath, data);
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "Save has exception: " + ex.Message);
                // Callers learn of a failure only from the false return value and the log.
                return false;
            }
            finally
            {
            }
            Logger.Log(Logger.LogSeverity.Info, "Save end");
            return true;
        }

        public void SaveClientId(string clientId)
        {
            Logger.Log(Logger.LogSeverity.Info, "SaveClientId begin, clientid: " + clientId);
            try
            {
                // If the reload still yields null, the assignment below throws
                // NullReferenceException; the catch logs it and nothing is written.
                if (_app_config_data == null)
                {
                    Logger.Log(Logger.LogSeverity.Error, "SaveClientId, data is null, to load again");
                    Load();
                }
                // The file is not reread here, so the grouping number and install date held in
                // memory overwrite whatever the file currently holds.
                _app_config_data.GA_Client_ID = clientId;
                string data = JsonConvert.SerializeObject(_app_config_data);
                File.WriteAllText(_appdata_filepath, data);
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "SaveClientId has exception: " + ex.Message);
            }
            finally
            {
            }
            Logger.Log(Logger.LogSeverity.Info, "SaveClientId end");
        }

        /// <summary>
        /// The setter changes memory only; Save or SaveClientId must run to persist the value.
        /// </summary>
        public string ClinetID
        {
            get
            {
                if (this._app_config_data == null)
                {
                    return null;
                }
                return this._app_config_data.GA_Client_ID;
            }
            set
            {
                this._app_config_data.GA_Client_ID = value;
            }
        }

        public string GroupingNum
        {
            get
            {
                if (this._app_config_data == null)
                {
                    return null;
                }
                return this._app_config_data.GA_Grouping_Num;
            }
            set
            {
                this._app_config_data.GA_Grouping_Num = value;
            }
        }

        public string InstallDate
        {
            get
            {
                if (this._app_config_data == null)
                {
                    // When no data is held, InstallDate returns string.Empty, whereas ClinetID and
                    // GroupingNum return null.
                    return string.Empty;
                }
                return this._app_config_data.GA_Install_Date;
            }
            set
            {
                this._app_config_data.GA_Install_Date = value;
            }
        }

        public Boolean IsCliendIdExist()
        {
            // Returns false for both a null and an empty client ID, so callers need not tell the
            // two apart.
            return !string.IsNullOrEmpty(this.ClinetID);
        }

        public Boolean IsUsingDefaultCliendId()
        {
            // Equals is called on the constant, so a null ClinetID gives false instead of
            // throwing.
            return Constants.INVALID_CLIENT_ID.Equals(this.ClinetID);
        }
        /// <summary>
        /// Created during type initialization, so it holds empty data until Load is called on it.
        /// </summary>
        public static GAConfig Instance { get; } = new GAConfig();
    }
}
