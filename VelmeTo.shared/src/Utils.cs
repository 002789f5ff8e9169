/*
 * Static helpers that turn numbers into inline CSS style strings or CSS class names, hash a salted
 * string, check a join time against a fixed founder cutoff, and fill text placeholders with fixed
 * sample values. GetLevel yields levels 0 to 5, while the colour lookups cover 1 to 5 and return
 * an empty string for any other value. The placeholder and sample arrays are shared static state,
 * paired by index.
 */
using System;
using System.Security.Cryptography;

namespace VelmeTo.shared
{
    public static class Utils
    {
        /// <summary>
        /// A join time strictly earlier than this instant counts as founder; this exact second does
        /// not.
        /// </summary>
        private static DateTime dtFounderMemberCutoff = new DateTime(2024, 6, 30, 23, 59, 59);

        public static int GetLevel(int? Severity, Boolean cb3Color)
        {
            // A null Severity fails every lifted comparison and falls to the final else, giving 5.
            // Examples: -3 gives 0, 0 gives 1, 15 gives 2, 41 gives 3 because that branch is
            // tested first, 90 gives 5.
            if (Severity < 0)
                return 0;
            else if (Severity == 0)
                return 1;
            else if (Severity >= 1 && Severity <= 20)
                return 2;
            else if (Severity >= 21 && Severity <= 41)
                return 3;
            else if (Severity >= 41 && Severity <= 70)
                return 4;
            else if (Severity >= 71)
                return 5;
            else
                return 5;
        }

        /// <summary>
        /// Level 0 from GetLevel has no case here, so it gets an empty string and no style.
        /// </summary>
        public static string GetColorForLevel(int level)
        {
            switch (level)
            {
                case 1:
                    return "background-color:green; color:white;";
                case 2:
                    return "background-color:cyan; color:black;";
                case 3:
                    return "background-color:yellow; color:black;";
                case 4:
                    return "background-color:magenta; color:white;";
                case 5:
                    return "background-color:red; color:white;";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Matches GetColorForLevel except level 1, which is white background with black text.
        /// </summary>
        public static string GetColorForSampleLevel(int level)
        {
            switch (level)
            {
                case 1:
                    return "background-color:white; color:black;";
                case 2:
                    return "background-color:cyan; color:black;";
                case 3:
                    return "background-color:yellow; color:black;";
                case 4:
                    return "background-color:magenta; color:white;";
                case 5:
                    return "background-color:red; color:white;";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Sets text colour only, with no background, on the same 1 to 5 scale.
        /// </summary>
        public static string GetColorForVial(int level)
        {
            switch (level)
            {
                case 1:
                    return "color:green;";
                case 2:
                    return "color:cyan;";
                case 3:
                    return "color:yellow;";
                case 4:
                    return "color:magenta;";
                case 5:
                    return "color:red;";
                default:
                    return "";
            }
        }

        // NOTE: See: Basic Cryptography in ASP.NET Core
        public static string StringToHash(string data, string salt, HashAlgorithm algorithm)
        {
            // The salt is appended after the data before UTF-8 encoding, so the same pair always
            // gives the same hash; a null data or salt joins as an empty string.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data + salt);
            byte[] hashBytes = algorithm.ComputeHash(bytes);
            // BitConverter gives uppercase hex pairs joined by dashes, such as "0A-1B"; callers
            // wanting plain hex must lower-case it and strip the dashes.
            string hashValue = BitConverter.ToString(hashBytes);
            return hashValue;
        }

        private static void testHash()
        {
            // Shows the normalising step: lower-case, then remove dashes, to get a plain hex
            // digest.
            string md5Hash = StringToHash("this is my test string", "salt1", new System.Security.Cryptography.MD5CryptoServiceProvider()).ToLower().Replace("-", "");
            string sha1Hash = StringToHash("this is my test string", "salt3", new System.Security.Cryptography.SHA1CryptoServiceProvider()).ToLower().Replace("-", "");
            string sha256Hash = StringToHash("this is my test string", "salt4", new System.Security.Cryptography.SHA256CryptoServiceProvider()).ToLower().Replace("-", "");
            string sha384Hash = StringToHash("this is my test string", "salt5", new System.Security.Cryptography.SHA384CryptoServiceProvider()).ToLower().Replace("-", "");
            string sha512Hash = StringToHash("this is my test string", "salt6", new System.Security.Cryptography.SHA512CryptoServiceProvider()).ToLower().Replace("-", "");
        }

        public static string GetColorForStock(int? havestock)
        {
            // A null count fails the == 0 test, so it gets no style like any nonzero count.
            if (havestock == 0)
                return "background-color:salmon";
            else
                return "";
        }

        public static Boolean isFounder(object timejoined)
        {
            if (timejoined == null)
                return false;

            DateTime timejoinedDT;
            // Parses the value's text form using the current culture; anything that does not parse
            // counts as not a founder.
            if (DateTime.TryParse(timejoined.ToString(), out timejoinedDT))
            {
                if (timejoinedDT < dtFounderMemberCutoff)
                    return true;
            }

            return false;
        }

        public static DateTime GetFounderMemberCuttoff()
        {
            return dtFounderMemberCutoff;
        }

        public static string GetColorForMembershipRenewalDays(int? days)
        {
            // Negative gives red, 0 to 100 amber, 101 and above green; null fails both comparisons
            // and ends up green.
            if (days < 0)
                return "highlight-item-red";
            else if (days < 101)
                return "highlight-item-amber";
            else
                return "highlight-item-green";
        }

        #region SMS_Texting

        /// <summary>
        /// Placeholders pair by index with examples, so both arrays must keep the same length and
        /// order.
        /// </summary>
        static string[] cmds = new string[] { "#full#", "#first#", "#last#", "#company#" };

        static string[] examples = new string[] { "Ken Bruce", "Ken", "Bruce", "Greatest Hits Radio" };

        public static string ReplaceCmds(string text)
        {
            // Newlines become HTML breaks before placeholders are swapped; a null text throws
            // here.
            string newText = text.Replace("\n", "<br>");
            for (int i = 0; i < cmds.Length; i++)
            {
                newText = newText.Replace(cmds[i], examples[i]);
            }
            return newText;
        }

        public static string[] GetCmds()
        {
            // Returns the shared array itself, not a copy, so a caller that changes it changes
            // what ReplaceCmds uses.
            return cmds;
        }

        public static string[] GetExamples()
        {
            return examples;
        }

        #endregion
    }
}
