/*
 * Stands in for a device as a BaseControl subclass that only knows the GraphicEQ main feature,
 * keeping its enable flag and ten band gains in public fields the tests set and read. Reads
 * through the base class's feature table go through FetchValue, which counts calls so the tests
 * can see caching, while the overridden getters and setters act on the fields directly. Every
 * write drops the cached value for that feature, so the next table read fetches afresh.
 */
using System.Collections;
using FenvoNia;

/// <summary>
/// A device control as the library's caller hands one in: it registers the GraphicEQ main feature,
/// builds its feature table on demand and keeps the device's enable flag and ten band gains.
/// </summary>
public class EQTestControl : BaseControl
{
    public bool Enable;
    public float[] Bands = new float[10];
    public int FetchCount;

    public EQTestControl(uint AProductID)
    {
        // USB product info with VID 041E and the given PID, so each test can pick its own hardware
        // ID and preset folder.
        HWProductInfo.typeCTProductID = CTAudEpLibrary.CTPRODUCTIDTYPE.CTPRODUCTIDTYPE_USB;
        HWProductInfo.infoProduct.infoProductUSB.dwVendorID = 0x041E;
        HWProductInfo.infoProduct.infoProductUSB.dwProductID = AProductID;
        // Only this main feature is registered; any other feature has no table entry.
        CurrentFeatureList[MainFeatureID.GraphicEQ] = new MainFeatureInfo() { MainID = MainFeatureID.GraphicEQ };
    }

    protected override Hashtable CreateFeatureHashtable(MainFeatureID AMainID)
    {
        Hashtable Table = new Hashtable();
        Table[FeatureID.GraphicEQEnable] = new FeatureInfo() { ID = FeatureID.GraphicEQEnable, ValueType = FeatureValueType.Boolean, GetParamValueFunc = FetchValue };
        // Relies on the ten band IDs being consecutive, so one loop builds them all.
        for (FeatureID AID = FeatureID.GraphicEQBand1Gain; AID <= FeatureID.GraphicEQBand10Gain; AID++)
            Table[AID] = new FeatureInfo() { ID = AID, ValueType = FeatureValueType.Float, GetParamValueFunc = FetchValue, MaxFloat = 12, MinFloat = -12, StepFloat = 0.5f };
        return Table;
    }

    private bool FetchValue(ref FeatureInfo AInfo)
    {
        FetchCount++;
        // Band IDs map to indexes by offset: Band1Gain reads Bands[0] and Band10Gain reads
        // Bands[9].
        AInfo.FeatureValue = (AInfo.ID == FeatureID.GraphicEQEnable) ? (object)Enable : Bands[AInfo.ID - FeatureID.GraphicEQBand1Gain];
        AInfo.HasValue = true;
        return true;
    }

    public override FeatureAvailability ValidateFeatureMainID(MainFeatureID AMainID)
    {
        return (AMainID == MainFeatureID.GraphicEQ) ? FeatureAvailability.Supported : FeatureAvailability.NotSupported;
    }

    public override bool GetFeatureValue(FeatureID AID, ref bool AValue)
    {
        AValue = Enable;
        // AValue is set even for other IDs, but only GraphicEQEnable reports success.
        return AID == FeatureID.GraphicEQEnable;
    }

    public override bool GetFeatureValue(FeatureID AID, ref float AValue)
    {
        if (AID < FeatureID.GraphicEQBand1Gain || AID > FeatureID.GraphicEQBand10Gain)
            return false;
        AValue = Bands[AID - FeatureID.GraphicEQBand1Gain];
        return true;
    }

    public override bool SetFeatureValue(FeatureID AID, bool AValue)
    {
        // The ID is not checked; any bool write sets the enable flag.
        Enable = AValue;
        Forget(AID);
        return true;
    }

    public override bool SetFeatureValue(FeatureID AID, float AValue)
    {
        Bands[AID - FeatureID.GraphicEQBand1Gain] = AValue;
        Forget(AID);
        return true;
    }

    /// <summary>
    /// A new value on the device: the cached one is dropped and listeners are told.
    /// </summary>
    public void ChangeBandOnDevice(uint ABand, float AValue)
    {
        // ABand counts from zero, so ABand 2 writes Band3Gain and Bands[2], which the preset file
        // stores as band2.
        SetFeatureValue((FeatureID)((uint)FeatureID.GraphicEQBand1Gain + ABand), AValue);
        // Sent after the write, so listeners that reread the feature see the new value and not the
        // dropped cache.
        NotifyFeatureValueChanged(DeviceControlFeatureChangedID.DevFeatureValue, (FeatureID)((uint)FeatureID.GraphicEQBand1Gain + ABand));
    }

    private void Forget(FeatureID AID)
    {
        Hashtable Table = GetFeatureList(AID);
        FeatureInfo Info = (FeatureInfo)Table[AID];
        Info.HasValue = false;
        // The changed copy is stored back, so the table sees HasValue false even if FeatureInfo is
        // a value type.
        Table[AID] = Info;
    }
}
