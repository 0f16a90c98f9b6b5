/*
 * Reads, writes and deletes registry values under the current user hive and reads values under the
 * local machine hive. Methods with "App" in their name put the caller's subpath under
 * RegKeyAppPath, a static path shared by every caller that SetRegistryAppPath replaces, so it has
 * to be set before those calls for them to reach the intended key. Each typed public overload
 * boxes its default and calls a private reader that returns an object. The overload then returns
 * the stored value only if it has the matching type, and otherwise returns the default. Exceptions
 * are caught and logged through Util.PrintDebug, so a failed read yields the default and a failed
 * write or delete does nothing visible.
 */
using Microsoft.Win32;
using System;

public class RegistryUtil
{
    /* The following method should be called once by the software at initialize sequence,
     * before comtamplating to call any of the subsequence functions available in this class.
     */
    public static void SetRegistryAppPath(string AAppPath)
    {
        // Replaces the whole path, including the built-in Creative Control Panel default, so
        // passing "Foo" gives SOFTWARE\Creative Tech\Foo for all later app-scoped calls.
        RegKeyAppPath = "SOFTWARE\\Creative Tech\\" + AAppPath;
    }

    public static string GetSoftwareInstalledVersion(string ASoftwareName)
    {
        // The version is read from the machine hive, not the app path, so SetRegistryAppPath has
        // no effect on it. A missing key, a missing value or a value that is not a string yields
        // "".
        String RegKeyACLPLPath = "SOFTWARE\\Creative Tech\\Software Installed\\"
                + ASoftwareName + "\\1033";
        return GetHKLMRegistryKey(RegKeyACLPLPath, "Version", "");
    }

    #region Current User Registry Key

    public static Int32 GetAppCurrentUserRegistryKey(string APath, string AKey, Int32 ADefaultValue)
    {
        object Value = GetAppCurrentUserRegistryKey(APath, AKey, (object)ADefaultValue);
        // The check is on the exact boxed type. A DWORD comes back as Int32 and a QWORD as Int64,
        // so reading a DWORD through the Int64 overload returns the default even though the value
        // exists.
        if (Value is Int32)
        {
            return ((Int32)Value);
        }

        return (ADefaultValue);
    }

    public static void SetAppCurrentUserRegistryKey(string APath, string AKey, Int32 AValue)
    {
        // Stored as a DWORD, so the Int32 getter, not the Int64 one, reads it back.
        SetAppCurrentUserRegistryKey(APath, AKey, AValue, RegistryValueKind.DWord);
    }

    public static Int64 GetAppCurrentUserRegistryKey(string APath, string AKey, Int64 ADefaultValue)
    {
        object Value = GetAppCurrentUserRegistryKey(APath, AKey, (object)ADefaultValue);
        if (Value is Int64)
        {
            return ((Int64)Value);
        }

        return (ADefaultValue);
    }

    public static void SetAppCurrentUserRegistryKey(string APath, string AKey, Int64 AValue)
    {
        SetAppCurrentUserRegistryKey(APath, AKey, AValue, RegistryValueKind.QWord);
    }

    public static String GetAppCurrentUserRegistryKey(string APath, string AKey, String ADefaultValue)
    {
        object Value = GetAppCurrentUserRegistryKey(APath, AKey, (object)ADefaultValue);
        if (Value is String)
        {
            return ((String)Value);
        }

        return (ADefaultValue);
    }

    public static void SetAppCurrentUserRegistryKey(string APath, string AKey, String AValue)
    {
        SetAppCurrentUserRegistryKey(APath, AKey, AValue, RegistryValueKind.String);
    }

    private static Object GetAppCurrentUserRegistryKey(string APath, string AKey, Object ADefaultValue)
    {
        string Path = RegKeyAppPath;
        // An empty subpath reads directly under RegKeyAppPath. Otherwise the two are joined with a
        // backslash, so "Audio" becomes ...\Creative Control Panel\Audio.
        if (APath != "")
        {
            Path += ("\\" + APath);
        }
        return (GetCurrentUserRegistryKey(Path, AKey, ADefaultValue));
    }

    private static void SetAppCurrentUserRegistryKey(string APath, string AKey, object AValue, RegistryValueKind AValueKind)
    {
        string Path = RegKeyAppPath;
        if (APath != "")
        {
            Path += ("\\" + APath);
        }
        SetCurrentUserRegistryKey(Path, AKey, AValue, AValueKind);
    }

