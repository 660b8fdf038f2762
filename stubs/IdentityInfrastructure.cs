// Stand-ins for small outside libraries the identity services use: the vendor's logging, its
// never-translate marker, and the query-string helpers of RestSharp.Contrib (handed on to
// System.Web.HttpUtility).
using System;
using System.Collections.Specialized;
using System.Diagnostics;

namespace ObsaDex.Logging
{
    /// <summary>Writes to the trace listeners; never throws.</summary>
    public static class Log
    {
        private static void Write(string level, string message)
        {
            try
            {
                Trace.WriteLine(string.Format("{0:o} {1}: {2}", DateTime.Now, level, message));
            }
            catch
            {
            }
        }

        public static void Info(string message) => Write("Info", message);
        public static void Verbose(string message) => Write("Verbose", message);
        public static void Warning(string message) => Write("Warning", message);
        public static void Error(string message) => Write("Error", message);
        public static void Exception(Exception ex) => Write("Exception", ex?.ToString());
    }
}

namespace NeverTranslateNS
{
    public static class NeverTranslateClass
    {
        /// <summary>Marks a literal that is never localised; returns it as it is.</summary>
        public static string NeverTranslate(this string value)
        {
            return value;
        }
    }
}

namespace RestSharp.Contrib
{
    public static class HttpUtility
    {
        public static NameValueCollection ParseQueryString(string query)
        {
            return System.Web.HttpUtility.ParseQueryString(query);
        }

        public static string UrlEncode(string value)
        {
            return System.Web.HttpUtility.UrlEncode(value);
        }
    }
}
