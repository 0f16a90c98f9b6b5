/*
 * Tests the device utilities, the BaseControl feature table and the GraphicEQ preset manager, the
 * last two through EQTestControl. The preset tests write a factory file beside the test
 * assemblies, point the manager at a user file in a fresh temporary folder through reflection and
 * clear the stored preset for the hardware ID, so each run starts without state from earlier runs.
 * Presets are built as XML strings whose ten band gains are multiples of one base value, which
 * makes it easy to match or miss the device's gains.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using FenvoNia;
using Xunit;

public class DeviceUtilTests
{
    private static CTAudEpLibrary.CTPRODUCTIDINFO Product(CTAudEpLibrary.CTPRODUCTIDTYPE AType)
    {
        CTAudEpLibrary.CTPRODUCTIDINFO Info = new CTAudEpLibrary.CTPRODUCTIDINFO();
        Info.typeCTProductID = AType;
        return Info;
    }

    [Fact]
    public void FeatureAndDeviceTypesMap()
    {
        // Features of the general device group, like EndpointChanged, map to the Device main
        // feature.
        Assert.Equal(MainFeatureID.SpeakerProfile, DeviceUtil.GetMainFeatureID(FeatureID.SpeakerActiveProfile));
        Assert.Equal(MainFeatureID.VoiceFX, DeviceUtil.GetMainFeatureID(FeatureID.VoiceFXPlayVoice));
        Assert.Equal(MainFeatureID.Device, DeviceUtil.GetMainFeatureID(FeatureID.EndpointChanged));

        Assert.Equal(DeviceType.USB_HID_Device, DeviceUtil.GetDeviceType(Product(CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_USB)));
        Assert.Equal(DeviceType.PCI_SoundCore_Device, DeviceUtil.GetDeviceType(Product(CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_PCI)));
        // HDA products share the PCI sound core type.
        Assert.Equal(DeviceType.PCI_SoundCore_Device, DeviceUtil.GetDeviceType(Product(CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_HDA)));
        Assert.Equal(DeviceType.USB_SoundCore_Device, DeviceUtil.GetDeviceType(Product(CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_CTL)));
        Assert.Equal(DeviceType.Unknown_Device, DeviceUtil.GetDeviceType(Product(CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_Unknown)));
    }

    [Fact]
    public void HardwareIDFollowsProductType()
    {
        CTAudEpLibrary.CTPRODUCTIDINFO Usb = Product(CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_USB);
        Usb.infoProduct.infoProductUSB.dwVendorID = 0x41E;
        Usb.infoProduct.infoProductUSB.dwProductID = 0x3256;
        CTAudEpLibrary.CTPRODUCTIDINFO Hda = Product(CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_HDA);
        Hda.infoProduct.infoProductHDA.dwVendorID = 0x1102;
        Hda.infoProduct.infoProductHDA.dwDeviceID = 0x11;
        Hda.infoProduct.infoProductHDA.dwSubSystemID = 0x1102_0001;

        // IDs are four-digit uppercase hex, zero-padded: vendor 0x41E becomes 041E.
        Assert.Equal("USB_VID_041E_PID_3256", CTCmLib.CTCmLibUtil.GetHardwareID(Usb));
        // The HDA device 0x11 is padded to 0011 and the subsystem is written as eight digits.
        Assert.Equal("HDAUDIO_VEN_1102_DEV_0011_SUBSYS_11020001", CTCmLib.CTCmLibUtil.GetHardwareID(Hda));
        Assert.Equal("", CTCmLib.CTCmLibUtil.GetHardwareID(Product(CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_Unknown)));
    }

    [Fact]
    public void DeviceControlChecksVersionAndBindsOnce()
    {
        CTDeviceControl Ctrl = new CTDeviceControl();
        // Version 0x00010000 is accepted and 0x00020000 refused.
        Assert.True(Ctrl.CheckVersion(0x00010000));
        Assert.False(Ctrl.CheckVersion(0x00020000));

        CTAudEpLibrary.CTPRODUCTIDINFO Usb = Product(CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_USB);
        Usb.infoProduct.infoProductUSB.dwVendorID = 0x41E;
        Assert.Equal(CTDCRetCode.RetCode_Success, Ctrl.BindHardware(Usb, "_", new List<CTAudEpLibrary.CTAUDENDPOINT>(), false));
        // A second bind on the same instance fails, so a control binds only once.
        Assert.Equal(CTDCRetCode.RetCode_Fail, Ctrl.BindHardware(Usb, "_", new List<CTAudEpLibrary.CTAUDENDPOINT>(), false));
        // Releases the binding made above.
        Ctrl.Uninitialize();

        // A fresh control with an HDA product and an empty name fails to bind.
        Assert.Equal(CTDCRetCode.RetCode_Fail, new CTDeviceControl().BindHardware(Product(CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_HDA), "", new List<CTAudEpLibrary.CTAUDENDPOINT>(), false));
    }
}

public class BaseControlTests
{
    [Fact]
    public void FeatureTableFetchesOnceAndConvertsStrings()
    {
        CultureInfo Saved = Thread.CurrentThread.CurrentCulture;
        // German culture writes 0.5 as "0,5", so the string conversions below are shown to use an
        // invariant format.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            EQTestControl Ctrl = new EQTestControl(0x2000);
            Ctrl.Enable = true;
            Ctrl.Bands[1] = 0.5f;

            Assert.Equal(0.5f, Ctrl.GetFeatureInfo(FeatureID.GraphicEQBand2Gain, true).FeatureValue);
            Assert.Equal(0.5f, Ctrl.GetFeatureInfo(FeatureID.GraphicEQBand2Gain, true).FeatureValue);
            // Two reads cost one fetch, so the table keeps a fetched value until it is dropped.
            Assert.Equal(1, Ctrl.FetchCount);
            // Passing false reads the table without fetching, so a band never read yet has no
            // value.
            Assert.False(Ctrl.GetFeatureInfo(FeatureID.GraphicEQBand3Gain, false).HasValue);
            // A feature outside the table gives an info whose value is null.
            Assert.Null(Ctrl.GetFeatureInfo(FeatureID.RoarEnable, true).FeatureValue);

            float Max = 0, Min = 0, Step = 0;
            Assert.True(Ctrl.GetFeatureRange(FeatureID.GraphicEQBand2Gain, ref Max, ref Min, ref Step));
            Assert.Equal(new[] { 12f, -12f, 0.5f }, new[] { Max, Min, Step });
            // Only float features have a range; the bool enable and a feature not in the table
            // both give false.
            Assert.False(Ctrl.GetFeatureRange(FeatureID.GraphicEQEnable, ref Max, ref Min, ref Step));
            Assert.False(Ctrl.GetFeatureRange(FeatureID.SurroundMode, ref Max, ref Min, ref Step));

            string Value = "";
            Assert.True(Ctrl.GetFeatureValueInString(FeatureID.GraphicEQEnable, ref Value));
            // Booleans come out in lower case.
            Assert.Equal("true", Value);
            Assert.True(Ctrl.GetFeatureValueInString(FeatureID.GraphicEQBand2Gain, ref Value));
            Assert.Equal("0.5", Value);
            Assert.False(Ctrl.GetFeatureValueInString(FeatureID.RoarEnable, ref Value));

            // Parsed invariantly: under German culture "1.5" still becomes 1.5 and not 15.
            Assert.True(Ctrl.SetFeatureValueInString(FeatureID.GraphicEQBand3Gain, "1.5"));
            Assert.Equal(1.5f, Ctrl.Bands[2]);
            // Parsing is case-insensitive; "False" clears the flag.
            Assert.True(Ctrl.SetFeatureValueInString(FeatureID.GraphicEQEnable, "False"));
            Assert.False(Ctrl.Enable);
            Assert.False(Ctrl.SetFeatureValueInString(FeatureID.RoarEnable, "True"));
        }
        finally
        {
            // Restored in finally so a failed assertion does not leave German culture on the test
            // thread.
            Thread.CurrentThread.CurrentCulture = Saved;
        }
    }
}

public class GraphicEQManagerTests
{
    /// <summary>
    /// Unique ID the manager gives the custom preset it creates for values matching no preset.
    /// </summary>
    private const string CustomUniqueID = "2E91FFDA-5669-4F60-B1C1-67FA01E8037C";

    /// <summary>
    /// Band i gets ABandBase times i + 1, so base 1 gives 1 to 10, base 3 gives 3 to 30 and base 0
    /// all zeros.
    /// </summary>
    private static string Preset(string AAttributes, float ABandBase)
    {
        string Text = "    <preset " + AAttributes + " enable=\"true\"";
        for (int i = 0; i < 10; i++)
            Text += " band" + i + "=\"" + (ABandBase * (i + 1)).ToString(CultureInfo.InvariantCulture) + "\"";
        return Text + "/>\n";
    }

    private static string File(string APresets)
    {
        return "<creative_presets version=\"1.0\">\n  <graphic_eq>\n" + APresets + "  </graphic_eq>\n</creative_presets>\n";
    }

    /// <summary>
    /// Writes the factory file beside the assemblies and the user file, when given, under a fresh
    /// folder, and clears the stored preset; a later run passes the same user file. Mono has no Common Documents folder, so the manager's
    /// user file is pointed at that fresh folder as Windows would place it there.
    /// </summary>
    private static GraphicEQManager Prepare(EQTestControl ACtrl, string AUserPresets, ref string AUserFile)
    {
        string ID = ACtrl.HardwareID();
        if (AUserFile == null)
        {
            // Flat (ID 7, all zeros) and WelleTro (ID 2, gains 1 to 10) go into this file; their
            // order here is the order they are listed in.
            string Factory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "preset\\" + ID + "\\" + ID + "_GraphicEQ.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(Factory));
            System.IO.File.WriteAllText(Factory, File(Preset("id=\"7\" name=\"Flat\" unique_id=\"F7\"", 0) + Preset("id=\"2\" name=\"WelleTro\" unique_id=\"F2\"", 1)));
            // Clears the stored preset so the first run starts with no remembered choice.
            RegistryUtil.DeleteAppCurrentUserRegistryKey(ID, "GraphicEQPreset");
            AUserFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Creative\\FenvoNia\\preset\\" + ID + "\\" + ID + "_GraphicEQ.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(AUserFile));
            if (AUserPresets != null)
                System.IO.File.WriteAllText(AUserFile, File(AUserPresets));
        }
        // A later run skips the block above and keeps the same user file and stored preset.
        GraphicEQManager Mgr = new GraphicEQManager(ACtrl);
        typeof(GraphicEQManager).GetField("UserPresetFilename", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Mgr, AUserFile);
        Assert.True(Mgr.InitializePresetList());
        return Mgr;
    }

    [Fact]
    public void PresetsLoadMatchApplyAndFollowTheDevice()
    {
        EQTestControl Ctrl = new EQTestControl(0x3001);
        Ctrl.Enable = true;
        // Gains 1 to 10 with EQ enabled match WelleTro, which is why ID 2 becomes active below.
        Ctrl.Bands = new float[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
        string UserFile = null;
        GraphicEQManager Mgr = Prepare(Ctrl, Preset("name=\"Zeta\" unique_id=\"U2\"", 3) + Preset("name=\"Mine\" unique_id=\"U1\"", 0), ref UserFile);
        List<GraphicEQPresetInfo> List = Mgr.GetPresetList();
        // Factory presets keep file order, while user presets come out by name although the file
        // lists Zeta first.
        Assert.Equal(new[] { "Flat", "WelleTro", "Mine", "Zeta" }, List.Select(p => p.PresetName));
        Assert.Equal(new List<PresetCategory> { PresetCategory.Factory, PresetCategory.Factory, PresetCategory.User, PresetCategory.User }, List.Select(p => p.Category).ToList());
        Assert.Equal(1002u, List[2].PresetID);
        Assert.Equal(2u, Mgr.ActivePresetID);
        // The active preset is stored under its unique ID, not its numeric ID.
        Assert.Equal("F2", RegistryUtil.GetAppCurrentUserRegistryKey(Ctrl.HardwareID(), "GraphicEQPreset", ""));

        List<PresetStatusID> Events = new List<PresetStatusID>();
        Mgr.PresetStatusChanged += Events.Add;
        Mgr.ActivePresetID = 1002;
        // Selecting Mine writes its all-zero gains to the device and raises one
        // ActivePresetChanged event.
        Assert.Equal(new float[10], Ctrl.Bands);
        Assert.True(Ctrl.Enable);
        Assert.Equal(new List<PresetStatusID> { PresetStatusID.ActivePresetChanged }, Events);
        Assert.Equal("U1", RegistryUtil.GetAppCurrentUserRegistryKey(Ctrl.HardwareID(), "GraphicEQPreset", ""));

        // A later run finds the stored preset, though Flat holds the same values and comes first.
        EQTestControl Later = new EQTestControl(0x3001);
        Later.Enable = true;
        // A fresh device with zero gains matches both Flat and Mine, and the stored U1 decides.
        GraphicEQManager LaterMgr = Prepare(Later, null, ref UserFile);
        Assert.Equal(1002u, LaterMgr.ActivePresetID);

        Events.Clear();
        LaterMgr.PresetStatusChanged += Events.Add;
        // Band 3 becomes 5.5, which matches no preset, so the active ID drops to 0 and a Custom EQ
        // entry ends the list.
        Later.ChangeBandOnDevice(2, 5.5f);
        Assert.Equal(0u, LaterMgr.ActivePresetID);
        Assert.Equal(new List<PresetStatusID> { PresetStatusID.ActivePresetChanged }, Events);
        Assert.Equal("Custom EQ", LaterMgr.GetPresetList().Last().PresetName);
        string Saved = System.IO.File.ReadAllText(UserFile);
        Assert.Contains("band2=\"5.5\"", Saved);
        // The rewritten user file holds the new gain but no longer the preset named Mine.
        Assert.DoesNotContain("Mine", Saved);
    }

    [Fact]
    public void ValuesMatchingNoPresetWriteTheCustomFile()
    {
        EQTestControl Ctrl = new EQTestControl(0x3002);
        // Zero gains except the last at -2.5 with EQ disabled match neither factory preset.
        Ctrl.Bands[9] = -2.5f;
        string UserFile = null;
        GraphicEQManager Mgr = Prepare(Ctrl, null, ref UserFile);
        List<PresetStatusID> Events = new List<PresetStatusID>();
        Mgr.PresetStatusChanged += Events.Add;

        Assert.Equal(0u, Mgr.ActivePresetID);
        // The handler is attached after Prepare, so this PresetListChanged comes from reading
        // ActivePresetID.
        Assert.Equal(new List<PresetStatusID> { PresetStatusID.PresetListChanged }, Events);
        GraphicEQPresetInfo Custom = Mgr.GetPresetList().Last();
        Assert.Equal(CustomUniqueID, Custom.UniqueID);
        Assert.Equal(PresetCategory.User, Custom.Category);
        // The custom preset copies the device's disabled state along with its gains.
        Assert.False(Custom.Enable);
        Assert.Equal(-2.5f, Custom.BandList[9]);
        Assert.Contains("band9=\"-2.5\"", System.IO.File.ReadAllText(UserFile));
    }
}
