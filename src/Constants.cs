/*
 * Holds the fixed settings for the data collection code. These are the HKLM registry path and the
 * value names read by GASubscribe, the fallback credentials and collect host used when those
 * values are empty, the database file location, and the client ID that GAConfig treats as the
 * default one.
 */
using System;

namespace DataCollection
{
    class Constants
    {
        // for Guide
        public const string GA_GUIDE_GTAG_URL = @"https://assets.local/guide_gtag_les.html";

        // for Registry
        public const string CALTETIX_REG_PATH = @"SOFTWARE\CALTETIX";
        /// <summary>
        /// Subkey name that GASubscribe checks for under CALTETIX_REG_PATH before it reads
        /// develop_mode or use_dev_id_for_ga.
        /// </summary>
        public const string DATACOLLECTION_REG_KEY_NAME = @"DataCollection";
        /// <summary>
        /// Constants are concatenated at compile time, so this is always
        /// SOFTWARE\CALTETIX\DataCollection; changing either part moves every lookup.
        /// </summary>
        public const string DATACOLLECTION_REG_PATH = CALTETIX_REG_PATH + "\\" + DATACOLLECTION_REG_KEY_NAME;
        /// <summary>
        /// Names of values read from under DATACOLLECTION_REG_PATH in HKEY_LOCAL_MACHINE.
        /// </summary>
        public const string DEVELOPMODE_REG_KEY_NAME = @"develop_mode";
        public const string ENABLE_REG_KEY_NAME = @"enable";
        public const string GROUPING_MAX_REG_KEY_NAME = @"grouping_max";
        public const string GROUPING_DURATION_REG_KEY_NAME = @"grouping_duration";
        public const string ENABLE_DUMP_REPORT_REG_KEY_NAME = @"enable_dump_report";
        public const string RESEND_GADATA_INTERVAL_REG_KEY_NAME = @"resend_gadata_interval";
        public const string USE_DEV_ID_FOR_GA = "use_dev_id_for_ga";
        public const string SEND_DATA_WITHOUT_ACTIVATION = "send_data_without_activation";
        public const string API_SECRET_DEVELOP = @"api_secret_develop";
        /// <summary>
        /// GetGASendID uses each *_DEFAULTVALUE string when the matching registry value is missing
        /// or empty.
        /// </summary>
        public const string API_SECRET_DEVELOP_DEFAULTVALUE = "YOUR_API_SECRET_DEVELOP";
        public const string API_SECRET_PRODUCT = @"api_secret_product";
        public const string API_SECRET_PRODUCT_DEFAULTVALUE = "YOUR_API_SECRET_PRODUCT";
        public const string MEASUREMENT_ID_DEVELOP = @"measurement_id_develop";
        public const string MEASUREMENT_ID_DEVELOP_DEFAULTVALUE = "YOUR_MEASUREMENT_ID_DEVELOP";
        public const string MEASUREMENT_ID_PRODUCT = @"measurement_id_product";
        public const string MEASUREMENT_ID_PRODUCT_DEFAULTVALUE = "YOUR_MEASUREMENT_ID_PRODUCT";
        public const string COLLECT_HOST = @"collect_host";
        /// <summary>
        /// Scheme and host with no trailing slash, because PostLink appends paths that start with
        /// "/".
        /// </summary>
        public const string COLLECT_HOST_DEFAULTVALUE = "https://www.google-analytics.com";


        // for DB
        public const string GA_DB_FILENAME = @"GADataDb.db";
        /// <summary>
        /// This is static readonly rather than const because the common application data folder is
        /// resolved at run time, once, when the type is initialized.
        /// </summary>
        public static readonly string GA_DB_FILEPATH
            = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
            + @"\NEC\Power\DataCollection\" + GA_DB_FILENAME;

        // for config
        public const string INVALID_CLIENT_ID = @"551715191.1725500381";
    }
}
