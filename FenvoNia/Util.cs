using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Static helpers only. The two developer flags are plain statics that stay false until read from
/// the ini file.
/// </summary>
public class Util
{
    // project related reference
    private const string ProjectIniFile = "WelleTro.ini";  // for storing developer-only flags

    #region Win32 API

    /// <summary>
    /// Binds the Unicode export by its exact name, and nSize counts characters, not bytes. The
    /// return value is the number of characters copied and is not used below.
    /// </summary>
    [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, SetLastError = true, ExactSpelling = true)]
    public static extern int /*DWORD*/ GetPrivateProfileString(
      string /*LPCTSTR*/ lpAppName, // section name
      string /*LPCTSTR*/ lpKeyName, // key name
      string /*LPCTSTR*/ lpDefault, // default string
      string /*[Out]*/ /*LPTSTR*/ lpReturnString, // destination buffer
      int /*DWORD*/ nSize,          // size of destination buffer
      string /*LPCTSTR*/ lpFilename // initialization file name
    );

    /// <summary>
    /// Compares runs of digits by numeric value, so "track2" sorts before "track10". The result is
    /// negative, zero or positive.
    /// </summary>
    [DllImport("shlwapi.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
    public static extern int StrCmpLogicalW(string x, string y);


    [DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
    public static extern int StrFormatByteSize(long fileSize, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer, int bufferSize);

    /// <summary>
    /// Gets the User Agent used by Internet Explorer
    /// </summary>
    /// <param name="option">Always 0x10000001 (pass 0)</param>
    /// <param name="buffer">A pointer to a buffer that receives the length of the User Agent string</param>
    /// <param name="size">A pointer to a DWORD that, on entry, indicates the size of Buffer. On exit, if the function succeeds, it receives the length of the User Agent string copied into Buffer</param>
    /// <returns>If the function succeeds, the return value is zero, else non-zero</returns>
    [DllImport("urlmon.dll")]
    public static extern int ObtainUserAgentString(int option, StringBuilder buffer, ref uint size);

    #endregion

    #region Debug flags

    // Debug info only, based on project ini file

    // flag to enable / disable display debug text on Visual Studio Output window, based on project ini file
    private static bool ShowDebugTextEnable = false;

    // flag to enable/ disable internal test features, based on project ini file
    private static bool InternalTestEnable = false;

    /// <summary>
    /// Read the flag at project ini file, only called at initialize
    /// </summary>
    public static void CheckShowDebugText()
    {
        // A missing ini file or any value other than "1" turns the flag off, even if code had
        // switched it on earlier.
        SetShowDebugText(GetDeveloperFlag("ShowDebugText"));
    }

    public static void SetShowDebugText(bool AEnable)
    {
        ShowDebugTextEnable = AEnable;
    }

    public static bool IsShowDebugText()
    {
        return ShowDebugTextEnable;
    }

    /// <summary>
    /// Read the flag at project ini file, only called at initialize
    /// </summary>
    public static void CheckInternalTest()
    {
        SetInternalTest(GetDeveloperFlag("InternalTest"));
    }

    /// <summary>
    /// This setter is private, so only the ini file decides this flag, while ShowDebugText can also
    /// be switched from code.
    /// </summary>
    private static void SetInternalTest(bool AEnable)
    {
        InternalTestEnable = AEnable;
    }

    public static bool IsInternalTest()
    {
        return InternalTestEnable;
    }

    #endregion

    /// <summary>
    /// Used for debug mode only, capable of print to the Output window
    /// </summary>
    /// <param name="AMsg">Message to be displayed</param>
    public static void PrintDebug(string AMsg)
    {
        // Trace calls are kept only in builds that define TRACE. The text goes to every attached
        // trace listener, not just the debugger.
        Trace.WriteLineIf(ShowDebugTextEnable, "=SynoVia= " + AMsg);
    }

    /// <summary>
    /// Check two Version value and determine which one is lower
    /// </summary>
    /// <param name="AVersion1">e.g "1.2.3.4"</param>
    /// <param name="AVersion2">e.g "1.2.3.4"</param>
    /// <returns>Return 1, 0 or -1: 1 = Version1 is higher than Version2, 0 = Version1 equal to Version2, -1 = Version1 lower than Version2</returns>
    public static int CheckVersionCompatiblity(string AVersion1, string AVersion2)
    {
        // Version throws on null, empty or malformed input such as "1.x", and nothing here catches
        // it. Missing parts rank below zero, so "1.2" against "1.2.0" returns -1, not 0.
        Version v1 = new Version(AVersion1);
        Version v2 = new Version(AVersion2);

        if (v1 > v2)
        {
            return (1);
        }
        if (v1 == v2)
        {
            return (0);
        }

        return (-1);
    }

    /// <summary>
    /// Check if software is set in developer mode to close by default
    /// </summary>
    /// <returns>true if so, else false</returns>
    public static bool GetDoNotRunAtSystemTrayWhenCloseFromIni()
    {
        return GetDeveloperFlag("DoNotRunAtSystemTrayWhenClose");
    }

    #region Project Ini

    /// <summary>
    /// Get a flag from "Settings" category, "Xxxxxx" key in project ini
    /// </summary>
    /// <param name="AFlag">A case senitive string</param>
    /// <returns>True if flag is turned on else False</returns>
    public static bool GetDeveloperFlag(string AFlag)
    {
        String AValue = "0";
        // True only when the ini file exists and the key reads exactly "1"; "true", "yes" or "01"
        // all give false. AValue serves as both the default and the result.
        return (GetProjectIniFlag("Settings", AFlag, AValue, ref AValue) && (AValue == "1"));
    }

    /// <summary>
    /// Get full path of project ini file
    /// </summary>
    /// <returns>return path of ini file in string</returns>
    public static string GetProjectIniFilename()
    {
        // Uses the application base directory, not the working directory, so the file is found
        // next to the executable however the process was started.
        return (Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProjectIniFile));
    }

    /// <summary>
    /// Get a specific flag from ini
    /// </summary>
    /// <param name="category">category field in ini, e.g "Settings"</param>
    /// <param name="key">key field in ini</param>
    /// <param name="defaultvalue">If no entry found, return this value instead</param>
    /// <param name="value">result</param>
    /// <returns>true if the ini file exists, else false</returns>
    public static bool GetProjectIniFlag(string category, string key, string defaultvalue, ref string value)
    {
        string iniFile = GetProjectIniFilename();
        if (File.Exists(iniFile))
        {
            string s = GetIniFileString(iniFile, category, key, defaultvalue);
            // An empty value is treated like a missing key. The method returns true whenever the
            // file exists, even if the key is absent.
            if (s != "")
                value = s;
            else
                value = defaultvalue;
            return (true);
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Get the value of the specified section and key in specified initialization file. If key not found, return default string
    /// </summary>
    /// <param name="iniFile">the initialization file name(path)</param>
    /// <param name="category">the section name</param>
    /// <param name="key">the key name</param>
    /// <param name="defaultValue">the default string if not found</param>
    /// <returns>Return the key value with section name specified in the specified initialization file.</returns>
    public static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
    {
        string s = new string(' ', 1024);
        GetPrivateProfileString(category, key, defaultValue, s, 1024, iniFile);
        // new char[1] holds a single NUL, so Split keeps only the text before the first
        // terminator.
        return (s.Split(new char[1]))[0];
    }

    #region Control Panel File Version

    /// <summary>
    /// Obtain control panel product file version, can be used for future compatibility checking
    /// </summary>
    /// <returns>Value is supposed to be like "d.d.d.d", where d is 0 ~ 9999, unspecified d are 0. If unsuccessful, empty string ("") will be returned.</returns>
    public static string GetAppFileVersion()
    {
        // Under the Visual Studio hosting process the executable is App.vshost.exe, and removing
        // the infix points the lookup at App.exe.
        string executablepath = Process.GetCurrentProcess().MainModule.FileName;

        // handle vshost
        executablepath = executablepath.Replace(".vshost", "");

        try
        {
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(executablepath);
            return (fvi.FileVersion);
        }
        catch
        {
            return "";
        }

    }

    #endregion

    /// <summary>
    /// Get the app exe name with version tag without extension
    /// </summary>
    /// <returns> </returns>
    public static string GetAppExeNameWithoutExt()
    {
        string appName = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
        // handle vshost
        appName = appName.Replace(".vshost", "");

        return appName;
    }

    public static string GetDeviceID(uint AVendorID, uint AProductID)
    {
        String DeviceID = "USB_VID_{0}_PID_{1}";

        // X4 gives at least four uppercase hex digits, zero-padded, so (0x1A, 0x2B3C) gives
        // "USB_VID_001A_PID_2B3C". Values above 0xFFFF print more digits rather than being cut.
        return String.Format(DeviceID, AVendorID.ToString("X4"), AProductID.ToString("X4"));
    }

    /// <summary>
    /// Obtain the device id necessary for interactive configuration.
    /// </summary>
    /// <param name="AVendorID">Vendor ID</param>
    /// <param name="ADeviceID">Device ID</param>
    /// <param name="ASubSystemID">SUBSYS ID</param>
    /// <returns></returns>
    public static string GetDeviceID(uint AVendorID, uint ADeviceID, uint ASubSystemID)
    {
        // include VEN and DEV and SUBSYS as params to build the device ID.
        String DeviceID = "HDAUDIO_VEN_{0}_DEV_{1}_SUBSYS_{2}";

        // SUBSYS uses eight digits, so (0x12, 0x34, 0x5678) gives
        // "HDAUDIO_VEN_0012_DEV_0034_SUBSYS_00005678".
        return String.Format(DeviceID, AVendorID.ToString("X4"), ADeviceID.ToString("X4"), ASubSystemID.ToString("X8"));
    }

    /// <summary>
    /// Parses with the current culture. Null gives 0, and so does negative, too large or
    /// non-numeric text, so a result of 0 cannot tell a stored zero from a failure.
    /// </summary>
    public static uint ConvertStringToUInt(string AStrValue)
    {
        try
        {
            return (Convert.ToUInt32(AStrValue));
        }
        catch
        {
            return (0);
        }
    }

    public static float ConvertStringToFloat(string AValue)
    {
        try
        {
            // Uses the invariant culture, so "0.5" parses the same whatever the user's regional
            // settings. Unparsable text gives 0.
            return (Convert.ToSingle(AValue, CultureInfo.InvariantCulture));
        }
        catch
        {
            return (0);
        }
    }

    public static bool ConvertStringToBool(string AValue)
    {
        try
        {
            // Accepts only "True" or "False" in any letter case. Null, "1" and "yes" all give
            // false.
            return (Convert.ToBoolean(AValue));
        }
        catch
        {
            return (false);
        }
    }


    public static string ConvertToString(char[] chararray)
    {
        string result = new string(chararray);
        // Cuts at the first NUL. An array without one is returned whole.
        int i = result.IndexOf("\0");

        if (i >= 0)
        {
            result = result.Substring(0, i);
        }

        return (result);
    }


    /// <summary>
    /// Splits a NUL-separated list that ends with an empty entry, so {'a','b','\0','c','\0','\0'}
    /// gives ["ab","c"]. An empty entry stops the walk, so anything after it is dropped. An empty
    /// array gives an empty list.
    /// </summary>
    public static List<string> MultiStringToList(char[] multistring)
    {
        List<string> list = new List<string>();
        for (int i = 0; i < multistring.Length;)
        {
            int j = i;
            if (multistring[j++] != '\0')
            {
                while (j < multistring.Length)
                {
                    if (multistring[j++] == '\0')
                    {
                        list.Add(new string(multistring, i, j - i - 1));
                        i = j;
                        break;
                    }
                }
                // i differs from j only when no terminator followed the last entry. The remaining
                // characters are then kept as a final item, so {'a','\0','b'} gives ["a","b"].
                if (i != j)
                {
                    list.Add(new string(multistring, i, j - i));
                    break;
                }
            }
            else
            {
                break;
            }
        }

        return (list);
    }

    #region Misc

    /// <summary>
    /// round a float value to certain decimal places using: Round half awary from zeros (e.g. 3.1416 -> 3.142 (3 decimal places) or 3.1416 -> 3.1416 (6 decimal places))
    /// </summary>
    /// <param name="AValue"></param>
    /// <param name="ADecimalPlaces"></param>
    /// <returns></returns>
    public static float RoundFloatValue(float AValue, int ADecimalPlaces)
    {
        String DecimalStr = "";
        // Builds "0.##" for two places: up to that many digits with trailing zeros dropped, so
        // 3.14159 gives "3.14" and 2.5 gives "2.5". A zero or negative count adds no '#'.
        // Formatting and Convert.ToSingle both use the current culture, so the decimal separator
        // round-trips.
        for (int i = 0; i < ADecimalPlaces; i++)
            DecimalStr = DecimalStr + "#"; //appending "#" characters
        // format the value with the requested number of decimal places
        String AValueStr = String.Format("{0:0." + DecimalStr + "}", AValue);
        // convert string to float before return, AValue will be round "away from zeros" (Round half awary from zeros)
        return Convert.ToSingle(AValueStr);
    }

    #endregion

    #region Date and Time

    public static DateTime DateTimeFromUnixTime(long AUnixTime)
    {
        DateTime dtMidnightJan11970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // The result has Kind Utc, so 86400 gives 1970-01-02 00:00 UTC. Seconds that land before
        // year 1 or after year 9999 throw.
        return (dtMidnightJan11970.AddSeconds(AUnixTime));
    }

    public static Int64 DateTimeToUnixTime(DateTime ADateTime)
    {
        DateTime dtMidnightJan11970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Subtraction ignores Kind, so pass a UTC value, because a local time is read as if it
        // were UTC. Convert.ToInt64 rounds halves to even, so 0.5 s gives 0 and 1.5 s gives 2.
        return (Convert.ToInt64((ADateTime - dtMidnightJan11970).TotalSeconds));
    }

    /// <summary>
    /// Gets short date string "MM/dd/yyyy hh:mm tt" (e.g. "07/03/2006 10:07 AM") from specified DateTime object
    /// </summary>
    /// <param name="ADateTime"></param>
    /// <returns></returns>
    public static string GetShortDateTimeString(DateTime ADateTime)
    {
        // The "g" pattern follows the current culture, so the field order and the 12 or 24 hour
        // clock vary by system.
        return (string.Format("{0:g}", ADateTime));
    }

    #endregion

    #region MISC

    /// <summary>
    /// Compare simple alphanumeric string with alphanumeric strings
    /// Use this funtion to sort software name
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static int CompareAlphanumericTo(String x, String y)
    {
        return StrCmpLogicalW(x, y);
    }

    public static String ConvertToFileSizeString(long filesize)
    {
        StringBuilder sb = new StringBuilder(20);
        // The 20 passed must not exceed the builder's capacity. The return value is ignored, and
        // if nothing is written the result is an empty string.
        StrFormatByteSize(filesize, sb, 20);

        return sb.ToString();
    }

    public static String GetUserAgentString()
    {
        const int size = 1024;
        uint dwSize = size;                    // Amount of characters to allocate
        // dwSize is filled with actual length of the Agent string when function success
        StringBuilder pcszAgent = new StringBuilder(size);		// Stores the response which contains the UserAgent String
        try
        {

            // Only exceptions from loading or binding urlmon.dll are caught. A nonzero return is
            // ignored, and the buffer contents are returned as they are.
            ObtainUserAgentString(0, pcszAgent, ref dwSize);

        }
        catch (Exception ex)
        {

            PrintDebug("Error when getting user agent: " + ex.ToString());
        }

        return (pcszAgent.ToString());
    }

    #endregion

}
