/*
 * Shows an about box through a native library. ShowAboutBox fills one settings struct with the
 * registry version string, file paths, the owner window handle, the app's identity and localized
 * strings. It then calls the single native entry point three times, with the create, show and
 * delete command codes. The handle returned by the create call goes to the other two calls, and
 * any exception from them is swallowed. AddCreditInfo fills entries of a credits array, while
 * ShowAboutBox itself passes zero credits.
 */
using System;
using System.Runtime.InteropServices; // DllImport
using System.Windows;
using System.Reflection; // Assembly
using System.IO; // Path
using System.Windows.Forms;

namespace XPlusConfig
{
	internal class CTHWAboutLibrary
	{
        [DllImport("HWAboutU.DLL", CharSet = CharSet.Unicode)]
        public static extern IntPtr CallHookWndAboutBox(int Cmd, IntPtr APtr, UInt32 Param1, UInt32 Param2, ref HKWNDABOUTBOX_SHOWABOUTBOX_STRUCT structAbt);

		public struct HKWNDABOUTBOX_CREDITS_STRUCT
		{
			public Int32				nSize;
			public UInt32				dwFlag;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string szString_Credits;
			public string szString_Logo;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string szString_URL;
		}

		public struct HKWNDABOUTBOX_SHOWABOUTBOX_STRUCT
		{
			public Int32				nSize;
			public UInt32				dwFlag;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string			szHookWndDLLPath;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string			szBFFDataFilePath;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string			szResourceCRLPath;
			public string			szAboutBoxSkin;
			public IntPtr			pParent;
			public Int32				nLanguageID;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string			szRegProductKey;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string			szString_Version;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string			szString_OK;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string			szString_ClientCopyright;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string szString_ClientTitle;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string			szString_LogoURL;
			public Int32				nNoOfCredits;
			public IntPtr pCredits;
		}

		/// <summary>
		/// Command codes passed as the Cmd argument; ShowAboutBox uses them in create, show, delete
		/// order.
		/// </summary>
		private static Int32 FUNC_HKWNDABOUTBOX_NEW = 1;
		private static Int32 FUNC_HKWNDABOUTBOX_DELETE = 2;
		private static Int32 FUNC_HKWNDABOUTBOX_SHOWABOUTBOX = 3;

		/// <summary>
		/// Registry value name whose data becomes the version string shown in the box.
		/// </summary>
		private static String RegPackageVersion = "Package_Version";

		public static unsafe void ShowAboutBox(IntPtr Handle, Boolean AShowDolbyDigital)
		{
			HKWNDABOUTBOX_SHOWABOUTBOX_STRUCT sbs = new HKWNDABOUTBOX_SHOWABOUTBOX_STRUCT();
			sbs.szString_Version = SimpleUtil.GetHKLMAppRegistryKey(RegPackageVersion);

			// Marshal.SizeOf measures the unmanaged layout of the struct, so nSize carries the
			// byte count of what is actually passed.
			sbs.nSize = Marshal.SizeOf(sbs);
			sbs.szBFFDataFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SBAbout.bff");
			sbs.szResourceCRLPath = Assembly.GetExecutingAssembly().Location;
			sbs.pParent = Handle;
			sbs.szAboutBoxSkin = "HWAboutSkin.INI";
			sbs.szRegProductKey = App.AppID;
			sbs.nLanguageID = App.AppLangID;
			sbs.szString_OK = SimpleUtil.GetResourceString("resStrOK");
			sbs.szString_ClientCopyright = SimpleUtil.GetResourceString("resStrCopyright");
			sbs.szString_ClientTitle = App.AppTitle;
			sbs.szString_LogoURL = "";
			sbs.nNoOfCredits = 0;
			sbs.pCredits = IntPtr.Zero;

			try
			{
				// The create call takes a zero handle, and its result identifies the box for the
				// two later calls, so delete must come last. An exception at any step skips the
				// remaining calls.
				IntPtr HWAbtPtr = CallHookWndAboutBox(FUNC_HKWNDABOUTBOX_NEW, IntPtr.Zero, 0, 0, ref sbs);
				CallHookWndAboutBox(FUNC_HKWNDABOUTBOX_SHOWABOUTBOX, HWAbtPtr, 0, 0, ref sbs);
				CallHookWndAboutBox(FUNC_HKWNDABOUTBOX_DELETE, HWAbtPtr, 0, 0, ref sbs);
			}
			catch
			{
			}

			// pCredits is zero here, and FreeHGlobal does nothing for a zero pointer.
			Marshal.FreeHGlobal(sbs.pCredits);
		}

		/// <summary>
		/// Fills one credit entry in place in the array; an index at or past the array length is
		/// ignored without error, and the URL field is left as it was.
		/// </summary>
		private static void AddCreditInfo(HKWNDABOUTBOX_CREDITS_STRUCT[] ACreditStruct, int ACreditIndex, String ACreditLogo, String ACreditText)
		{
			if (ACreditIndex < ACreditStruct.Length)
			{
				ACreditStruct[ACreditIndex].nSize = Marshal.SizeOf(ACreditStruct[ACreditIndex]);
				ACreditStruct[ACreditIndex].dwFlag = 0;
				ACreditStruct[ACreditIndex].szString_Credits = ACreditText;
				ACreditStruct[ACreditIndex].szString_Logo = ACreditLogo;
			}
		}
	}
}
