using System;
using System.Globalization;

namespace ProcessPac.ppSupport
{
    /// <summary>
    /// Who and when, for the edit stamp stored with process properties.
    /// </summary>
    public static class Utility
    {
        public static string GetEditUserName()
        {
            return Environment.UserName;
        }

        /// <summary>
        /// The current local time as "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        public static string GetEditDateAsString()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
