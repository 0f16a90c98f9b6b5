/*
 * Checks device discovery against endpoint tables that each test hands to Devices.Use as a header
 * plus one pipe-separated row per endpoint. The tests cover which endpoints count as supported
 * devices, how that list is sorted and kept until a device notification arrives, the
 * per-application memory of the last audio adapter, the endpoint filters and the answers a
 * DeviceManager gives with no device. A private notification handler is reached through
 * reflection, so renaming it breaks the first test at run time rather than at compile time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenvoNia;
using WelleTro;
using Xunit;

public class DeviceDiscoveryTests
{
    /// <summary>
    /// Column order every row from Endpoint must follow.
    /// </summary>
    private const string Endpoints = "# endpoint|adapter|ID|flow|state|type|device control|VID|PID|serial";

    private static string Endpoint(string AAdapter, string AID, int AFlow, int AState, int ADeviceControl)
    {
        // Type, VID, PID and serial are fixed, so rows differ only in adapter, ID, flow, state and
        // the device-control flag; flow 1 is used as render and 2 as capture, state 1 as active
        // and 8 as unplugged in the filter test below.
        return "endpoint|" + AAdapter + "|" + AID + "|" + AFlow + "|" + AState + "|2|" + ADeviceControl + "|041E|3256|SN1";
    }

    private static List<string> Names(DeviceManager AManager)
    {
        List<StDeviceInfo> List = new List<StDeviceInfo>();
        // The returned flag is ignored here; only the names in the filled list are compared.
        AManager.GetSupportedDeviceList(List, true);
        return List.Select(d => d.DisplayName).ToList();
    }

    [Fact]
    public void SupportedDevicesAreActiveSortedAndKeptUntilAChange()
    {
        // Dev 2 has no device-control flag yet is listed, while Dev 3 in state 8 is not.
        Devices.Use(Endpoints, Endpoint("Dev 10", "e10", 1, 1, 1), Endpoint("Dev 2", "e2", 1, 1, 0), Endpoint("Dev 3", "e3", 1, 8, 1));
        DeviceManager Manager = new DeviceManager();
        List<DeviceManagerStatusID> Events = new List<DeviceManagerStatusID>();
        Manager.DeviceManagerStatusChanged += Events.Add;
        // The order is numeric-aware: a plain ordinal sort would put "Dev 10" before "Dev 2".
        Assert.Equal(new List<string> { "Dev 2", "Dev 10" }, Names(Manager));

        Devices.Use(Endpoints, Endpoint("Dev 3", "e3", 1, 1, 1));
        // The table changed but the manager still returns its earlier list, proving the list is
        // cached.
        Assert.Equal(new List<string> { "Dev 2", "Dev 10" }, Names(Manager));

        // An endpoint's state change, as the device notification hands it on, drops the kept list.
        CTAudEpLibrary.CTREGISTERNOTIFYPROC_DATA Data = new CTAudEpLibrary.CTREGISTERNOTIFYPROC_DATA();
        Data.lpcwszAudEndpointID = "e10";
        Data.stateAudEndpoint = CTAudEpLibrary.CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Unplugged;
        // The private handler is invoked as the device notification would call it, with a
        // state-changed message for endpoint e10.
        typeof(DeviceManager).GetMethod("HandleDeviceChangedNotifyCallback", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Manager, new object[] { CTAudEpLibrary.CTREGISTERNOTIFYPROCMSG.CTREGISTERNOTIFYPROCMSG_DeviceStateChanged, Data });
        // Exactly one SupportedDeviceListChanged event is raised for that single notification.
        Assert.Equal(new List<DeviceManagerStatusID> { DeviceManagerStatusID.SupportedDeviceListChanged }, Events);
        Assert.Equal(new List<string> { "Dev 3" }, Names(Manager));

        Devices.Use(Endpoints);
        List<StDeviceInfo> None = new List<StDeviceInfo>() { new StDeviceInfo() };
        // The list starts with one stale entry, and an empty table gives false and leaves it
        // empty, so the call clears its output first.
        Assert.False(new DeviceManager().GetSupportedDeviceList(None, true));
        Assert.Empty(None);
    }

    [Fact]
    public void LastAdapterIsKeptPerSoftware()
    {
        // A fresh braced GUID per run keeps this application's stored adapter from leaking into
        // other runs.
        string AppID = Guid.NewGuid().ToString("B");
        Devices.Use(Endpoints, Endpoint("First", "f1", 1, 1, 1), Endpoint("Second", "s1", 1, 1, 1));
        CTAudEpLibrary.CTAUDADAPTER Adapter = new CTAudEpLibrary.CTAUDADAPTER();
        Assert.True(AudEpUtil.GetLastAudioAdapter(AppID, ref Adapter));
        // With nothing stored yet, the adapter listed first is taken.
        Assert.Equal("First", Adapter.lpwszFriendlyName);

        // Kept: the first adapter wins though it is now listed second.
        Devices.Use(Endpoints, Endpoint("Second", "s1", 1, 1, 1), Endpoint("First", "f1", 1, 1, 1));
        Adapter = new CTAudEpLibrary.CTAUDADAPTER();
        Assert.True(AudEpUtil.GetLastAudioAdapter(AppID, ref Adapter));
        Assert.Equal("First", Adapter.lpwszFriendlyName);

        // An explicit choice by friendly name replaces the kept one.
        Assert.True(AudEpUtil.SetAudioAdapter(AppID, "Second"));
        Adapter = new CTAudEpLibrary.CTAUDADAPTER();
        Assert.True(AudEpUtil.GetLastAudioAdapter(AppID, ref Adapter));
        Assert.Equal("Second", Adapter.lpwszFriendlyName);

        Devices.Use(Endpoints);
        Adapter = new CTAudEpLibrary.CTAUDADAPTER();
        // A new application ID on an empty table finds no adapter at all.
        Assert.False(AudEpUtil.GetLastAudioAdapter(Guid.NewGuid().ToString("B"), ref Adapter));
    }

    [Fact]
    public void EndpointListFollowsTheFilters()
    {
        Devices.Use(Endpoints, Endpoint("Dev", "render", 1, 1, 1), Endpoint("Dev", "capture", 2, 1, 1), Endpoint("Dev", "unplugged", 1, 8, 1),
                    Endpoint("Dev", "plain", 1, 1, 0), Endpoint("Other", "other", 1, 1, 1));
        List<CTAudEpLibrary.CTAUDENDPOINT> List = new List<CTAudEpLibrary.CTAUDENDPOINT>();
        // Needed so the constant -1 can be cast to these enum types; in these calls it stands for
        // every type or state.
        unchecked
        {
            // Of five rows only "render" passes: capture has the wrong flow, unplugged the wrong
            // state, plain lacks device control and other has another adapter name.
            Assert.True(AudEpUtil.GetEndpointList("Dev", CTAudEpLibrary.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Render, (CTAudEpLibrary.CTAUDENDPOINTTYPE)(-1),
                                                  CTAudEpLibrary.CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active, CTAudEpLibrary.CTAUDMANUFACTURER.CTAUDMANUFACTURER_All,
                                                  CTAudEpLibrary.CTAUDMISC.CTAUDMISC_SUPPORTDEVICECONTROL, List));
            Assert.Equal(new List<string> { "render" }, List.Select(e => e.lpwszID).ToList());
            Assert.Equal(CTAudEpLibrary.CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active, List[0].stateCTAudEndpoint);

            Assert.True(AudEpUtil.GetEndpointList("Dev", CTAudEpLibrary.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_All, (CTAudEpLibrary.CTAUDENDPOINTTYPE)(-1),
                                                  (CTAudEpLibrary.CTAUDENDPOINTSTATE)(-1), CTAudEpLibrary.CTAUDMANUFACTURER.CTAUDMANUFACTURER_All,
                                                  CTAudEpLibrary.CTAUDMISC.CTAUDMISC_ONLY_SUPPORTED_PDT, List));
            // With flow and state open, all four Dev endpoints come back in table order, and the
            // list from the previous call was replaced, not appended to.
            Assert.Equal(new List<string> { "render", "capture", "unplugged", "plain" }, List.Select(e => e.lpwszID).ToList());

            // Nothing is both capture and unplugged, so the call returns false and empties the
            // list that held four entries.
            Assert.False(AudEpUtil.GetEndpointList("Dev", CTAudEpLibrary.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_Capture, (CTAudEpLibrary.CTAUDENDPOINTTYPE)(-1),
                                                   CTAudEpLibrary.CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Unplugged, CTAudEpLibrary.CTAUDMANUFACTURER.CTAUDMANUFACTURER_All,
                                                   CTAudEpLibrary.CTAUDMISC.CTAUDMISC_None, List));
            Assert.Empty(List);
        }
    }

    [Fact]
    public void WithoutDeviceOnlyDemoModeAnswers()
    {
        Devices.Use(Endpoints);
        DeviceManager Manager = new DeviceManager();
        // The same manager runs demo on and then off, so turning demo mode off is checked too.
        foreach (bool Demo in new[] { true, false })
        {
            Manager.EnableDemoMode(Demo);
            bool BoolValue = true;
            uint UIntValue = 7;
            float FloatValue = 1.5f, Max = 2, Min = -2, Step = 1;
            long LongValue = 0;
            string Text = "";

            Assert.Equal(Demo, Manager.SupportFeatureMainID(MainFeatureID.Roar));
            Assert.Equal(Demo, Manager.SupportFeatureID(FeatureID.RoarEnable));
            Assert.Equal(Demo, Manager.GetFeatureRange(FeatureID.GraphicEQBassGain, ref Max, ref Min, ref Step));
            Assert.Equal(Demo, Manager.GetFeatureValue(FeatureID.RoarEnable, ref BoolValue));
            Assert.Equal(Demo, Manager.GetFeatureValue(FeatureID.SurroundMode, ref UIntValue));
            Assert.Equal(Demo, Manager.GetFeatureValue(FeatureID.GraphicEQBassGain, ref FloatValue));
            Assert.Equal(Demo, Manager.GetFeatureValue(FeatureID.GraphicEQEnumPreset, new List<object>()));
            // Demo answers report success yet leave every ref value and range as the test set it.
            Assert.True(BoolValue && UIntValue == 7 && FloatValue == 1.5f && Max == 2 && Min == -2 && Step == 1);
            // The long and string getters refuse even in demo mode.
            Assert.False(Manager.GetFeatureValue(FeatureID.DeviceDisplayTimeGetTime, ref LongValue));
            Assert.False(Manager.GetFeatureValue(FeatureID.FirmwareVersion, ref Text));

            // Every write fails in both modes, demo included.
            Assert.False(Manager.SetFeatureValue(FeatureID.RoarEnable, true));
            Assert.False(Manager.SetFeatureValue(FeatureID.SurroundMode, 1u));
            Assert.False(Manager.SetFeatureValue(FeatureID.GraphicEQBassGain, 1f));
            Assert.False(Manager.SetFeatureValue(FeatureID.DeviceDisplayTimeSetTime, 1L));
            Assert.False(Manager.SetFeatureValue(FeatureID.GraphicEQSavePreset, "x"));
            Assert.False(Manager.SetFeatureValue(FeatureID.RestoreDefault));
            Assert.False(Manager.HasDevice());
        }
    }
}
