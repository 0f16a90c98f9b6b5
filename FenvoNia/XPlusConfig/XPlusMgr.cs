/*
 * Finds the first active audio endpoint whose USB IDs match the pair chosen by the app identity,
 * and opens HID control on it to read and switch X-Plus mode. It also builds a list of firmware
 * bin files from a support folder next to the executable. RunXplusFWUpgrade then starts the
 * external upgrader with the stored vendor and product IDs and a chosen bin file, and waits for it
 * to exit. Init must run first: it sets the endpoint ID, the IDs, the HID control and the
 * config-string flag that the other methods read. UnInit releases the list and the HID control,
 * and two static helpers map result codes to resource string names.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;

namespace XPlusConfig
{
	public class XPlusMgr
	{
		private string strCurrentEPID = "";
		private string strCurrentAdaterName = "";

		/// <summary>
		/// Full path of the upgrader executable, set by InitXPlusFWUpgraderList and checked again
		/// before each upgrade run.
		/// </summary>
		private string strXPlusExeFileName = "";

		public const UInt32 VID_CREATIVE = 0x041E;
		public const UInt32 PID_H7 = 0x3242;
		public const UInt32 PID_H7_PS4 = 0x3248;
		public const UInt32 PID_G1 = 0x3245;
		public const UInt32 PID_G1_PS4 = 0x3249;

		private const string strConfiguratorFolder = "X-Plus Mode Support Files";
		private const string strConfiguratorH7ExeName = "CTFwUtilH7G1.exe";

		private UInt32 dwVID = 0;
		private UInt32 dwPID = 0;

        /// <summary>
        /// Set by Init from the device before the bin list is loaded; LoadBinList reads it to
        /// decide whether entries keep their config string, so this order in Init matters.
        /// </summary>
        private bool bCompareXPlusConfigString = false;

		/// <summary>
		/// Null until Init reads a product ID, and null again after UnInit.
		/// </summary>
		private List<XplusConfiguratorBinFileInfo> XplusConfiguratorBinFileInfoList = null;

		private XPlusHIDControl hidCtrl = null;

		/// <summary>
		/// Returns NoDevice when no matching endpoint is found or its product info can't be read.
		/// Once a product ID has been read, a device that supports X-Plus mode gets its result from
		/// the bin-list load.
		/// </summary>
		public XPLUSMGRRESULT Init()
		{
			XPLUSMGRRESULT res = XPLUSMGRRESULT.XPLUSMGRRESULT_Success;

			this.strCurrentEPID = this.GetXPlusSupportedEndpointID();
			XPUtil.PrintDebug("XPlusMgr.Init(), strCurrentEPID = " + this.strCurrentEPID);

			if (this.strCurrentEPID == "")
			{
				res = XPLUSMGRRESULT.XPLUSMGRRESULT_NoDevice;
			}
			else
			{
				string strInterface = "";
				CTAudEpLibrary.CTPRODUCTIDINFO info = new CTAudEpLibrary.CTPRODUCTIDINFO();
				// info and strInterface are passed by reference and then handed on together to the
				// HID control.
				CTAudEpLibrary.CTAUDENDPOINTRESULT result = CTAudEpLibrary.CTGetProductIDInfoOfAudioEndpoint(this.strCurrentEPID, false, ref info, ref strInterface);
				XPUtil.PrintDebug("CTGetProductIDInfoOfAudioEndpoint returns " + result.ToString());

				if (result == CTAudEpLibrary.CTAUDENDPOINTRESULT.CTAUDENDPOINT_S_OK)
				{
					dwVID = info.infoProduct.infoProductUSB.dwVendorID;
					dwPID = info.infoProduct.infoProductUSB.dwProductID;

					hidCtrl = new XPlusHIDControl(info, strInterface, false);

					if (hidCtrl.IsXPlusModeSupported())
					{
						this.strCurrentAdaterName = hidCtrl.GetProductName();
						this.bCompareXPlusConfigString = hidCtrl.IsXPlusConfigStringSupported();
					}
					else
					{
						res = XPLUSMGRRESULT.XPLUSMGRRESULT_XPlusUnsupported;
					}
				}
				else
				{
					res = XPLUSMGRRESULT.XPLUSMGRRESULT_NoDevice;
				}
			}

			// The bin list is built whenever a product ID was read, even if X-Plus mode is
			// unsupported. NoBinFile only replaces Success, so an earlier error wins: a device
			// without X-Plus support and with no bin files still returns XPlusUnsupported.
			if (dwPID != 0)
			{
				XplusConfiguratorBinFileInfoList = new List<XplusConfiguratorBinFileInfo>();

				if (!this.InitXPlusFWUpgraderList() && res == XPLUSMGRRESULT.XPLUSMGRRESULT_Success)
					res = XPLUSMGRRESULT.XPLUSMGRRESULT_NoBinFile;
			}

			return res;
		}

		public void UnInit()
		{
			if (XplusConfiguratorBinFileInfoList != null)
			{
				XplusConfiguratorBinFileInfoList.Clear();
				XplusConfiguratorBinFileInfoList = null;
			}

			if (hidCtrl != null)
			{
				hidCtrl.Uninitialize();
				hidCtrl = null;
			}

			this.strCurrentEPID = "";

			XPUtil.PrintDebug("XPlusMgr.UnInit()");
		}

		public bool IsAPOEnabled(ref bool bEnable)
		{
			// bEnable is filled by the native call; the return value only says whether the call
			// succeeded, not whether effects are on.
			CTAudEpLibrary.CTAUDENDPOINTRESULT result = CTAudEpLibrary.CTGetSystemEffectsState(this.strCurrentEPID, ref bEnable);
			XPUtil.PrintDebug("XPlusMgr.IsAPOEnabled(" + bEnable.ToString() + ") returns " + result.ToString());

			return (result == CTAudEpLibrary.CTAUDENDPOINTRESULT.CTAUDENDPOINT_S_OK);
		}

		public bool EnableAPO(bool bEnable)
		{
			CTAudEpLibrary.CTAUDENDPOINTRESULT result = CTAudEpLibrary.CTSetSystemEffectsState(this.strCurrentEPID, bEnable);
            XPUtil.PrintDebug("XPlusMgr.EnableAPO(" + bEnable.ToString() + ") returns " + result.ToString());

            return (result == CTAudEpLibrary.CTAUDENDPOINTRESULT.CTAUDENDPOINT_S_OK);
		}

		public bool IsXPlusEnabled(ref bool bEnable)
		{
			bool bVal = false;

			// Without a HID control (before Init, after UnInit, or when no endpoint or product
			// info was found) this returns false and leaves bEnable untouched.
			if (this.hidCtrl != null)
			{
				bVal = hidCtrl.GetXPlusMode(ref bEnable);
				XPUtil.PrintDebug("XPlusMgr.IsXPlusEnabled(" + bEnable.ToString() + ") returns " + bVal.ToString());
			}

			return bVal;
		}

		public bool EnableXPlus(bool bEnable)
		{
			bool bVal = false;

			// Returns false without a HID control, the same way IsXPlusEnabled does.
			if (this.hidCtrl != null)
			{
				bVal = hidCtrl.SetXPlusMode(bEnable);
				XPUtil.PrintDebug("XPlusMgr.EnableXPlus(" + bEnable.ToString() + ") returns " + bVal.ToString());
			}

			return bVal;
		}

		/// <summary>
		/// Returns the ID of the first endpoint the native search yields for the app's two product
		/// IDs. It returns an empty string when the app identity matches neither branch, the search
		/// fails, or the search finds nothing.
		/// </summary>
		private string GetXPlusSupportedEndpointID()
		{
			string strID = "";

			CTAudEpLibrary.CTAUDENDPOINTCOLLECTION epColle = new CTAudEpLibrary.CTAUDENDPOINTCOLLECTION();
			epColle.dwSizePerArrayElement = (UInt32)Marshal.SizeOf(typeof(CTAudEpLibrary.CTAUDENDPOINT));

			CTAudEpLibrary.CTAUDMANUFACTURER eManufacturer = CTAudEpLibrary.CTAUDMANUFACTURER.CTAUDENDPOINT_MANUFACTURER_DEFAULT;
			CTAudEpLibrary.CTAUDMISC eMisc = CTAudEpLibrary.CTAUDMISC.CTAUDENDPOINT_MISC_UNITVERSION;

			CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION outputEffects = new CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION();
			outputEffects.dwCount = 0;

			CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION inputEffects = new CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION();
			inputEffects.dwCount = 0;

			CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION searchFilter = new CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION();
			searchFilter.dwReserved = 0;
			searchFilter.dwSizePerArrayElement = (UInt32)Marshal.SizeOf(typeof(CTAudEpLibrary.CTPRODUCTIDINFO));

			int nProdInfoCount = 0;

			if (App.AppID == "X-Plus Configurator H7")
			{
				nProdInfoCount = 2;
				searchFilter.dwCount = (UInt32)nProdInfoCount;

				CTAudEpLibrary.CTPRODUCTIDINFO[] arInfo = new CTAudEpLibrary.CTPRODUCTIDINFO[nProdInfoCount];

				// The filter points at an unmanaged copy of the array, which is freed at the end
				// of the method.
				searchFilter.pCTProductInfoArray = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CTAudEpLibrary.CTPRODUCTIDINFO)) * nProdInfoCount);

				IntPtr IntPtr = searchFilter.pCTProductInfoArray;

				for (int i = 0; i < nProdInfoCount; i++)
				{
					arInfo[i].typeCTProductID = CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_USB;
					arInfo[i].infoProduct.infoProductUSB.dwVendorID = XPlusMgr.VID_CREATIVE;
					if (i == 0)
						arInfo[0].infoProduct.infoProductUSB.dwProductID = XPlusMgr.PID_H7;
					else if (i == 1)
						arInfo[1].infoProduct.infoProductUSB.dwProductID = XPlusMgr.PID_H7_PS4;

					// Each struct is copied to the current slot, and the pointer then moves on by
					// one struct size. With a size of N bytes, the second entry lands at base + N;
					// the Int64 cast keeps the arithmetic wide enough for 64-bit addresses.
					Marshal.StructureToPtr(arInfo[i], IntPtr, false);
					IntPtr = (IntPtr)((Int64)IntPtr + Marshal.SizeOf(arInfo[i]));
				}
			}
			else if (App.AppID == "X-Plus Configurator G1")
			{
				// Same layout as the H7 branch, with the G1 product IDs.
				nProdInfoCount = 2;
				searchFilter.dwCount = (UInt32)nProdInfoCount;

				CTAudEpLibrary.CTPRODUCTIDINFO[] arInfo = new CTAudEpLibrary.CTPRODUCTIDINFO[nProdInfoCount];

				searchFilter.pCTProductInfoArray = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CTAudEpLibrary.CTPRODUCTIDINFO)) * nProdInfoCount);

				IntPtr IntPtr = searchFilter.pCTProductInfoArray;

				for (int i = 0; i < nProdInfoCount; i++)
				{
					arInfo[i].typeCTProductID = CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_USB;
					arInfo[i].infoProduct.infoProductUSB.dwVendorID = XPlusMgr.VID_CREATIVE;
					if (i == 0)
						arInfo[0].infoProduct.infoProductUSB.dwProductID = XPlusMgr.PID_G1;
					else if (i == 1)
						arInfo[1].infoProduct.infoProductUSB.dwProductID = XPlusMgr.PID_G1_PS4;

					Marshal.StructureToPtr(arInfo[i], IntPtr, false);
					IntPtr = (IntPtr)((Int64)IntPtr + Marshal.SizeOf(arInfo[i]));
				}
			}

			CTAudEpLibrary.CTAUDADAPTER adapter = new CTAudEpLibrary.CTAUDADAPTER();
			adapter.dwSize = (UInt32)Marshal.SizeOf(typeof(CTAudEpLibrary.CTAUDADAPTER));
			adapter.lpwszFriendlyName = null;

			CTAudEpLibrary.CTAUDENDPOINTRESULT result = CTAudEpLibrary.CTAUDENDPOINTRESULT.CTAUDENDPOINT_E_NOTFOUND;

			// Any other app identity leaves the count at zero, so no search runs and the result
			// stays NOTFOUND.
			if (nProdInfoCount > 0)
			{
				result = CTAudEpLibrary.CTGetAudioEndpointsEx5(
				   CTAudEpLibrary.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINT_DATAFLOW_ALL,
				   UInt32.MaxValue,
				   ref adapter,
				   (UInt32)eManufacturer,
				   (UInt32)eMisc,
				   CTAudEpLibrary.CTAUDENDPOINTSTATE.CTAUDENDPOINT_STATE_ACTIVE,
				   ref outputEffects,
				   ref inputEffects,
				   ref searchFilter,
				   ref epColle);
			}

			XPUtil.PrintDebug("CSCTGetAudioEndpointsEx5 returns " + result.ToString());

			if (result == CTAudEpLibrary.CTAUDENDPOINTRESULT.CTAUDENDPOINT_S_OK)
			{
				IntPtr endpointPtr = epColle.pCTAudEndpointArray;
				// Only the first endpoint is used, and its ID is read before the collection is
				// released.
				if (epColle.dwCount > 0)
				{
					CTAudEpLibrary.CTAUDENDPOINT endpoint = new CTAudEpLibrary.CTAUDENDPOINT();
					endpoint = (CTAudEpLibrary.CTAUDENDPOINT)Marshal.PtrToStructure(endpointPtr, typeof(CTAudEpLibrary.CTAUDENDPOINT));
					strID = endpoint.lpwszID;
				}

				CTAudEpLibrary.CTReleaseAudioEndpointCollection(ref epColle);
			}

			// When no branch matched, this pointer is still zero, which FreeHGlobal ignores.
			Marshal.FreeHGlobal(searchFilter.pCTProductInfoArray);

			return strID;
		}

		/// <summary>
		/// Succeeds only when the upgrader executable sits in the support folder and loading yields
		/// at least one entry. Init creates the list just before calling this, so the null check
		/// passes on that path.
		/// </summary>
		private bool InitXPlusFWUpgraderList()
		{
			bool bVal = false;

			string strXPlusFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strConfiguratorFolder);
			this.strXPlusExeFileName = Path.Combine(strXPlusFilePath, strConfiguratorH7ExeName);

			if (File.Exists(this.strXPlusExeFileName))
			{
				if (XplusConfiguratorBinFileInfoList != null)
				{
					this.LoadBinList(strXPlusFilePath, "SwInfo.dat", XplusConfiguratorBinFileInfoList);

					if (this.XplusConfiguratorBinFileInfoList.Count > 0)
						bVal = true;
				}
			}

			return bVal;
		}

		/// <summary>
		/// Maps the two generic config strings to localized names; any other string, including an
		/// empty one, is returned unchanged.
		/// </summary>
		public string ConvertToXPlusDisplayName(string strConfigString)
		{
			string strDispName = "";

			if (strConfigString == "Generic")
			{
				strDispName = SimpleUtil.GetResourceString("resStrGeneric");
			}
			else if (strConfigString == "Generic (PlayStation 4)")
			{
				strDispName = SimpleUtil.GetResourceString("resStrGenericPS4");
			}
			else
            {
				strDispName = strConfigString;
			}

			return strDispName;
		}

		/// <summary>
		/// Appends entries to AList from the INI file when it yields at least one entry, and
		/// otherwise from every .bin file in the folder. A missing folder leaves the list
		/// unchanged.
		/// </summary>
		private void LoadBinList(string ABinFileFolder, string AIniFileName, List<XplusConfiguratorBinFileInfo> AList)
		{
			if (!Directory.Exists(ABinFileFolder))
				return;

			bool bLoadFromIni = false;
			if (AIniFileName != "")
			{
				string strFileName = Path.Combine(ABinFileFolder, AIniFileName);
				if (File.Exists(strFileName))
				{
					try
					{
						string strDefalut = "";
						string strSections = new String(' ', 32000); /* at least 32KB */
						// With a null key name, the Win32 call lists the section's key names
						// separated by null characters; the split turns each one into a candidate
						// key.
						UInt32 uiNumCharSection = Util.GetPrivateProfileString("X-Plus Mode", null, strDefalut, strSections, (UInt32)strSections.Length, strFileName);
						List<string> vSections = new List<string>(strSections.Split('\0'));

						for (int i = 0; i < vSections.Count; i++)
						{
							String strSection = (String)vSections[i];

							strDefalut = "";
							// Each key is joined to the folder to form the bin file path, and its
							// value is the config string; keys whose value is empty are skipped.
							String strConfigString = Util.GetIniFileString(strFileName, "X-Plus Mode", strSection, strDefalut);
							if (strConfigString != "")
							{
								String strDisplayName = this.ConvertToXPlusDisplayName(strConfigString);

								XplusConfiguratorBinFileInfo info = new XplusConfiguratorBinFileInfo();
								info.strBinFileName = Path.Combine(ABinFileFolder, strSection);
								info.strDisplayName = strDisplayName;
								// The config string is kept only when Init found that the device
								// supports config strings; otherwise it is stored as empty.
								if (bCompareXPlusConfigString)
									info.strXPlusConfigString = strConfigString;
								else
									info.strXPlusConfigString = "";

								AList.Add(info);
								bLoadFromIni = true;
							}
						}
					}
					catch
					{
					}
				}
			}

			// Falls back to scanning the folder when the INI file is missing, yields no non-empty
			// value, or throws before any entry is added. An exception after some entries were
			// added keeps that partial list. Example: with no SwInfo.dat and a file A.BIN, the
			// scan gives one entry displayed as A, because the extension check ignores case.
			if (!bLoadFromIni)
			{
				try
				{
					string[] Files = Directory.GetFiles(ABinFileFolder);
					foreach (string FileName in Files)
					{
						string strExt = Path.GetExtension(FileName);
						if (strExt.ToLower() == ".bin")
						{
							String strDisplayName = Path.GetFileNameWithoutExtension(FileName);

							XplusConfiguratorBinFileInfo info = new XplusConfiguratorBinFileInfo();
							info.strBinFileName = FileName;
							// Scanned files get no config string.
							info.strDisplayName = strDisplayName;

							AList.Add(info);
						}
					}
				}
				catch
				{
				}
			}
		}

		// utility
		private String GetIniFileString(String iniFile, String category, String key, String defaultValue)
		{
			String strRet = new String(' ', 1024);
			return strRet.Split('\0')[0];
		}

		/// <summary>
		/// Returns the live list, not a copy, so changes made by callers affect it. It is null
		/// before Init reads a product ID and after UnInit.
		/// </summary>
		public List<XplusConfiguratorBinFileInfo> GetBinFileList()
		{
			return XplusConfiguratorBinFileInfoList;
		}

		public String GetCurrentAdapterName()
		{
			return this.strCurrentAdaterName;
		}

		public XPLUSFWUPGRADERESULT RunXplusFWUpgrade(String ABinFileNme)
		{
			// Stays UnknownError when the executable is missing or when starting or waiting
			// throws; a thrown exception is also shown to the user in a message box.
			XPLUSFWUPGRADERESULT res = XPLUSFWUPGRADERESULT.XPLUSFWUPGRADERESULT_UnknownError;

			if (File.Exists(this.strXPlusExeFileName))
			{
				Process pr = null;
				try
				{
					// IDs are formatted as uppercase hex without padding: vendor 0x041E and
					// product 0x3242 become /VendorID=0x41E /ProductID=0x3242.
					string strArg = String.Format("/VendorID=0x{0:X} /ProductID=0x{1:X} /DefGUI /RunAs=1 /VerChk=1 ", dwVID, dwPID);
					strArg += "/Lang=" + App.AppLanguage + " ";
					// The bin path is quoted so that spaces in it stay within one argument.
					strArg += "\"" + ABinFileNme + "\"";
					// The loop below blocks the calling thread until the upgrader exits, checking
					// once per second.
					pr = Process.Start(this.strXPlusExeFileName, strArg);
					//Create indefinite loop
					while (!pr.WaitForExit(1000))
					{
					}

					// The exit code is cast straight to the result enum.
					res = (XPLUSFWUPGRADERESULT)pr.ExitCode;
				}
				catch (Exception ic)
				{
					SimpleUtil.ShowMessageBox(ic.Message, App.AppTitle, MessageBoxButton.OK);
				}
				finally
				{
					if (pr != null)
						pr.Close();
				}
			}

			return res;
		}

		/// <summary>
		/// Success and any value not listed map to an empty string.
		/// </summary>
		public static String GetErrorCodeResourceID(XPLUSMGRRESULT nXPlusResult)
		{
			String strResID = "";

			switch (nXPlusResult)
			{
				case XPLUSMGRRESULT.XPLUSMGRRESULT_NoDevice:
					strResID = "resStrErrNoAudioDevice";
					break;
				case XPLUSMGRRESULT.XPLUSMGRRESULT_XPlusUnsupported:
					strResID = "resStrErrXPlusModeNotSupported";
					break;
				case XPLUSMGRRESULT.XPLUSMGRRESULT_NoBinFile:
					strResID = "resStrErrMissingComp";
					break;
				case XPLUSMGRRESULT.XPLUSMGRRESULT_UnknownError:
					strResID = "resStrUnknownError";
					break;
			}

			return strResID;
		}

		/// <summary>
		/// Any code not listed, such as UnknownError, maps to an empty string.
		/// </summary>
		public static String GetXplusFWUpgradeMsgResourceID(XPLUSFWUPGRADERESULT AResultCode)
		{
			String strResID = "";

			switch (AResultCode)
			{
				case XPLUSFWUPGRADERESULT.XPLUSFWUPGRADERESULT_Success:
					strResID = "resStrXPlusFWUpgradeResultSuccessAndClose";
					break;
				case XPLUSFWUPGRADERESULT.XPLUSFWUPGRADERESULT_DeviceNotDetected:
					strResID = "resStrXPlusFWUpgradeResultDeviceNotDetected";
					break;
				case XPLUSFWUPGRADERESULT.XPLUSFWUPGRADERESULT_FWUploadFailed:
					strResID = "resStrXPlusFWUpgradeResultFWUploadFailed";
					break;
				case XPLUSFWUPGRADERESULT.XPLUSFWUPGRADERESULT_FWUploadSkippedOlderVersion:
					strResID = "resStrXPlusFWUpgradeResultFWUploadSkippedOlderVersion";
					break;
			}

			return strResID;
		}

		/// <summary>
		/// Both stay 0 until Init reads the device's product info.
		/// </summary>
		public void GetProductInfo(ref UInt32 AVID, ref UInt32 APID)
		{
			AVID = this.dwVID;
			APID = this.dwPID;
		}

		public Boolean IsXPlusConfigStringSupported()
		{
			return bCompareXPlusConfigString;
		}

		/// <summary>
		/// Call only after Init has created the HID control.
		/// </summary>
		public String GetXPlusConfigString()
		{
			String strXPlusConfigString = "";
			hidCtrl.GetXPlusConfigString(ref strXPlusConfigString);
			return strXPlusConfigString;
		}
	}
}
