using System;

namespace LockyWinBlocker.configuration
{
    class ConfigData
    {
        public static String login;
        public static String pin;

        /// <summary>
        /// Base address; endpoint names like "pair" and "login" are appended directly, so it must
        /// end with "/". The environment variable LOCKY_API_URL, where set, takes its place.
        /// </summary>
        public static String url = Environment.GetEnvironmentVariable("LOCKY_API_URL") ?? "https://kid-api.example/locky-api/v1/kid/";
        /// <summary>
        /// Two DNS servers, comma separated, used by the family-safe DNS setting.
        /// </summary>
        public static String childProtectionDNS = "185.228.168.168,185.228.169.168";

        public static String LockyRegistryPath = @"SOFTWARE\LockyWinBlocker";
    }
}
