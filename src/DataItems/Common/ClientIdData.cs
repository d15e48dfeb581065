/*
 * Provides two process-wide singletons: one holding a client ID that is copied from GAConfig when
 * the instance is created, and one producing a session ID. Each read of SessionID hashes the
 * current Unix milliseconds, the host name and the process ID with MD5, so two reads give
 * different values unless they fall in the same millisecond.
 */
using Newtonsoft.Json;
using System.Text;
using DataCollection.Common;
using System;
using System.Net;
using System.Security.Cryptography;
using System.Numerics;
using System.Diagnostics;
using Microsoft.Win32;
using CyviVio.Utils;

namespace DataCollection.DataItems.Common
{
    public  class ClientIdData
    {
        public static ClientIdData Instance { get; } = new ClientIdData();

        public string ClientID { get; set; } = GAConfig.Instance.ClinetID;
    }

    public class SessionIdData
    {
        public static SessionIdData Instance { get; } = new SessionIdData();

        public string SessionID
        {
            get
            {
                return ComputeMD5();
            }
        }

        private string ComputeMD5()
        {
            var machine_name = Dns.GetHostName();
            var pid = Process.GetCurrentProcess().Id;

            var machine_name_pid = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString() + machine_name + pid.ToString();
            var session_id = string.Empty;
            using (MD5 md5Hash = MD5.Create())
            {
                byte[] data = Encoding.UTF8.GetBytes(machine_name_pid);
                // The 32-digit hex digest is parsed as a BigInteger; with the HexNumber style, a
                // first digit of 8 to f makes the value negative. That is why "-" is stripped from
                // the decimal text before its first 19 digits are kept.
                session_id = BigInteger.Parse(BitConverter.ToString(md5Hash.ComputeHash(data)).Replace("-", "").ToLower(), System.Globalization.NumberStyles.HexNumber).ToString("D").Replace("-", "").Substring(0, 19);
            }
            return session_id;
        }
    }
}
