using System;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Interop declarations for the resource language functions exported by CTLoadRs.DLL.
/// </summary>

public class CTLoadRsLibrary
{
    /// <summary>
    /// Passed to CTSetPreferredUILanguages as a 4-byte int. The numbers 0 to 3 must match the
    /// DLL's, which is why each member keeps an explicit value.
    /// </summary>
    public enum CTSETPREFERREDUILANGUAGES : int
    {
        /// <summary>
        /// Being 0, this is also the value of any unassigned field of this type.
        /// </summary>
        CTSETPREFERREDUILANGUAGES_ProcessElseThread = 0, // Set preferred UI languages on current thread if current process uses multi-thread UI languages else uses process-scope
        CTSETPREFERREDUILANGUAGES_Process = 1, // Set preferred UI languages at process-scope.  Support from Windows 2000
        CTSETPREFERREDUILANGUAGES_Thread = 2, // Set preferred UI languages at thread-scope.  Support from Windows Vista
        CTSETPREFERREDUILANGUAGES_Thread_ForWindowsVistaOnly = 3, // Set preferred UI languages at current-thread scope only.  Even at Windows Vista, this will not work if current process uses process-scope for UI languages.
    }

    [DllImport("CTLoadRs.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern int CTLaunchResourceLanguageSelector
    (
        IntPtr Hwnd,
        [MarshalAs(UnmanagedType.LPWStr)]
        string SoftwareID,
        [MarshalAs(UnmanagedType.LPWStr)]
        string SoftwareFriendlyName,
        [MarshalAs(UnmanagedType.LPWStr)]
        string DialogCaptionText,
        [MarshalAs(UnmanagedType.LPWStr)]
        string DialogBodyText,
        ref int DialogBoxResult
    );

    [DllImport("CTLoadRs.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern int CTGetBestAvailableLanguageToUseForFile
    (
        [MarshalAs(UnmanagedType.LPWStr)]
        string LangFile,
        [MarshalAs(UnmanagedType.LPWStr)]
        string LangName,
        [MarshalAs(UnmanagedType.LPWStr)]
        string SoftwareID,
        [MarshalAs(UnmanagedType.LPWStr)]
        string FallbackLangNames,
        [MarshalAs(UnmanagedType.LPWStr)]
        StringBuilder LangNameBuf,
        int BufSize,
        ref int RequiredBufLen
    );


    /// <summary>
    /// Set the preferred UI languages for the language to be used by all users of control panels or applications built with the Control Panel Platform
    /// </summary>
    /// <param name="LangName">For example, "en-US" for English-United States in en-US.lng, "fr-FR" for French-France in fr-FR.lng, "ru-RU" for Russian in ru-RU.lng, etc. If this parameter is NULL, the Control Panel platform will instead use *.lng file pointed to by lpcszLangFilePath parameter called lng\default.lng (default fallback) instead. If lpszLangFilePath is also NULL, the Control Panel platform will let Windows platform select the best match language file to use based on Windows User's most preferred UI languages that were setup on the system.</param>
    /// <param name="SoftwareID">The specified software unique ID string in standard GUIDString format which can be obtained from guidgen.exe, otherwise is NULL if this software does not allow individual users in Windows computer make changes of its preferred UI languages between shared users as all users will share only one preferred UI language using lng\default.lng in installation directory whenever this Control Panel software is running.</param>
    /// <param name="FallbackLangNames">The fallback language names that should be used when the requested language is not available.</param>
    /// <param name="modeSetPreferredUILanguages">The value is one of CTLoadRsLibrary.CTSETPREFERREDUILANGUAGES enum.  If using CTSETPREFERREDUILANGUAGES_ProcessElseThread is selected, the input lpcszLangName will call process-scope of SetPreferredUILanguages if current process uses "what-you-set-is-what-you-get", else the setting is applied on the current thread if "Language::SetThreadLanguagesReset()" is called once in main thread at least; otherwise this function will fail w/ HRESULT E_NOTIMPL if CTSETPREFERREDUILANGUAGES_ProcessElseThread is selected without any proper setup.  Caution that what process does in UI languages especially if process requires to obtain best available user locale name combination information from preferred languages of each individual users in Windows and set these informations into applications using process-scope.</param>
    /// <returns></returns>
    [DllImport("CTLoadRs.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    public static extern int CTSetPreferredUILanguages // Set the preferred UI languages for the language to be used by all users of control panels or applications built with the Control Panel Platform
    (
      [MarshalAs(UnmanagedType.LPWStr)]
      string LangName,
      [MarshalAs(UnmanagedType.LPWStr)]
      string SoftwareID, // The specified software unique ID string in standard GUIDString format which can be obtained from guidgen.exe, otherwise is NULL if this software does not allow individual users in Windows computer make changes of its preferred UI languages between shared users as all users will share only one preferred UI language using lng\default.lng in installation directory whenever this Control Panel software is running.
      [MarshalAs(UnmanagedType.LPWStr)]
      string FallbackLangNames, // The fallback language names that should be used when the requested language is not available.
      
      CTSETPREFERREDUILANGUAGES modeSetPreferredUILanguages // The value is one of CTLoadRsLibrary.CTSETPREFERREDUILANGUAGES enum.  If using CTSETPREFERREDUILANGUAGES_ProcessElseThread is selected, the input lpcszLangName will call process-scope of SetPreferredUILanguages if current process uses "what-you-set-is-what-you-get", else the setting is applied on the current thread if "Language::SetThreadLanguagesReset()" is called once in main thread at least; otherwise this function will fail w/ HRESULT E_NOTIMPL if CTSETPREFERREDUILANGUAGES_ProcessElseThread is selected without any proper setup.  Caution that what process does in UI languages especially if process requires to obtain best available user locale name combination information from preferred languages of each individual users in Windows and set these informations into applications using process-scope.
      );

        /// <summary>
        /// Get LocaleID form LocalName
        /// </summary>
        /// <param name="LocaleName">Locale Name(e.x. "en-US", corresponding to LocaleID 1033)</param>
        /// <param name="LocaleID">LocaleID</param>
        /// <returns></returns>
        [DllImport("CTLoadRs.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CTConvertLocaleNameToLCID
            (
            [MarshalAs(UnmanagedType.LPWStr)]
            string LocaleName, /* Locale Name(e.x. "en-US", corresponding to LocaleID 1033) */
            ref int LocaleID   /* LocaleID */
            );

        /// <summary>
        /// Declared to return int although its result is a CTINTRFCRESULT code. 0 is success and
        /// CTINTRFCRESULT_UnknownError arrives as -1, so cast through uint before comparing with
        /// the enum names.
        /// </summary>
        [DllImport("CTLoadRs.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int /*CTINTRFCRESULT*/ CTSetLastSelectedResourceLanguage
        (
            [In, MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID,
            [In, MarshalAs(UnmanagedType.LPWStr)] string lpcwszLangName
        );

        /// <summary>
        /// A bool return is marshaled as a 4-byte Win32 BOOL by default, so any nonzero value reads
        /// as true.
        /// </summary>
        [DllImport("CTLoadRs.dll", CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CTCheckWhetherLastUserSelectedLanguageIsAvailable
        (
            [In, MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID
        );

        /// <summary>
        /// Pass the char array's Length as dwBufLen so that the count and the managed buffer agree.
        /// Split the filled array with Util.MultiStringToList. The ref bool is marshaled as a
        /// 4-byte BOOL in both directions. Like the other imports here, it returns int, so
        /// CTINTRFCRESULT_UnknownError shows up as -1.
        /// </summary>
        [DllImport("CTLoadRs.dll", CharSet=CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int /*CTINTRFCRESULT*/ CTGetSoftwareLanguagesAvailableForCustomResourceLanguageSelector
        (
            [In, MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID,
            [Out] char[] pwszzSoftwareLangAvailBuf,
            [In] uint dwBufLen,
            [In, Out] ref uint pdwRequiredBufLen,
            [In, Out] ref bool pfFollowWindowsDefaultIsSupported,
            [In, Out] ref IntPtr ppszDefaultSelectedLangNameInCustomResourceSelector
        );

        [DllImport("CTLoadRs.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int /*CTINTRFCRESULT*/ CTGetNativeLanguageNameFromLocaleName
        (
            [In, MarshalAs(UnmanagedType.LPWStr)] string lpcwszLocaleName,  /* Locale Name(e.x. "en-US", corresponding to LocaleID 1033) */
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpwszNativeLanguageNameBuf,  /* Buffer that receives native language name */
            [In]  uint dwBufLen, /* size of lpwszNativeLanguageNameBuf */
            [In, Out] ref uint pdwRequiredBufLen
        );
}
