/*
 * Tests the device-control and X-Plus HID wrappers and the Windows-side Util helpers. Before each
 * device test, the test class constructor writes a pipe-separated device table to a temporary file
 * and names it in an environment variable. Each wrapper is then built from a USB product
 * descriptor made by Devices.Usb and checked against the rows of that table. The INI test deletes
 * its file in a finally block so later tests start without cached flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using FenvoNia;
using XPlusConfig;
using Xunit;

/// <summary>
/// Writes a devices file of its own for the stand-ins and names it in WELLETRO_DEVICES.
/// </summary>
public static class Devices
{
    public static void Use(params string[] ALines)
    {
        // The "N" format gives 32 hex digits with no hyphens, so every call writes a new file
        // instead of overwriting a shared one.
        string Filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllLines(Filename, ALines);
        // The variable is process-wide, so whichever call ran last decides the table every later
        // lookup reads.
        Environment.SetEnvironmentVariable("WELLETRO_DEVICES", Filename);
    }

    public static CTAudEpLibrary.CTPRODUCTIDINFO Usb(uint AVendorID, uint AProductID)
    {
        CTAudEpLibrary.CTPRODUCTIDINFO Info = new CTAudEpLibrary.CTPRODUCTIDINFO();
        // The type tag must match the member filled in below, so that readers of infoProduct take
        // the USB vendor and product fields.
        Info.typeCTProductID = CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_USB;
        Info.infoProduct.infoProductUSB.dwVendorID = AVendorID;
        Info.infoProduct.infoProductUSB.dwProductID = AProductID;
        return Info;
    }
}

public class HIDDeviceTests
{
    public HIDDeviceTests()
    {
        // xUnit builds a new instance for every fact, so this table is rewritten before each test.
        // VID 041E is 0x41E, matching the Devices.Usb calls below. The config string is padded so
        // the trimming expected later is observable.
        Devices.Use("# device|VID|PID|serial|product name|register 5|X-Plus mode|config string",
                    "device|041E|3256|SN1|Sound Blaster Test|1|0|  XCFG v1  ",
                    "device|041E|3257|SN2|Config Only|2|1|cfg");
    }

    [Fact]
    public void DeviceControlBindsListedDevice()
    {
        CTDeviceControl Listed = new CTDeviceControl();
        // The endpoint list is empty, and binding still succeeds.
        Assert.Equal(CTDCRetCode.RetCode_Success, Listed.BindHardware(Devices.Usb(0x41E, 0x3256), "SN1", new List<CTAudEpLibrary.CTAUDENDPOINT>(), false));
        Assert.Equal("Sound Blaster Test", Listed.GetProductName());
        Listed.Uninitialize();
        Assert.Equal("", Listed.GetProductName());

        CTDeviceControl Unlisted = new CTDeviceControl();
        // PID 0x9999 has no row, yet binding reports success, so success alone does not mean the
        // product was listed.
        Assert.Equal(CTDCRetCode.RetCode_Success, Unlisted.BindHardware(Devices.Usb(0x41E, 0x9999), "_", new List<CTAudEpLibrary.CTAUDENDPOINT>(), false));
        Assert.Equal("", Unlisted.GetProductName());
        Unlisted.Uninitialize();
    }

    [Fact]
    public void XPlusFeaturesFollowTheDevice()
    {
        // Serial "_" opens the 3256 row, while the wrong serial SN2 fails in the last test.
        XPlusHIDControl XPlus = new XPlusHIDControl(Devices.Usb(0x41E, 0x3256), "_", false);
        Assert.True(XPlus.IsXPlusModeSupported());
        Assert.False(XPlus.IsXPlusConfigStringSupported());
        // Mode starts true, so reading false proves the getter wrote it.
        bool Mode = true;
        Assert.True(XPlus.GetXPlusMode(ref Mode));
        Assert.False(Mode);
        Assert.True(XPlus.SetXPlusMode(true));
        Assert.True(XPlus.GetXPlusMode(ref Mode));
        Assert.True(Mode);
        string Config = "";
        Assert.True(XPlus.GetXPlusConfigString(ref Config));
        Assert.Equal("XCFG v1", Config);
        XPlus.Uninitialize();

        XPlusHIDControl ConfigOnly = new XPlusHIDControl(Devices.Usb(0x41E, 0x3257), "SN2", false);
        Assert.False(ConfigOnly.IsXPlusModeSupported());
        Assert.True(ConfigOnly.IsXPlusConfigStringSupported());
        ConfigOnly.Uninitialize();
    }

    [Fact]
    public void EveryCallFailsWhenOpenFailed()
    {
        XPlusHIDControl WrongSerial = new XPlusHIDControl(Devices.Usb(0x41E, 0x3256), "SN2", false);
        bool Mode = false;
        // A non-empty starting value shows that a failed getter leaves its ref argument untouched.
        string Config = "kept";
        Assert.Equal("", WrongSerial.GetProductName());
        Assert.False(WrongSerial.IsXPlusModeSupported());
        Assert.False(WrongSerial.IsXPlusConfigStringSupported());
        Assert.False(WrongSerial.GetXPlusMode(ref Mode));
        Assert.False(WrongSerial.SetXPlusMode(true));
        Assert.False(WrongSerial.GetXPlusConfigString(ref Config));
        Assert.Equal("kept", Config);
        // The failed open already gave the created interface back.
        Assert.Equal(IntPtr.Zero, typeof(XPlusHIDControl).GetField("Ptr_Interface", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(WrongSerial));
        WrongSerial.Uninitialize();
    }
}

public class WindowsApiTests
{
    [Fact]
    public void DeveloperFlagsComeFromTheIniFile()
    {
        string Ini = Util.GetProjectIniFilename();
        try
        {
            File.Delete(Ini);
            Util.CheckShowDebugText();
            Assert.False(Util.IsShowDebugText());

            // "ShowDebugText = 1" with spaces counts as set. "InternalTest=true" does not, so only
            // the digit form enables a flag. Empty has no value.
            File.WriteAllText(Ini, "[settings]\nShowDebugText = 1\nInternalTest=true\nEmpty=\n");
            Util.CheckShowDebugText();
            Util.CheckInternalTest();
            Assert.True(Util.IsShowDebugText());
            Assert.False(Util.IsInternalTest());
            // The key is absent from the file, so the getter reads false.
            Assert.False(Util.GetDoNotRunAtSystemTrayWhenCloseFromIni());

            string Value = "";
            // The section lookup ignores case ("Settings" finds "[settings]"). An empty value
            // returns true with the fallback.
            Assert.True(Util.GetProjectIniFlag("Settings", "Empty", "fallback", ref Value));
            Assert.Equal("fallback", Value);
        }
        finally
        {
            File.Delete(Ini);
            // Re-reading after the delete resets the cached debug flag for tests that follow.
            Util.CheckShowDebugText();
        }
    }

    [Fact]
    public void ShellHelpersAnswer()
    {
        // Digit runs compare by value and letters ignore case: 2 < 10, "b" > "A", and "07" equals
        // "7".
        Assert.True(Util.CompareAlphanumericTo("Track2", "track10") < 0);
        Assert.True(Util.CompareAlphanumericTo("b", "A") > 0);
        Assert.Equal(0, Util.CompareAlphanumericTo("Dev 07", "dev 7"));
        // Below 1024 the count is shown in bytes. 1536 / 1024 = 1.5 prints as "1.50 KB", and
        // 153600 / 1024 = 150 prints with no decimals.
        Assert.Equal("532 bytes", Util.ConvertToFileSizeString(532));
        Assert.Equal("1.50 KB", Util.ConvertToFileSizeString(1536));
        Assert.Equal("150 KB", Util.ConvertToFileSizeString(153600));
        Assert.StartsWith("Mozilla/5.0 (", Util.GetUserAgentString());
    }
}