    public static void DeleteAppCurrentUserRegistryKey(string APath, string AKey)
    {
        string Path = RegKeyAppPath;
        if (APath != "")
        {
            Path += ("\\" + APath);
        }
        DeleteCurrentUserRegistryKey(Path, AKey);
    }



    public static string GetCurrentUserRegistryKey(string APath, string AKey, string ADefaultValue)
    {
        object Value = GetCurrentUserRegistryKey(APath, AKey, (object)ADefaultValue);
        if (Value is String)
        {
            return ((String)Value);
        }

        return (ADefaultValue);
    }

    private static object GetCurrentUserRegistryKey(string APath, string AKey, object ADefaultValue)
    {
        object Value = ADefaultValue;

        try
        {
            // The key is opened read-only. A missing key or value leaves the default in place, and
            // any exception is logged and also leaves the default.
            RegistryKey RegKey = Registry.CurrentUser.OpenSubKey(APath);

            if (RegKey != null)
            {
                Object Data = RegKey.GetValue(AKey);
                if (Data != null)
                {
                    Value = Data;
                }
                RegKey.Close();
            }
        }
        catch (Exception e)
        {
            Util.PrintDebug("Get Current User Registry Key Error: " + e.ToString());
        }

        return (Value);
    }

    private static void SetCurrentUserRegistryKey(string APath, string AKey, object AValue, RegistryValueKind AValueKind)
    {
        try
        {
            // CreateSubKey opens the key for writing, creating it and any missing parent keys
            // first, so the first write for a new app path succeeds.
            RegistryKey RegKey = Registry.CurrentUser.CreateSubKey(APath);

            if (RegKey != null)
            {
                RegKey.SetValue(AKey, AValue, AValueKind);
                RegKey.Close();
            }
        }
        catch (Exception e)
        {
            Util.PrintDebug("Set Current User Registry Key Error: " + e.ToString());
        }
    }

    public static void DeleteCurrentUserRegistryKey(string APath, string AKey)
    {
        try
        {
            // The key is opened writable because DeleteValue needs write access.
            RegistryKey RegKey = Registry.CurrentUser.OpenSubKey(APath, true);

            if (RegKey != null)
            {
                // DeleteValue throws when the value is absent, so this check makes deleting a
                // missing value a silent no-op instead of a logged exception.
                if (RegKey.GetValue(AKey) != null)
                {
                    RegKey.DeleteValue(AKey);
                }
                RegKey.Close();
            }
        }
        catch (Exception e)
        {
            Util.PrintDebug("Delete Current User Registry Key Error: " + e.ToString());
        }
    }

    #endregion


    #region HKLM Registry Key

    /// <summary>
    /// Reads only; there is no machine-hive write counterpart, and the result is a string or the
    /// default.
    /// </summary>
    public static string GetAppHKLMRegistryKey(string APath, string AKey, string ADefaultValue)
    {
        string Path = RegKeyAppPath;
        if (APath != "")
        {
            Path += ("\\" + APath);
        }
        return (GetHKLMRegistryKey(Path, AKey, ADefaultValue));
    }

    public static string GetHKLMRegistryKey(string APath, string AKey, string ADefaultValue)
    {
        object Value = GetHKLMRegistryKey(APath, AKey, (object)ADefaultValue);
        if (Value is String)
        {
            return ((String)Value);
        }

        return (ADefaultValue);
    }

    private static object GetHKLMRegistryKey(string APath, string AKey, object ADefaultValue)
    {
        object Value = ADefaultValue;
        
        try
        {
            RegistryKey regkey = Registry.LocalMachine.OpenSubKey(APath);
            if (regkey != null)
            {
                // A value that is not a string, such as a DWORD, is kept as read, and the string
                // overload above then returns the default, so HKLM reads only ever yield a string
                // or the default.
                Object Data = regkey.GetValue(AKey);
                if (Data != null)
                {
                    Value = Data;
                }
                regkey.Close();
            }
        }
        catch (Exception e)
        {
            Util.PrintDebug("Get HKLM Registry Key Error: " + e.ToString());
        }

        return (Value);
    }

    #endregion

    #region Internal

    // for control panel to store its app info in the registry
    private static String RegKeyAppPath = "SOFTWARE\\Creative Tech\\Creative Control Panel";

    #endregion


}
