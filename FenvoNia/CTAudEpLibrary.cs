/*
 * Binds managed callers to the native CTAudEp.dll for listing and choosing audio adapters and
 * endpoints, setting defaults, and reading or changing volume, mute, formats and speaker masks. It
 * also covers monitoring one endpoint through another, registering change callbacks, and the
 * enums, structs and delegates these calls exchange. Every import is Cdecl with Unicode strings
 * and returns a CTAUDENDPOINTRESULT code instead of throwing. Results come back through ref
 * structs, and collections carry a count and a native array pointer for callers to walk.
 * Handle-based features start with an Open, Start or Register call, then take Get and Set calls,
 * then end with Close, Stop or Unregister.
 */
using System;
using System.Runtime.InteropServices;

public class CTAudEpLibrary
{
    /// <summary>
    /// Writes its answer into pfSupport. That parameter is a ref bool without MarshalAs, so the
    /// marshaler passes a pointer to a 4-byte Win32 BOOL and maps any nonzero value written back to
    /// true. Compare the returned code with CTAUDENDPOINTRESULT_Success before acting on the flag.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTCheckWhetherWASAPILoopbackRecordingSupportAPOEffects", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTCheckWhetherWASAPILoopbackRecordingSupportAPOEffects(ref bool pfSupport);

    /// <summary>
    /// Fills a CTAUDENCODERCOLLECTION whose GUIDs sit in a fixed 32-slot inline array, so the
    /// struct holds no native pointer, and no release import here takes this struct. dwCount tells
    /// how many slots were filled. The entries can be compared with the CTAUDENCODING_* strings
    /// after each string is parsed with new Guid(...).
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAvailableAudioEncoders_Installed", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAvailableAudioEncoders_Installed(ref CTAudEpLibrary.CTAUDENCODERCOLLECTION pCTAudEncoderCollection);

    /// <summary>
    /// Gives the same output shape as the installed-encoder query, but for one endpoint named by
    /// its ID string. The LPWStr pointer handed to native code is valid only for the duration of
    /// the call, so the endpoint ID must be passed again on every later call that needs it.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAvailableAudioEncoders_ForAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAvailableAudioEncoders_ForAudioEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointId, ref CTAudEpLibrary.CTAUDENCODERCOLLECTION pCTAudEncoderCollection);

    /// <summary>
    /// Takes the device class ID as ref System.Guid, which passes the address of a 16-byte GUID.
    /// The argument must be a local variable or field, not a property or a literal, because C# ref
    /// needs a storage location.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAvailableAudioEncoders_ForASIODevice", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAvailableAudioEncoders_ForASIODevice(ref System.Guid rclsidSIODevice, ref CTAudEpLibrary.CTAUDENCODERCOLLECTION pCTAudEncoderCollection);

    /// <summary>
    /// Takes back, by ref, the collection that CTGetAudioEndpointJackInfo filled, including its
    /// native pCTAudEndpointJackInfoArray pointer. Read every CTAUDENDPOINTJACKINFO element out of
    /// that array before making this call.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTReleaseParam_AudioEndpointJackInfoCollection", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTReleaseParam_AudioEndpointJackInfoCollection(ref CTAudEpLibrary.CTAUDENDPOINTJACKINFOCOLLECTION pCTAudEndpointJackInfoCollection);

    /// <summary>
    /// Registers a PFNCTREGISTERNOTIFYPROC and writes a registration handle into
    /// phRegisterNotificationCallback; that handle is the value CTUnregisterNotificationCallback
    /// takes. The delegate is turned into a native function pointer that the garbage collector
    /// cannot see. The caller must therefore keep the delegate instance in a field until
    /// unregistration, or a later callback could run on a collected delegate.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTRegisterNotificationCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTRegisterNotificationCallback(CTAudEpLibrary.PFNCTREGISTERNOTIFYPROC pfnCTRegisterNotifyProc, int lparamUserData, ref IntPtr phRegisterNotificationCallback);

    /// <summary>
    /// Pass exactly the IntPtr written by CTRegisterNotificationCallback, once. The delegate given
    /// at registration must stay referenced at least until this call has returned.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTUnregisterNotificationCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTUnregisterNotificationCallback(IntPtr hRegisterNotificationCallback);

    /// <summary>
    /// Registers a volume callback for one endpoint ID. The IntPtr the delegate receives can be
    /// read with Marshal.PtrToStructure&lt;CTREGISTERVOLUMEPROC_DATA&gt;. The handle written to
    /// phRegisterVolumeCallback goes to CTUnregisterVolumeCallback, and the delegate must stay
    /// referenced until then.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTRegisterVolumeCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTRegisterVolumeCallback([MarshalAs(UnmanagedType.LPWStr)] string lpcwszAudEndpointID, CTAudEpLibrary.PFNCTREGISTERVOLUMEPROC pfnCTRegisterVolumeProc, int lparamUserData, ref IntPtr phRegisterVolumeCallback);

    [DllImport("CTAudEp.dll", EntryPoint = "CTUnregisterVolumeCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTUnregisterVolumeCallback(IntPtr hRegisterVolumeCallback);

    /// <summary>
    /// Watches one part of an endpoint chosen by subtypePart, for example
    /// CTPARTSUBTYPE_VolumeOfAudioEndpoint (3). The data pointer given to the callback can be read
    /// as CTREGISTERCONTROLCHANGEPROC_DATA, which carries its own subtypePart field. Here
    /// lparamUserData is an int, while the delegate's matching parameter is an IntPtr.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTRegisterControlChangeCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTRegisterControlChangeCallback([MarshalAs(UnmanagedType.LPWStr)] string lpcwszAudEndpointID, CTAudEpLibrary.CTPARTSUBTYPE subtypePart, CTAudEpLibrary.PFNCTREGISTERCONTROLCHANGEPROC pfnCTRegisterControlChangeProc, int lparamUserData, ref IntPtr phRegisterControlChangeCallback);

    [DllImport("CTAudEp.dll", EntryPoint = "CTUnregisterControlChangeCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTUnregisterControlChangeCallback(IntPtr hRegisterControlChangeCallback);

    /// <summary>
    /// Both reserved string arguments are marshaled as LPWStr, and a null string becomes a null
    /// pointer. The handle written to phRegisterAudioEndpointMonitoringChangeCallback is the one
    /// CTUnregisterAudioEndpointMonitoringChangeCallback takes. The delegate must stay referenced
    /// for as long as the registration exists.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTRegisterAudioEndpointMonitoringChangeCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTRegisterAudioEndpointMonitoringChangeCallback([MarshalAs(UnmanagedType.LPWStr)] string lpcwszReserved1, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszReserved2, CTAudEpLibrary.PFNCTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC pfnCTRegisterAudioEndpointMonitoringChangeProc, int lparamUserData, ref IntPtr phRegisterAudioEndpointMonitoringChangeCallback);

    [DllImport("CTAudEp.dll", EntryPoint = "CTUnregisterAudioEndpointMonitoringChangeCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTUnregisterAudioEndpointMonitoringChangeCallback(IntPtr hRegisterAudioEndpointMonitoringChangeCallback);

    /// <summary>
    /// The four CTReleaseAudioDeviceEx_* imports take back, by ref, a single endpoint, an endpoint
    /// collection, an adapter or an adapter collection filled by an earlier query, enumeration or
    /// dialog call. The same four entry points are declared again below under shorter names, so
    /// either name reaches the same native function.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTReleaseAudioDeviceEx_AudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTReleaseAudioDeviceEx_AudioEndpoint(ref CTAudEpLibrary.CTAUDENDPOINT pCTAudEndpoint);

    [DllImport("CTAudEp.dll", EntryPoint = "CTReleaseAudioDeviceEx_AudioEndpointCollection", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTReleaseAudioDeviceEx_AudioEndpointCollection(ref CTAudEpLibrary.CTAUDENDPOINTCOLLECTION pCTAudEndpointCollection);

    [DllImport("CTAudEp.dll", EntryPoint = "CTReleaseAudioDeviceEx_AudioAdapter", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTReleaseAudioDeviceEx_AudioAdapter(ref CTAudEpLibrary.CTAUDADAPTER pCTAudAdapter);

    [DllImport("CTAudEp.dll", EntryPoint = "CTReleaseAudioDeviceEx_AudioAdapterCollection", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTReleaseAudioDeviceEx_AudioAdapterCollection(ref CTAudEpLibrary.CTAUDADAPTERCOLLECTION pCTAudAdapter);

    /// <summary>
    /// Fills pCTAudEndpoint with the endpoint last selected under the software ID in
    /// lpcwszSoftwareID, using data flow, state and misc flags as further inputs.
    /// stateCTAudEndpoint may combine bits, for example Active | Unplugged = 9. dwFlagMisc is a raw
    /// uint, so CTAUDMISC values must be cast. Release the result with
    /// CTReleaseAudioDeviceEx_AudioEndpoint.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetLastSelectedAudioEndpointEx2", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetLastSelectedAudioEndpointEx2(CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpoint, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, uint dwFlagMisc, ref CTAudEpLibrary.CTAUDENDPOINT pCTAudEndpoint);

    /// <summary>
    /// Fills the endpoint for one data flow and one role. CTAUDENDPOINTDATAFLOW_All equals 3, which
    /// is numerically Render | Capture even though that enum is not declared with [Flags]. The
    /// filled struct is released like any other single endpoint.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetDefaultAudioEndpointEx", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetDefaultAudioEndpointEx(CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpoint, CTAudEpLibrary.CTAUDENDPOINTROLE roleAudEndpoint, uint dwFlagMisc, ref CTAudEpLibrary.CTAUDENDPOINT pCTAudEndpoint);

    /// <summary>
    /// Applies to exactly one role per call. CTAUDENDPOINTROLE is a plain 0 to 3 sequence, so
    /// OR-ing roles does not combine them: Console | Multimedia is 1 | 2 = 3, which is
    /// Communications. To cover several roles, call once per role.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTSetDefaultAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetDefaultAudioEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, CTAudEpLibrary.CTAUDENDPOINTROLE roleAudEndpoint);

    /// <summary>
    /// Shows an endpoint selection dialog and writes its outcome to the int piDialogBoxResult. Ex3,
    /// Ex4 and Ex5 share their first eleven parameters. Ex4 adds the output and input APO
    /// effect-type collections before the result, and Ex5 adds a CTPRODUCTIDINFOCOLLECTION after
    /// those two. The adapter is passed by ref, so the marshaler copies it in and copies it back
    /// out.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTLaunchAudioEndpointSelectionDlgEx5", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTLaunchAudioEndpointSelectionDlgEx5(CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpoint, uint dwFlagAudEndpointType, ref CTAudEpLibrary.CTAUDADAPTER pCTAudAdapter, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareFriendlyName, uint dwFlagManufacturer, uint dwFlagMisc, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, bool fDisplayMarketingNameIfAvailable, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogCaptionText, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogBodyText, ref CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION pCTProprietaryAPOOutputEffectTypeCollection, ref CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION pCTProprietaryAPOInputEffectTypeCollection, ref CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION pCTProductIDInfoCollection, ref int piDialogBoxResult);

    /// <summary>
    /// Each ref collection argument reaches native code as a pointer to a marshaled copy of a small
    /// header holding a count and an IntPtr. The array that IntPtr addresses is not copied; it
    /// stays owned by the caller, who allocates it, for example with Marshal.AllocHGlobal, and
    /// frees it.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTLaunchAudioEndpointSelectionDlgEx4", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTLaunchAudioEndpointSelectionDlgEx4(CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpoint, uint dwFlagAudEndpointType, ref CTAudEpLibrary.CTAUDADAPTER pCTAudAdapter, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareFriendlyName, uint dwFlagManufacturer, uint dwFlagMisc, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, bool fDisplayMarketingNameIfAvailable, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogCaptionText, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogBodyText, ref CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION pCTProprietaryAPOOutputEffectTypeCollection, ref CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION pCTProprietaryAPOInputEffectTypeCollection, ref int piDialogBoxResult);

    /// <summary>
    /// This is the oldest dialog variant, with no effect-type or product collections.
    /// fDisplayMarketingNameIfAvailable is marshaled as a 4-byte BOOL, like every bool parameter in
    /// this class.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTLaunchAudioEndpointSelectionDlgEx3", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTLaunchAudioEndpointSelectionDlgEx3(CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpoint, uint dwFlagAudEndpointType, ref CTAudEpLibrary.CTAUDADAPTER pCTAudAdapter, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareFriendlyName, uint dwFlagManufacturer, uint dwFlagMisc, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, bool fDisplayMarketingNameIfAvailable, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogCaptionText, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogBodyText, ref int piDialogBoxResult);

    /// <summary>
    /// Enumerates endpoints into a CTAUDENDPOINTCOLLECTION. To read it, start at
    /// pCTAudEndpointArray and step by dwSizePerArrayElement dwCount times, converting each element
    /// with Marshal.PtrToStructure&lt;CTAUDENDPOINT&gt;. With a 144-byte stride, as the declared
    /// struct has in a 64-bit process, the third element starts at offset 288. Release the whole
    /// collection once with CTReleaseAudioDeviceEx_AudioEndpointCollection.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAudioEndpointsEx5", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAudioEndpointsEx5(CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpoint, uint dwFlagAudEndpointType, ref CTAudEpLibrary.CTAUDADAPTER pCTAudAdapter, uint dwFlagManufacturer, uint dwFlagMisc, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, ref CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION pCTProprietaryAPOOutputEffectTypeCollection, ref CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION pCTProprietaryAPOInputEffectTypeCollection, ref CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION pCTProductIDInfoCollection, ref CTAudEpLibrary.CTAUDENDPOINTCOLLECTION pCTAudEndpointCollection);

    /// <summary>
    /// Takes the same arguments as CTGetAudioEndpointsEx5, minus the CTPRODUCTIDINFOCOLLECTION. The
    /// output collection is read and released the same way.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAudioEndpointsEx4", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAudioEndpointsEx4(CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpoint, uint dwFlagAudEndpointType, ref CTAudEpLibrary.CTAUDADAPTER pCTAudAdapter, uint dwFlagManufacturer, uint dwFlagMisc, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, ref CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION pCTProprietaryAPOOutputEffectTypeCollection, ref CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION pCTProprietaryAPOInputEffectTypeCollection, ref CTAudEpLibrary.CTAUDENDPOINTCOLLECTION pCTAudEndpointCollection);

    /// <summary>
    /// Stores an endpoint ID for one data flow under a software ID string. It shares those software
    /// ID and data flow parameters with CTGetLastSelectedAudioEndpointEx2 and
    /// CTGetAndResolveLastSelectedAudioEndpointEx.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTSetAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetAudioEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpoint, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID);

    /// <summary>
    /// Fills one CTAUDENDPOINT for a known ID. The LPWStr fields come back as managed strings.
    /// pvCTProprietaryCOMInterface and lpguidSoundCoreCOMClassID stay raw native addresses that
    /// nothing here converts.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAudioEndpointInfoEx", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAudioEndpointInfoEx([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, uint dwFlagMisc, ref CTAudEpLibrary.CTAUDENDPOINT pCTAudEndpoint);

    /// <summary>
    /// The state comes back as a CTAUDENDPOINTSTATE whose named values are single bits. Testing
    /// with (state &amp; CTAUDENDPOINTSTATE_Active) != 0 works whether one bit or several are set;
    /// a check with == does not.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAudioEndpointState", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAudioEndpointState([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, ref CTAudEpLibrary.CTAUDENDPOINTSTATE pCTAudEndpointState);

    /// <summary>
    /// Fills a jack info collection whose elements are CTAUDENDPOINTJACKINFO, 56 bytes each in both
    /// 32- and 64-bit processes. Step through them by dwSizePerArrayElement, then pass the
    /// collection to CTReleaseParam_AudioEndpointJackInfoCollection.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAudioEndpointJackInfo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAudioEndpointJackInfo([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, ref CTAudEpLibrary.CTAUDENDPOINTJACKINFOCOLLECTION pCTAudEndpointJackInfoCollection);

    [DllImport("CTAudEp.dll", EntryPoint = "CTEnableAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTEnableAudioEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, bool fEnable);

    /// <summary>
    /// Returns two things at once: the adapter in pCTAudAdapter and an endpoint collection for
    /// dataflowAudEndpointCollection. Each is released separately, with
    /// CTReleaseAudioDeviceEx_AudioAdapter and CTReleaseAudioDeviceEx_AudioEndpointCollection. Ex2
    /// below has the same shape without dwFlagMisc.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetLastSelectedAudioAdapterEx3", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetLastSelectedAudioAdapterEx3([MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, uint dwFlagMisc, ref CTAudEpLibrary.CTAUDADAPTER pCTAudAdapter, CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpointCollection, ref CTAudEpLibrary.CTAUDENDPOINTCOLLECTION pCTAudEndpointCollection);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetLastSelectedAudioAdapterEx2", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetLastSelectedAudioAdapterEx2([MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, ref CTAudEpLibrary.CTAUDADAPTER pCTAudAdapter, CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpointCollection, ref CTAudEpLibrary.CTAUDENDPOINTCOLLECTION pCTAudEndpointCollection);

    /// <summary>
    /// Adapter dialog variants grow by position. Ex3 has the base eight inputs, Ex4 adds the two
    /// APO collections, Ex5 adds the product collection, and Ex6 inserts
    /// fDoNotIncludeAudioAdaptersWhichAreNotPresent after the state. Ex6 has two adjacent bools, so
    /// swapping them still compiles but changes behaviour.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTLaunchAudioAdapterSelectionDlgEx6", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTLaunchAudioAdapterSelectionDlgEx6([MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareFriendlyName, uint dwFlagManufacturer, uint dwFlagMisc, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, bool fDoNotIncludeAudioAdaptersWhichAreNotPresent, bool fDisplayMarketingNameIfAvailable, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogCaptionText, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogBodyText, ref CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION pCTProprietaryAPOOutputEffectTypeCollection, ref CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION pCTProprietaryAPOInputEffectTypeCollection, ref CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION pCTProductIDInfoCollection, ref int piDialogBoxResult);

    [DllImport("CTAudEp.dll", EntryPoint = "CTLaunchAudioAdapterSelectionDlgEx5", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTLaunchAudioAdapterSelectionDlgEx5([MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareFriendlyName, uint dwFlagManufacturer, uint dwFlagMisc, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, bool fDisplayMarketingNameIfAvailable, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogCaptionText, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogBodyText, ref CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION pCTProprietaryAPOOutputEffectTypeCollection, ref CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION pCTProprietaryAPOInputEffectTypeCollection, ref CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION pCTProductIDInfoCollection, ref int piDialogBoxResult);

    [DllImport("CTAudEp.dll", EntryPoint = "CTLaunchAudioAdapterSelectionDlgEx4", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTLaunchAudioAdapterSelectionDlgEx4([MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareFriendlyName, uint dwFlagManufacturer, uint dwFlagMisc, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, bool fDisplayMarketingNameIfAvailable, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogCaptionText, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogBodyText, ref CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION pCTProprietaryAPOOutputEffectTypeCollection, ref CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION pCTProprietaryAPOInputEffectTypeCollection, ref int piDialogBoxResult);

    [DllImport("CTAudEp.dll", EntryPoint = "CTLaunchAudioAdapterSelectionDlgEx3", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTLaunchAudioAdapterSelectionDlgEx3([MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareFriendlyName, uint dwFlagManufacturer, uint dwFlagMisc, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, bool fDisplayMarketingNameIfAvailable, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogCaptionText, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszDialogBodyText, ref int piDialogBoxResult);

    /// <summary>
    /// Ex2 takes only the manufacturer filter, the state and the output collection. Ex4 adds
    /// dwFlagMisc and the APO collections, Ex5 the product collection, and Ex6 the not-present
    /// bool. Walk the returned CTAUDADAPTERCOLLECTION by dwSizePerArrayElement and release it with
    /// CTReleaseAudioDeviceEx_AudioAdapterCollection.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAudioAdaptersEx6", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAudioAdaptersEx6(uint dwFlagManufacturer, uint dwFlagMisc, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, bool fDoNotIncludeAudioAdaptersWhichAreNotPresent, ref CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION pCTProprietaryAPOOutputEffectTypeCollection, ref CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION pCTProprietaryAPOInputEffectTypeCollection, ref CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION pCTProductIDInfoCollection, ref CTAudEpLibrary.CTAUDADAPTERCOLLECTION pCTAudAdapterCollection);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAudioAdaptersEx5", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAudioAdaptersEx5(uint dwFlagManufacturer, uint dwFlagMisc, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, ref CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION pCTProprietaryAPOOutputEffectTypeCollection, ref CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION pCTProprietaryAPOInputEffectTypeCollection, ref CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION pCTProductIDInfoCollection, ref CTAudEpLibrary.CTAUDADAPTERCOLLECTION pCTAudAdapterCollection);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAudioAdaptersEx4", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAudioAdaptersEx4(uint dwFlagManufacturer, uint dwFlagMisc, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, ref CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION pCTProprietaryAPOOutputEffectTypeCollection, ref CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION pCTProprietaryAPOInputEffectTypeCollection, ref CTAudEpLibrary.CTAUDADAPTERCOLLECTION pCTAudAdapterCollection);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAudioAdaptersEx2", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAudioAdaptersEx2(uint dwFlagManufacturer, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, ref CTAudEpLibrary.CTAUDADAPTERCOLLECTION pCTAudAdapterCollection);

    /// <summary>
    /// Identifies the adapter by its friendly-name string rather than by a struct, so the value
    /// usually comes from lpwszFriendlyName of a CTAUDADAPTER read earlier.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTSetAudioAdapter", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetAudioAdapter([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudAdapterFriendlyName, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID);

    /// <summary>
    /// fScalar is marshaled as a 4-byte BOOL and chooses how pfLevel is expressed. A level read
    /// with one fScalar setting only goes back unchanged through CTSetMasterVolume when that call
    /// is given the same setting.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetMasterVolume", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetMasterVolume([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, bool fScalar, ref float pfLevel);

    /// <summary>
    /// lpcguidEventContext is passed by ref, as the address of a 16-byte GUID. The same type
    /// appears as guidEventContext in CTREGISTERVOLUMEPROC_DATA, so a caller with a volume callback
    /// registered can compare the two.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTSetMasterVolume", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetMasterVolume([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, bool fScalar, float fLevel, ref System.Guid lpcguidEventContext);

    /// <summary>
    /// Reads one channel instead of the master level. CTGetChannelCount reports how many channels
    /// the endpoint has, which gives the range to use for uiChannel.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetChannelVolume", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetChannelVolume([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, bool fScalar, uint uiChannel, ref float pfLevel);

    [DllImport("CTAudEp.dll", EntryPoint = "CTSetChannelVolume", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetChannelVolume([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, bool fScalar, uint uiChannel, float fLevel, ref System.Guid lpcguidEventContext);

    /// <summary>
    /// pfMute arrives as a 4-byte BOOL, and any nonzero value becomes true. The matching setter
    /// also takes an event context GUID by ref.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetMute", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetMute([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, ref bool pfMute);

    [DllImport("CTAudEp.dll", EntryPoint = "CTSetMute", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetMute([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, bool fMute, ref System.Guid lpcguidEventContext);

    /// <summary>
    /// Opens a handle for the output volume of an input endpoint and writes it into
    /// phMasterVolumeForTheOutputVolumeOfAudioInputEndpoint. The Get, Set and Close imports below
    /// all take that IntPtr, and each Open is paired with one Close.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTOpenMasterVolumeForTheOutputVolumeOfAudioInputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTOpenMasterVolumeForTheOutputVolumeOfAudioInputEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, ref IntPtr phMasterVolumeForTheOutputVolumeOfAudioInputEndpoint);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetMasterVolumeForTheOutputVolumeOfAudioInputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetMasterVolumeForTheOutputVolumeOfAudioInputEndpoint(IntPtr hMasterVolumeForTheOutputVolumeOfAudioInputEndpoint, bool fScalar, ref float pfLevel);

    [DllImport("CTAudEp.dll", EntryPoint = "CTSetMasterVolumeForTheOutputVolumeOfAudioInputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetMasterVolumeForTheOutputVolumeOfAudioInputEndpoint(IntPtr hMasterVolumeForTheOutputVolumeOfAudioInputEndpoint, bool fScalar, float fLevel, ref System.Guid lpcguidEventContext);

    [DllImport("CTAudEp.dll", EntryPoint = "CTCloseMasterVolumeForTheOutputVolumeOfAudioInputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTCloseMasterVolumeForTheOutputVolumeOfAudioInputEndpoint(IntPtr hMasterVolumeForTheOutputVolumeOfAudioInputEndpoint);

    /// <summary>
    /// Follows the same Open, Get, Set and Close pattern as the volume handle above, but for mute.
    /// The two handle kinds are separate values, and each is passed only to its own family of
    /// calls.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTOpenMuteForTheOutputVolumeOfAudioInputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTOpenMuteForTheOutputVolumeOfAudioInputEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, ref IntPtr phMuteForTheOutputVolumeOfAudioInputEndpoint);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetMuteForTheOutputVolumeOfAudioInputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetMuteForTheOutputVolumeOfAudioInputEndpoint(IntPtr hMuteForTheOutputVolumeOfAudioInputEndpoint, ref bool pfMute);

    [DllImport("CTAudEp.dll", EntryPoint = "CTSetMuteForTheOutputVolumeOfAudioInputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetMuteForTheOutputVolumeOfAudioInputEndpoint(IntPtr hMuteForTheOutputVolumeOfAudioInputEndpoint, bool fMute, ref System.Guid lpcguidEventContext);

    [DllImport("CTAudEp.dll", EntryPoint = "CTCloseMuteForTheOutputVolumeOfAudioInputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTCloseMuteForTheOutputVolumeOfAudioInputEndpoint(IntPtr hMuteForTheOutputVolumeOfAudioInputEndpoint);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetChannelCount", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetChannelCount([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, ref int pdwChannelCount);

    /// <summary>
    /// Both outputs are 64-bit. Read with the hns prefix as hundreds of nanoseconds, a value of
    /// 100000 is 10 ms.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetDevicePeriod", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetDevicePeriod([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, ref long phnsDefaultDevicePeriod, ref long phnsMinimumDevicePeriod);

    /// <summary>
    /// Writes a monitor handle. CTGetPeakValue can then be called repeatedly with it to sample
    /// pfPeakValue, and CTStopMonitorPeakValue ends the monitor.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTStartMonitorPeakValue", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTStartMonitorPeakValue([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, ref IntPtr phMonitor);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetPeakValue", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetPeakValue(IntPtr hMonitor, ref float pfPeakValue);

    [DllImport("CTAudEp.dll", EntryPoint = "CTStopMonitorPeakValue", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTStopMonitorPeakValue(IntPtr hMonitor);

    /// <summary>
    /// Writes a handle that CTStopMonitorAudioInputEndpoint ends; the older
    /// CTStartMonitorAudioInputEndpoint shares that stop call. Effects arrive as a raw IntPtr:
    /// either IntPtr.Zero, or an unmanaged copy of a CTAUDEFFECTCOLLECTION (1028 bytes) made with
    /// Marshal.StructureToPtr, which the caller frees. encodingAud is passed by value as 52 bytes.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTStartMonitorAudioInputEndpointEx2", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTStartMonitorAudioInputEndpointEx2([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudInputEndpointID, [MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointID, uint dwPerBufferingLatencyInMilliseconds, uint dwNumBuffering, CTAudEpLibrary.CTAUDOUTPUTMONITORINGFLAG flagMonitoring, CTAudEpLibrary.CTAUDENCODING encodingAud, IntPtr pCTAudEffectParamCollection, float flOutputVolume, ref IntPtr phMonitor);

    [DllImport("CTAudEp.dll", EntryPoint = "CTStartMonitorAudioInputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTStartMonitorAudioInputEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudInputEndpointID, [MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointID, uint dwBufferingLatencyInMilliseconds, ref IntPtr phMonitor);

    [DllImport("CTAudEp.dll", EntryPoint = "CTStopMonitorAudioInputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTStopMonitorAudioInputEndpoint(IntPtr hMonitor);

    /// <summary>
    /// Returns no handle. The monitoring session is named by the input ID, the output ID and
    /// hwndContextMonitoring, and CTStopGlobalMonitorAudioInputEndpointEx takes those same three
    /// values. collectionAudEffect is copied by value in full, 4 bytes of count plus 64 GUID slots,
    /// whatever dwCount is.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTStartGlobalMonitorAudioInputEndpointEx2", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTStartGlobalMonitorAudioInputEndpointEx2([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudInputEndpointID, [MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointID, uint dwPerBufferingLatencyInMilliseconds, uint dwNumBuffering, CTAudEpLibrary.CTAUDOUTPUTMONITORINGFLAG flagMonitoring, CTAudEpLibrary.CTAUDENCODING encodingAud, CTAudEpLibrary.CTAUDEFFECTCOLLECTION collectionAudEffect, IntPtr hwndContextMonitoring, float flOutputVolume);

    [DllImport("CTAudEp.dll", EntryPoint = "CTStopGlobalMonitorAudioInputEndpointEx", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTStopGlobalMonitorAudioInputEndpointEx([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudInputEndpointID, [MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointID, IntPtr hwndContextMonitoring);

    /// <summary>
    /// Reports the pair's status. The effect collection comes back with its GUIDs inline, so the
    /// result holds no native pointer to release.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetGlobalMonitorAudioInputEndpointStatusEx", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetGlobalMonitorAudioInputEndpointStatusEx([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudInputEndpointID, [MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointID, ref bool pfMonitoringInProgress, ref CTAudEpLibrary.CTAUDENCODING pAudEncoding, ref CTAudEpLibrary.CTAUDEFFECTCOLLECTION pCTAudEffectCollection);

    /// <summary>
    /// The Ex form adds a buffer count, an encoding and a window handle. It is stopped with
    /// CTStopGlobalMonitorAudioOutputEndpointEx using the same source, destination and hwnd.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTStartGlobalMonitorAudioOutputEndpointEx", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTStartGlobalMonitorAudioOutputEndpointEx([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointIDSrc, [MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointIDDest, uint dwPerBufferingLatencyInMilliseconds, uint dwNumBuffering, CTAudEpLibrary.CTAUDOUTPUTMONITORINGFLAG flagMonitoring, CTAudEpLibrary.CTAUDENCODING encodingAud, IntPtr hwndContextMonitoring);

    /// <summary>
    /// Takes a single latency value and no window handle. It is stopped with
    /// CTStopGlobalMonitorAudioOutputEndpoint using the same source and destination IDs.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTStartGlobalMonitorAudioOutputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTStartGlobalMonitorAudioOutputEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointIDSrc, [MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointIDDest, uint dwBufferingLatencyInMilliseconds, CTAudEpLibrary.CTAUDOUTPUTMONITORINGFLAG flagMonitoring);

    [DllImport("CTAudEp.dll", EntryPoint = "CTStopGlobalMonitorAudioOutputEndpointEx", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTStopGlobalMonitorAudioOutputEndpointEx([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointIDSrc, [MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointIDDest, IntPtr hwndContextMonitoring);

    [DllImport("CTAudEp.dll", EntryPoint = "CTStopGlobalMonitorAudioOutputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTStopGlobalMonitorAudioOutputEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointIDSrc, [MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointIDDest);

    /// <summary>
    /// The Ex status call also writes the encoding in use, while the plain
    /// CTGetGlobalMonitorAudioOutputEndpointStatus writes only the in-progress flag.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetGlobalMonitorAudioOutputEndpointStatusEx", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetGlobalMonitorAudioOutputEndpointStatusEx([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointIDSrc, [MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointIDDest, ref bool pfMonitoringInProgress, ref CTAudEpLibrary.CTAUDENCODING pAudEncoding);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetGlobalMonitorAudioOutputEndpointStatus", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetGlobalMonitorAudioOutputEndpointStatus([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointIDSrc, [MarshalAs(UnmanagedType.LPWStr)] string lpwszAudOutputEndpointIDDest, ref bool pfMonitoringInProgress);

    /// <summary>
    /// key is a PROPERTYKEY passed by ref, the address of its 20 bytes. lppwszValue is a ref string
    /// with LPWStr. On return, the interop marshaler builds a managed string from the native
    /// pointer and releases that native buffer with CoTaskMemFree.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAudioEndpointPropertyFromPropertyStore_String", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAudioEndpointPropertyFromPropertyStore_String([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, bool fPropertyElseFxProperty, ref CTAudEpLibrary.PROPERTYKEY key, [MarshalAs(UnmanagedType.LPWStr)] ref string lppwszValue);

    /// <summary>
    /// Reads the input endpoint's format as sample rate, bit depth, channel count and channel mask,
    /// for example 48000, 16 and 2 for the first three. The setter takes the same four values by
    /// value.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetWindowsAudioEngineDeviceFormatOfAudioInputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetWindowsAudioEngineDeviceFormatOfAudioInputEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, ref uint pdwSamplesPerSec, ref ushort pwBitsPerSample, ref ushort pwChannels, ref uint pdwChannelMask);

    [DllImport("CTAudEp.dll", EntryPoint = "CTSetWindowsAudioEngineDeviceFormatOfAudioInputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetWindowsAudioEngineDeviceFormatOfAudioInputEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, uint dwSamplesPerSec, ushort wBitsPerSample, ushort wChannels, uint dwChannelMask);

    /// <summary>
    /// The output-side pair describes the format with a subformat GUID instead of channel count and
    /// mask. The getter takes that GUID by ref, and the setter passes it by value as 16 bytes.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, ref uint pdwSamplesPerSec, ref ushort pwBitsPerSample, ref System.Guid pguidSubFormat);

    [DllImport("CTAudEp.dll", EntryPoint = "CTSetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetWindowsAudioEngineDeviceFormatOfAudioOutputEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, uint dwSamplesPerSec, ushort wBitsPerSample, System.Guid guidSubFormat);

    /// <summary>
    /// The three masks go in the same order for get and set. Because all three are uint, passing
    /// them in the wrong order still compiles.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetSpeakersConfiguration", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetSpeakersConfiguration([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, ref uint pdwSpeakersConfigurationChannelMask, ref uint pdwPhysicalSpeakersChannelMask, ref uint pdwFullRangeSpeakersChannelMask);

    [DllImport("CTAudEp.dll", EntryPoint = "CTSetSpeakersConfiguration", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetSpeakersConfiguration([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, uint dwSpeakersConfigurationChannelMask, uint dwPhysicalSpeakersChannelMask, uint dwFullRangeSpeakersChannelMask);

    /// <summary>
    /// The caller builds the product collection: allocate dwCount CTPRODUCTIDINFO elements of 20
    /// bytes each in unmanaged memory, for example 40 bytes for two, and set dwSizePerArrayElement
    /// to 20. pfBelong receives the verdict, and the last argument receives the endpoint's own
    /// product info. Check its typeCTProductID before reading the union.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTCheckWhetherAudioEndpointBelongsToSpecificProducts", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTCheckWhetherAudioEndpointBelongsToSpecificProducts([MarshalAs(UnmanagedType.LPWStr)] string lpwszEndpointID, ref CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION pCTProductIDInfoCollection, ref bool pfBelong, ref CTAudEpLibrary.CTPRODUCTIDINFO pCTProductIDInfoOfAudioEndpoint);

    /// <summary>
    /// Both overloads bind the same entry point. This one copies the serial number into a managed
    /// string, and the IntPtr overload that follows lets the caller pass IntPtr.Zero or handle the
    /// native pointer directly.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetProductIDInfoOfAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetProductIDInfoOfAudioEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszEndpointID, bool fNeedToCheckForCTPRODUCTTYPE_CTL, ref CTAudEpLibrary.CTPRODUCTIDINFO pCTProductIDInfoOfAudioEndpoint, [MarshalAs(UnmanagedType.LPWStr)] ref string lppwszDeviceSerialNumberOfAudioEndpoint);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetProductIDInfoOfAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetProductIDInfoOfAudioEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszEndpointID, bool fNeedToCheckForCTPRODUCTTYPE_CTL, ref CTAudEpLibrary.CTPRODUCTIDINFO pCTProductIDInfoOfAudioEndpoint, IntPtr lppwszDeviceSerialNumberOfAudioEndpoint);

    /// <summary>
    /// Fills a CTHANDLECOLLECTION rather than a single IntPtr. Each monitoring control handle used
    /// by the calls below comes from pHandleArray. The whole collection is closed at once by
    /// passing it to CTCloseMonitoringControl.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTOpenMonitoringControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTOpenMonitoringControl([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, uint dwFlag, ref CTAudEpLibrary.CTHANDLECOLLECTION phMonitoringControlCollection);

    /// <summary>
    /// lparamUserData here is an IntPtr, the same type as the delegate's user-data parameter. The
    /// handle written out is the one CTUnregisterMonitoringControlChangeCallback takes, and the
    /// delegate must stay referenced until then.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTRegisterMonitoringControlChangeCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTRegisterMonitoringControlChangeCallback(IntPtr hMonitoringControl, CTAudEpLibrary.CTPARTSUBTYPE subtypePart, CTAudEpLibrary.PFNCTREGISTERCONTROLCHANGEPROC pfnCTRegisterControlChangeProc, IntPtr lparamUserData, ref IntPtr phRegisterControlChangeCallback);

    [DllImport("CTAudEp.dll", EntryPoint = "CTUnregisterMonitoringControlChangeCallback", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTUnregisterMonitoringControlChangeCallback(IntPtr hRegisterControlChangeCallback);

    /// <summary>
    /// Each of the three name getters returns a managed string copied from native memory, which the
    /// marshaler then frees, as with the property-store string.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetNameOfConnectorOfMonitoringControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetNameOfConnectorOfMonitoringControl(IntPtr hMonitoringControl, [MarshalAs(UnmanagedType.LPWStr)] ref string ppwszNameOfConnectorOfMonitoringControl);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetNameOfVolumeMonitoringControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetNameOfVolumeMonitoringControl(IntPtr hMonitoringControl, [MarshalAs(UnmanagedType.LPWStr)] ref string ppwszNameOfVolumeMonitoringControl);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetNameOfMuteMonitoringControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetNameOfMuteMonitoringControl(IntPtr hMonitoringControl, [MarshalAs(UnmanagedType.LPWStr)] ref string ppwszNameOfMuteMonitoringControl);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetVolumeChannelCountOfMonitoringControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetVolumeChannelCountOfMonitoringControl(IntPtr hMonitoringControl, ref uint puiChannelCount);

    /// <summary>
    /// Reports the limits for one channel in dB, plus a step size. With a minimum of -60, a maximum
    /// of 0 and a step of 0.5, there are (0 - (-60)) / 0.5 + 1 = 121 positions.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetVolumeLevelRangeOfMonitoringControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetVolumeLevelRangeOfMonitoringControl(IntPtr hMonitoringControl, uint uiChannel, ref float pflMinLevelDB, ref float pflMaxLevelDB, ref float pflStepping);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetHighestVolumeLevelOfMonitoringControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetHighestVolumeLevelOfMonitoringControl(IntPtr hMonitoringControl, bool fScalar, ref float pflLevel);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetVolumeLevelOfMonitoringControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetVolumeLevelOfMonitoringControl(IntPtr hMonitoringControl, uint uiChannel, bool fScalar, ref float pflLevel);

    /// <summary>
    /// Writes one level to every channel, while the call that follows writes a single channel
    /// chosen by uiChannel. Both take the event context GUID by ref.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTSetVolumeLevelUniformOfMonitoringControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetVolumeLevelUniformOfMonitoringControl(IntPtr hMonitoringControl, bool Scalar, float flLevel, ref System.Guid lpcguidEventContext);

    [DllImport("CTAudEp.dll", EntryPoint = "CTSetVolumeLevelOfMonitoringControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetVolumeLevelOfMonitoringControl(IntPtr hMonitoringControl, uint uiChannel, bool fScalar, float flLevel, ref System.Guid lpcguidEventContext);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetMuteOfMonitoringControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetMuteOfMonitoringControl(IntPtr hMonitoringControl, ref bool pfMuted);

    [DllImport("CTAudEp.dll", EntryPoint = "CTSetMuteOfMonitoringControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetMuteOfMonitoringControl(IntPtr hMonitoringControl, bool fMuted, ref System.Guid lpcguidEventContext);

    /// <summary>
    /// Takes back the entire handle collection from CTOpenMonitoringControl, by ref, so closing
    /// applies to every handle that collection holds.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTCloseMonitoringControl", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTCloseMonitoringControl(ref CTAudEpLibrary.CTHANDLECOLLECTION phMonitoringControlCollection);

    /// <summary>
    /// Opening also registers the change callback. The delegate and lparamUserData are fixed at
    /// open time, so the delegate must stay referenced until
    /// CTCloseKsNodeTypeVolumeOfAudioEndpoint. dwIndex picks which node to open. The range call
    /// reports min and max in dB plus stepping.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTOpenKsNodeTypeVolumeOfAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTOpenKsNodeTypeVolumeOfAudioEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, uint dwIndex, CTAudEpLibrary.PFNCTREGISTERCONTROLCHANGEPROC pfnCTRegisterControlChangeProc, int lparamUserData, ref IntPtr phKsNodeTypeVolumeOfAudioEndpoint);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetLevelRangeOfKsNodeTypeVolumeOfAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetLevelRangeOfKsNodeTypeVolumeOfAudioEndpoint(IntPtr hKsNodeTypeVolumeOfAudioEndpoint, ref float pfMinLevelDB, ref float pfMaxLevelDB, ref float pfStepping);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetLevelOfKsNodeTypeVolumeOfAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetLevelOfKsNodeTypeVolumeOfAudioEndpoint(IntPtr hKsNodeTypeVolumeOfAudioEndpoint, bool fScalar, ref float pfLevel);

    [DllImport("CTAudEp.dll", EntryPoint = "CTSetLevelOfKsNodeTypeVolumeOfAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetLevelOfKsNodeTypeVolumeOfAudioEndpoint(IntPtr hKsNodeTypeVolumeOfAudioEndpoint, bool fScalar, float fLevel, ref System.Guid lpcguidEventContext);

    [DllImport("CTAudEp.dll", EntryPoint = "CTCloseKsNodeTypeVolumeOfAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTCloseKsNodeTypeVolumeOfAudioEndpoint(IntPtr hKsNodeTypeVolumeOfAudioEndpoint);

    /// <summary>
    /// Follows the same open-with-callback pattern as the volume node, but the controlled value is
    /// an on/off BOOL. The handle, and the delegate referenced from open, stay in use until
    /// CTCloseKsNodeTypeAutoGainControlOfAudioEndpoint.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTOpenKsNodeTypeAutoGainControlOfAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTOpenKsNodeTypeAutoGainControlOfAudioEndpoint([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, uint dwIndex, CTAudEpLibrary.PFNCTREGISTERCONTROLCHANGEPROC pfnCTRegisterControlChangeProc, int lparamUserData, ref IntPtr phKsNodeTypeAutoGainControlOfAudioEndpoint);

    [DllImport("CTAudEp.dll", EntryPoint = "CTGetStateOfKsNodeTypeAutoGainControlOfAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetStateOfKsNodeTypeAutoGainControlOfAudioEndpoint(IntPtr hKsNodeTypeAutoGainControlOfAudioEndpoint, ref bool pfEnabled);

    [DllImport("CTAudEp.dll", EntryPoint = "CTSetStateOfKsNodeTypeAutoGainControlOfAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetStateOfKsNodeTypeAutoGainControlOfAudioEndpoint(IntPtr hKsNodeTypeAutoGainControlOfAudioEndpoint, bool fEnabled, ref System.Guid lpcguidEventContext);

    [DllImport("CTAudEp.dll", EntryPoint = "CTCloseKsNodeTypeAutoGainControlOfAudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTCloseKsNodeTypeAutoGainControlOfAudioEndpoint(IntPtr hKsNodeTypeAutoGainControlOfAudioEndpoint);

    /// <summary>
    /// Like CTGetLastSelectedAudioEndpointEx2 with an added role argument. The filled endpoint is
    /// released with CTReleaseAudioDeviceEx_AudioEndpoint.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAndResolveLastSelectedAudioEndpointEx", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAndResolveLastSelectedAudioEndpointEx(CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpoint, [MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, CTAudEpLibrary.CTAUDENDPOINTROLE roleAudEndpoint, uint dwFlagMisc, ref CTAudEpLibrary.CTAUDENDPOINT pCTAudEndpoint);

    /// <summary>
    /// Takes two data-flow arguments: dataflowAudEndpointCollection is for the returned collection,
    /// and dataflowAudEndpoint goes with roleAudEndpoint. The adapter and the collection are
    /// released separately.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetAndResolveLastSelectedAudioAdapter", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetAndResolveLastSelectedAudioAdapter([MarshalAs(UnmanagedType.LPWStr)] string lpcwszSoftwareID, CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint, CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpointCollection, CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpoint, CTAudEpLibrary.CTAUDENDPOINTROLE roleAudEndpoint, uint dwFlagMisc, ref CTAudEpLibrary.CTAUDADAPTER pCTAudAdapter, ref CTAudEpLibrary.CTAUDENDPOINTCOLLECTION pCTAudEndpointCollection);

    /// <summary>
    /// The state is read and written as a 4-byte BOOL for one endpoint ID.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTGetSystemEffectsState", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTGetSystemEffectsState([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, ref bool pfEnable);

    [DllImport("CTAudEp.dll", EntryPoint = "CTSetSystemEffectsState", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTSetSystemEffectsState([MarshalAs(UnmanagedType.LPWStr)] string lpwszAudEndpointID, bool fEnable);

    /// <summary>
    /// This and the next three imports bind the same entry points as the CTReleaseAudioDeviceEx_*
    /// declarations above, under shorter managed names.
    /// </summary>
    [DllImport("CTAudEp.dll", EntryPoint = "CTReleaseAudioDeviceEx_AudioEndpoint", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTReleaseAudioEndpoint(ref CTAudEpLibrary.CTAUDENDPOINT pCTAudEndpoint);

    [DllImport("CTAudEp.dll", EntryPoint = "CTReleaseAudioDeviceEx_AudioEndpointCollection", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTReleaseAudioEndpointCollection(ref CTAudEpLibrary.CTAUDENDPOINTCOLLECTION pCTAudEndpointCollection);

    [DllImport("CTAudEp.dll", EntryPoint = "CTReleaseAudioDeviceEx_AudioAdapter", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTReleaseAudioAdapter(ref CTAudEpLibrary.CTAUDADAPTER pCTAudAdapter);

    [DllImport("CTAudEp.dll", EntryPoint = "CTReleaseAudioDeviceEx_AudioAdapterCollection", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    public static extern CTAudEpLibrary.CTAUDENDPOINTRESULT CTReleaseAudioAdapterCollection(ref CTAudEpLibrary.CTAUDADAPTERCOLLECTION pCTAudAdapter);

    /// <summary>
    /// Holds only the value 0, so every enumReserved field of a zero-initialized struct already
    /// equals CTENUMRESERVED_Default.
    /// </summary>
    public enum CTENUMRESERVED : uint { CTENUMRESERVED_Default = 0 }

    /// <summary>
    /// Because CTAUDMANUFACTURER_All is 0, passing 0 for a dwFlagManufacturer argument is the same
    /// as passing All. Either member must be cast to uint for those parameters.
    /// </summary>
    public enum CTAUDMANUFACTURER : uint { CTAUDMANUFACTURER_All = 0, CTAUDMANUFACTURER_Creative = 1 }

    /// <summary>
    /// Bit values to combine with | and cast to uint, for example ModeDevice |
    /// AllowSetAsWindowsDefaultDevice = 0x21. The enum has no [Flags] attribute, so ToString on a
    /// combination prints a number rather than member names.
    /// </summary>
    public enum CTAUDMISC : uint
    {
        CTAUDMISC_None = 0,
        CTAUDMISC_ModeDevice = 1,
        CTAUDMISC_ModelessDevice = 2,
        CTAUDMISC_DefaultCreativeDevice = 0x10,
        CTAUDMISC_AllowSetAsWindowsDefaultDevice = 0x20,
        CTAUDMISC_DoNotListFollowWindowsDefaultInDeviceSelection = 0x40,
        CTAUDMISC_NAME_ADAPTER_CTAUDDEVICEEX = 0x100,
        CTAUDMISC_ONLY_SUPPORTED_PDT = 0x200,
        CTAUDMISC_SUPPORTDEVICECONTROL = 0x400,
        CTAUDMISC_DoNotNeedToCheckForCADISupportedDevices = 0x4000000,
        CTAUDMISC_DeviceMustBeSupportedByCreativeSoundCoreAPI = 0x8000000,
        CTAUDMISC_CreativeProprietaryCOMInterface = 0x80000000,
    }

    /// <summary>
    /// Used directly as the flagMonitoring parameter type. Default is 0, and the other members are
    /// single bits, so AutoPause (1) combined with TurnOffAutoDropBufferMode (4) gives 5.
    /// </summary>
    public enum CTAUDOUTPUTMONITORINGFLAG : uint
    {
        CTAUDOUTPUTMONITORINGFLAG_Default,
        CTAUDOUTPUTMONITORINGFLAG_AutoPauseResumeMonitorBasedOnCreativeProprietaryDetection = 1,
        CTAUDOUTPUTMONITORINGFLAG_ReturnErrorEvenThoughFailureMayBeRecoverable = 2,
        CTAUDOUTPUTMONITORINGFLAG_TurnOffAutoDropBufferMode = 4,
        CTAUDOUTPUTMONITORINGFLAG_MonitorViaMMEDevice = 0x80000000,
        CTAUDOUTPUTMONITORINGFLAG_MonitorViaDSDevice = 0x40000000,
        CTAUDOUTPUTMONITORINGFLAG_ReservedForInternalUse = 0x10000,
    }

    /// <summary>
    /// A plain 0 to 3 sequence. A zero-initialized field reads as Unknown.
    /// </summary>
    public enum CTAUDENDPOINTDATAFLOW : uint
    {
        CTAUDENDPOINTDATAFLOW_Unknown,
        CTAUDENDPOINTDATAFLOW_Render,
        CTAUDENDPOINTDATAFLOW_Capture,
        CTAUDENDPOINTDATAFLOW_All,
    }

    /// <summary>
    /// Unknown is 0 and the three real roles are 1 to 3, so the values are not bit flags.
    /// </summary>
    public enum CTAUDENDPOINTROLE : uint
    {
        CTAUDENDPOINTROLE_Unknown,
        CTAUDENDPOINTROLE_Console,
        CTAUDENDPOINTROLE_Multimedia,
        CTAUDENDPOINTROLE_Communications,
    }

    /// <summary>
    /// Unknown is 0, and the four states are single bits that can combine. MASK_All is
    /// uint.MaxValue, every bit set, and so matches any combination.
    /// </summary>
    public enum CTAUDENDPOINTSTATE : uint
    {
        CTAUDENDPOINTSTATE_Unknown,
        CTAUDENDPOINTSTATE_Active = 1,
        CTAUDENDPOINTSTATE_Disabled = 2,
        CTAUDENDPOINTSTATE_NotPresent = 4,
        CTAUDENDPOINTSTATE_Unplugged = 8,
        CTAUDENDPOINTSTATE_MASK_All = uint.MaxValue,
    }

    /// <summary>
    /// Unknown is 1, not 0, so a zero value matches no member. The types are single bits up to
    /// 0x8000, and MASK_All sets every bit. No import here takes this type directly; it appears as
    /// typeAudEndpoint in CTAUDENDPOINT.
    /// </summary>
    public enum CTAUDENDPOINTTYPE : uint
    {
        CTAUDENDPOINTTYPE_Unknown = 1,
        CTAUDENDPOINTTYPE_Speaker = 2,
        CTAUDENDPOINTTYPE_Headphones = 4,
        CTAUDENDPOINTTYPE_SPDIFInterface = 8,
        CTAUDENDPOINTTYPE_Microphone = 0x10,
        CTAUDENDPOINTTYPE_LineConnector = 0x20,
        CTAUDENDPOINTTYPE_AnalogConnector = 0x40,
        CTAUDENDPOINTTYPE_CDPlayer = 0x80,
        CTAUDENDPOINTTYPE_PhoneLine = 0x100,
        CTAUDENDPOINTTYPE_Audio = 0x200,
        CTAUDENDPOINTTYPE_DigitalAudioInterface = 0x400,
        CTAUDENDPOINTTYPE_MicrophoneArray = 0x800,
        CTAUDENDPOINTTYPE_HDMIInterface = 0x1000,
        CTAUDENDPOINTTYPE_Headset = 0x2000,
        CTAUDENDPOINTTYPE_Headset_Microphone = 0x4000,
        CTAUDENDPOINTTYPE_Headset_Speakers = 0x8000,
        CTAUDENDPOINTTYPE_MASK_All = uint.MaxValue,
    }

    /// <summary>
    /// Values run from 0 to 11 in declaration order. A zero-initialized jackConnectionType reads as
    /// its first member.
    /// </summary>
    public enum CTJACKCONNECTIONTYPE : uint
    {
        CTJACKGEOMETRICLOCATION_ConnTypeUnknown,
        CTJACKGEOMETRICLOCATION_ConnType3Point5mm,
        CTJACKGEOMETRICLOCATION_ConnTypeQuarter,
        CTJACKGEOMETRICLOCATION_ConnTypeAtapiInternal,
        CTJACKGEOMETRICLOCATION_ConnTypeRCA,
        CTJACKGEOMETRICLOCATION_ConnTypeOptical,
        CTJACKGEOMETRICLOCATION_ConnTypeOtherDigital,
        CTJACKGEOMETRICLOCATION_ConnTypeOtherAnalog,
        CTJACKGEOMETRICLOCATION_ConnTypeMultichannelAnalogDIN,
        CTJACKGEOMETRICLOCATION_ConnTypeXlrProfessional,
        CTJACKGEOMETRICLOCATION_ConnTypeRJ11Modem,
        CTJACKGEOMETRICLOCATION_ConnTypeCombination,
    }

    /// <summary>
    /// Zero is PortConnJack, not Unknown (3), so a zero-initialized CTAUDENDPOINTJACKINFO reports
    /// PortConnJack.
    /// </summary>
    public enum CTJACKPORTCONNECTION : uint
    {
        CTJACKPORTCONNECTION_PortConnJack,
        CTJACKPORTCONNECTION_PortConnIntegratedDevice,
        CTJACKPORTCONNECTION_PortConnBothIntegratedAndJack,
        CTJACKPORTCONNECTION_PortConnUnknown,
    }

    /// <summary>
    /// Numbering starts at 1, so Rear is 1 and Reserved6 is 15. A zero value has no named member.
    /// </summary>
    public enum CTJACKGEOMETRICLOCATION : uint
    {
        CTJACKGEOMETRICLOCATION_GeoLocRear = 1,
        CTJACKGEOMETRICLOCATION_GeoLocFront,
        CTJACKGEOMETRICLOCATION_GeoLocLeft,
        CTJACKGEOMETRICLOCATION_GeoLocRight,
        CTJACKGEOMETRICLOCATION_GeoLocTop,
        CTJACKGEOMETRICLOCATION_GeoLocBottom,
        CTJACKGEOMETRICLOCATION_GeoLocRearPanel,
        CTJACKGEOMETRICLOCATION_GeoLocRiser,
        CTJACKGEOMETRICLOCATION_GeoLocInsideMobileLid,
        CTJACKGEOMETRICLOCATION_GeoLocDrivebay,
        CTJACKGEOMETRICLOCATION_GeoLocHDMI,
        CTJACKGEOMETRICLOCATION_GeoLocOutsideMobileLid,
        CTJACKGEOMETRICLOCATION_GeoLocATAPI,
        CTJACKGEOMETRICLOCATION_GeoLocReserved5,
        CTJACKGEOMETRICLOCATION_GeoLocReserved6,
    }

    public enum CTJACKGENERALLOCATION : uint
    {
        CTJACKGENERALLOCATION_GenLocPrimaryBox,
        CTJACKGENERALLOCATION_GenLocInternal,
        CTJACKGENERALLOCATION_GenLocSeparate,
        CTJACKGENERALLOCATION_GenLocOther,
    }

    /// <summary>
    /// Success is 0. The other codes come in groups: 1 to 7, 100 to 104, 200, 300 to 301, 500 to
    /// 501, 600 and 1000 to 1001. The imports return the raw native value, so an undeclared number
    /// converts silently, and Enum.IsDefined tells the difference.
    /// </summary>
    public enum CTAUDENDPOINTRESULT : uint
    {
        CTAUDENDPOINTRESULT_Success,
        CTAUDENDPOINTRESULT_BufferTooSmall,
        CTAUDENDPOINTRESULT_OperationFailed,
        CTAUDENDPOINTRESULT_BadParam,
        CTAUDENDPOINTRESULT_CannotPerformRegistryOperations,
        CTAUDENDPOINTRESULT_AccessDenied,
        CTAUDENDPOINTRESULT_OutOfMemory,
        CTAUDENDPOINTRESULT_NotFound,
        CTAUDENDPOINTRESULT_AudioDeviceInUse = 100,
        CTAUDENDPOINTRESULT_UnsupportedAudioFormat,
        CTAUDENDPOINTRESULT_AudioDeviceInvalidated,
        CTAUDENDPOINTRESULT_ExclusiveModeNotAllowed,
        CTAUDENDPOINTRESULT_AudioDeviceCannotBeCreated,
        CTAUDENDPOINTRESULT_UnsupportedAudioEffect = 200,
        CTAUDENDPOINTRESULT_AudioServiceNotRunning = 300,
        CTAUDENDPOINTRESULT_FunctionNotImplementedInAudioService,
        CTAUDENDPOINTRESULT_CertificateSignatureCannotBeVerified = 500,
        CTAUDENDPOINTRESULT_LicenseCannotBeVerified,
        CTAUDENDPOINTRESULT_UnsupportedCPUBecauseNoSSE2 = 600,
        CTAUDENDPOINTRESULT_CoInitializeFailed = 1000,
        CTAUDENDPOINTRESULT_CoInitializeHasNotBeenCalled,
        CTAUDENDPOINTRESULT_UnknownError = uint.MaxValue,
    }

    /// <summary>
    /// Two values, 0 and 1, in declaration order.
    /// </summary>
    public enum CTPROPRIETARYCOMINTERFACETYPE : uint { CTPROPRIETARYCOMINTERFACETYPE_AudioEndpoint, CTPROPRIETARYCOMINTERFACETYPE_WaveOutDevice }

    /// <summary>
    /// Single bits from 1 to 0x80. The type is carried by the propkeyAudEndpoint field of
    /// CTREGISTERNOTIFYPROC_DATA.
    /// </summary>
    public enum CTAUDENDPOINTPROPKEY : uint
    {
        CTAUDENDPOINTPROPKEY_Unknown,
        CTAUDENDPOINTPROPKEY_FormFactor = 1,
        CTAUDENDPOINTPROPKEY_ControlPanelPageProvider = 2,
        CTAUDENDPOINTPROPKEY_Association = 4,
        CTAUDENDPOINTPROPKEY_PhysicalSpeakers = 8,
        CTAUDENDPOINTPROPKEY_GUID = 0x10,
        CTAUDENDPOINTPROPKEY_Disable_SysFx = 0x20,
        CTAUDENDPOINTPROPKEY_FullRangeSpeakers = 0x40,
        CTAUDENDPOINTPROPKEY_DeviceFormat = 0x80,
    }

    /// <summary>
    /// Values 0 to 5. CTL, PCI, USB and HDA each select a view of UnionCTPRODUCTINFO; Unknown and
    /// MSUAM have no member there.
    /// </summary>
    public enum CTPRODUCTIDTYPE : uint { CTPRODUCTIDTYPE_Unknown, CTPRODUCTIDTYPE_CTL, CTPRODUCTIDTYPE_PCI, CTPRODUCTIDTYPE_USB, CTPRODUCTIDTYPE_HDA, CTPRODUCTIDTYPE_MSUAM }

    /// <summary>
    /// Fourteen values, 0 to 13. Values 0 to 12 have the same names and numbers as the output enum,
    /// but 13 is SILENCER here and THX_PASSTHRU there, so converting by number holds only up to 12.
    /// </summary>
    public enum CTPROPRIETARYAPOINPUTEFFECTTYPE : uint
    {
        CTPROPRIETARYAPOINPUTEFFECTTYPE_PASSTHRU,
        CTPROPRIETARYAPOINPUTEFFECTTYPE_SWAP,
        CTPROPRIETARYAPOINPUTEFFECTTYPE_CRYSTALIZER,
        CTPROPRIETARYAPOINPUTEFFECTTYPE_CMSS1,
        CTPROPRIETARYAPOINPUTEFFECTTYPE_CMSS3,
        CTPROPRIETARYAPOINPUTEFFECTTYPE_REVERB,
        CTPROPRIETARYAPOINPUTEFFECTTYPE_BASSMGT,
        CTPROPRIETARYAPOINPUTEFFECTTYPE_BASSBOOST,
        CTPROPRIETARYAPOINPUTEFFECTTYPE_EQ,
        CTPROPRIETARYAPOINPUTEFFECTTYPE_THXSPKCAL,
        CTPROPRIETARYAPOINPUTEFFECTTYPE_TESTMIX,
        CTPROPRIETARYAPOINPUTEFFECTTYPE_SVM,
        CTPROPRIETARYAPOINPUTEFFECTTYPE_PITCHSHIFT,
        CTPROPRIETARYAPOINPUTEFFECTTYPE_SILENCER,
    }

    /// <summary>
    /// Twenty-five values, 0 to 24. The THX_ members run from 13 to 24.
    /// </summary>
    public enum CTPROPRIETARYAPOOUTPUTEFFECTTYPE : uint
    {
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_PASSTHRU,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_SWAP,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_CRYSTALIZER,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_CMSS1,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_CMSS3,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_REVERB,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_BASSMGT,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_BASSBOOST,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_EQ,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_THXSPKCAL,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_TESTMIX,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_SVM,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_PITCHSHIFT,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_THX_PASSTHRU,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_THX_TESTMIX,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_THX_MATRIXENCODER,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_THX_CMSS3D,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_THX_SPEAKEREQ,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_THX_CRYSTALIZER,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_THX_GRAPHICEQ,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_THX_LIMITER,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_THX_BASSMGMT,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_THX_BANDSPLIT,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_THX_BANDCOMBINE,
        CTPROPRIETARYAPOOUTPUTEFFECTTYPE_THX_CALIBRATOR,
    }

    /// <summary>
    /// Declared over int, unlike the uint enums around it. The value is passed as subtypePart when
    /// registering control-change callbacks and comes back in CTREGISTERCONTROLCHANGEPROC_DATA.
    /// </summary>
    public enum CTPARTSUBTYPE : int
    {
        CTPARTSUBTYPE_Unknown = 0,
        CTPARTSUBTYPE_OutputVolumeOfAudioInputEndpoint = 1,
        CTPARTSUBTYPE_OutputMuteOfAudioInputEndpoint = 2,
        CTPARTSUBTYPE_VolumeOfAudioEndpoint = 3,
        CTPARTSUBTYPE_AutoGainControlOfAudioEndpoint = 4,
        CTPARTSUBTYPE_AudioInputSelectorOfAudioEndpoint = 5,
        CTPARTSUBTYPE_MonitoringVolume = 6,
        CTPARTSUBTYPE_MonitoringMute = 7,
    }

    /// <summary>
    /// The messages are 0 through 6, and Unknown is uint.MaxValue.
    /// </summary>
    public enum CTREGISTERNOTIFYPROCMSG : uint
    {
        /// <summary>
        /// A callback switching on this value should keep a default branch. Any uint the native
        /// side sends converts to this type without error, including values that are not declared.
        /// </summary>
        CTREGISTERNOTIFYPROCMSG_DefaultDeviceChanged,
        CTREGISTERNOTIFYPROCMSG_DeviceAdded,
        CTREGISTERNOTIFYPROCMSG_DeviceRemoved,
        CTREGISTERNOTIFYPROCMSG_DeviceStateChanged,
        CTREGISTERNOTIFYPROCMSG_PropertyValueChanged,
        CTREGISTERNOTIFYPROCMSG_REQEUSTINGNEWADAPTERSTART,
        CTREGISTERNOTIFYPROCMSG_REQEUSTINGNEWADAPTERDONE,
        CTREGISTERNOTIFYPROCMSG_Unknown = uint.MaxValue,
    }

    /// <summary>
    /// Twenty-two single-bit flags from 1 to 0x200000. ALL is 0x3fffff, which is 2^22 - 1, exactly
    /// those bits OR-ed together.
    /// </summary>
    public enum CTEAXREVERBPARAMFLAG : uint
    {
        CTEAXREVERBPARAMFLAG_NONE = 0,
        CTEAXREVERBPARAMFLAG_ENVIRONMENT = 1,
        CTEAXREVERBPARAMFLAG_ENVIRONMENTSIZE = 2,
        CTEAXREVERBPARAMFLAG_ENVIRONMENTDIFFUSION = 4,
        CTEAXREVERBPARAMFLAG_ROOM = 8,
        CTEAXREVERBPARAMFLAG_ROOMHF = 0x10,
        CTEAXREVERBPARAMFLAG_ROOMLF = 0x20,
        CTEAXREVERBPARAMFLAG_DECAYTIME = 0x40,
        CTEAXREVERBPARAMFLAG_DECAYHFRATIO = 0x80,
        CTEAXREVERBPARAMFLAG_DECAYLFRATIO = 0x100,
        CTEAXREVERBPARAMFLAG_REFLECTIONS = 0x200,
        CTEAXREVERBPARAMFLAG_REFLECTIONSDELAY = 0x400,
        CTEAXREVERBPARAMFLAG_REFLECTIONSPAN = 0x800,
        CTEAXREVERBPARAMFLAG_REVERB = 0x1000,
        CTEAXREVERBPARAMFLAG_REVERBDELAY = 0x2000,
        CTEAXREVERBPARAMFLAG_REVERBPAN = 0x4000,
        CTEAXREVERBPARAMFLAG_ECHOTIME = 0x8000,
        CTEAXREVERBPARAMFLAG_ECHODEPTH = 0x10000,
        CTEAXREVERBPARAMFLAG_MODULATIONTIME = 0x20000,
        CTEAXREVERBPARAMFLAG_MODULATIONDEPTH = 0x40000,
        CTEAXREVERBPARAMFLAG_ABSORPTIONHF = 0x80000,
        CTEAXREVERBPARAMFLAG_HFREFERENCE = 0x100000,
        CTEAXREVERBPARAMFLAG_LFREFERENCE = 0x200000,
        CTEAXREVERBPARAMFLAG_ALL = 0x3fffff,
    }

    /// <summary>
    /// These values are strings, not Guid, so each one must be parsed with new Guid(...) before
    /// comparing it with guidCTAudEncoding or with entries of an encoder collection. Static fields
    /// are evaluated once per process.
    /// </summary>
    public static string CTAUDENCODING_Default = "d61422d0-3a96-11dc-9057-00142240d3b6", CTAUDENCODING_DolbyDigitalLive = "d61422d2-3a96-11dc-9057-00142240d3b6", CTAUDENCODING_DTSInteractive = "d61422d3-3a96-11dc-9057-00142240d3b6";
    /// <summary>
    /// Parse this with new Guid(...) before storing it in guidCTAudEffectArray of a
    /// CTAUDEFFECTCOLLECTION.
    /// </summary>
    public static string CTAUDEFFECT_EAXReverb = "69669aa8-ad35-11dc-b77e-00142240d3b6";

    /// <summary>
    /// 20 bytes with a 16-byte fmtid followed by a 4-byte pid, the same field order as the Windows
    /// PROPERTYKEY structure. The order must not change.
    /// </summary>
    public struct PROPERTYKEY
    {
        public System.Guid fmtid;
        public uint pid;
    }

    /// <summary>
    /// Every member starts at offset 0, so the union is as large as its biggest member: the 16-byte
    /// CTL GUID. Reading the USB view shows the first 8 of those same bytes, and only the member
    /// selected by typeCTProductID carries meaningful data.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct UnionCTPRODUCTINFO
    {
        [FieldOffset(0)]
        public CTAudEpLibrary.CTPRODUCTINFOCTL infoProductCTL;
        [FieldOffset(0)]
        public CTAudEpLibrary.CTPRODUCTINFOPCI infoProductPCI;
        [FieldOffset(0)]
        public CTAudEpLibrary.CTPRODUCTINFOUSB infoProductUSB;
        [FieldOffset(0)]
        public CTAudEpLibrary.CTPRODUCTINFOHDA infoProductHDA;
    }

    /// <summary>
    /// The members overlap at offset 0, so the union takes the 32 bytes of CTPCMENCODING. The two
    /// 8-byte encodings occupy only its first 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct paramEncoding
    {
        [FieldOffset(0)]
        public CTAudEpLibrary.CTPCMENCODING encodingPCM;
        [FieldOffset(0)]
        public CTAudEpLibrary.CTDOLBYDIGITALLIVEENCODING encodingDolbyDigitalLive;
        [FieldOffset(0)]
        public CTAudEpLibrary.CTDTSINTERACTIVEENCODING encodingDTSInteractive;
    }

    /// <summary>
    /// Sequential layout, so the field order is the native layout. It marshals to 88 bytes in a
    /// 64-bit process and 56 in a 32-bit one, because each string and IntPtr takes one pointer.
    /// </summary>
    public struct CTAUDADAPTER
    {
        public uint dwSize;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszFriendlyName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszFriendlyName_MarketingName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszReserved1;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszReserved2;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszReserved3;
        /// <summary>
        /// A raw native address that the marshaler leaves as is. Nothing here wraps it as a COM
        /// object.
        /// </summary>
        public IntPtr pvCTProprietaryCOMInterface;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszCustomID;
        public uint dwReserved1;
        public uint dwReserved2;
        public uint dwReserved3;
        public CTAudEpLibrary.CTENUMRESERVED enumReserved1;
        public CTAudEpLibrary.CTENUMRESERVED enumReserved2;
        public CTAudEpLibrary.CTENUMRESERVED enumReserved3;
    }

    /// <summary>
    /// A header of 24 bytes in 64-bit (16 in 32-bit). Element i of pCTAudAdapterArray starts at i *
    /// dwSizePerArrayElement.
    /// </summary>
    public struct CTAUDADAPTERCOLLECTION
    {
        public uint dwReserved;
        public uint dwCount;
        public IntPtr pCTAudAdapterArray;
        public uint dwSizePerArrayElement;
    }

    /// <summary>
    /// 4 bytes of count plus 64 GUID slots of 16 bytes each gives 1028 bytes, always marshaled in
    /// full. dwCount says how many slots are in use.
    /// </summary>
    public struct CTAUDEFFECTCOLLECTION
    {
        public uint dwCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public System.Guid[] guidCTAudEffectArray;
    }

    /// <summary>
    /// 4 bytes of count plus 32 GUID slots gives 516 bytes, with the GUIDs inline rather than
    /// behind a pointer.
    /// </summary>
    public struct CTAUDENCODERCOLLECTION
    {
        public uint dwCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public System.Guid[] guidCTAudEncoderArray;
    }

    /// <summary>
    /// 4 + 16 + 32 = 52 bytes. The field named guidEncoding holds the paramEncoding union, not a
    /// Guid, and guidCTAudEncoding tells which union member applies.
    /// </summary>
    public struct CTAUDENCODING
    {
        public uint dwSize;
        public System.Guid guidCTAudEncoding;
        public CTAudEpLibrary.paramEncoding guidEncoding;
    }

    /// <summary>
    /// Marshals to 144 bytes in a 64-bit process and 88 in a 32-bit one. Its twelve pointer-sized
    /// fields each take 8 or 4 bytes, and padding after dwSize applies in 64-bit only.
    /// Marshal.SizeOf(typeof(CTAUDENDPOINT)) returns the value for the current process.
    /// </summary>
    public struct CTAUDENDPOINT
    {
        public uint dwSize;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszID;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszManufacturer;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszFriendlyName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszDesc;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszAudioAdapterFriendlyName;
        public CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpoint;
        public CTAudEpLibrary.CTAUDENDPOINTTYPE typeAudEndpoint;
        /// <summary>
        /// Carried as a string, so it must be parsed before it can be used as a Guid.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszDirectSoundGUID;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszFriendlyName_MarketingName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszAudioAdapterFriendlyName_MarketingName;
        public IntPtr lpguidSoundCoreCOMClassID;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszReserved2;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszReserved3;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpwszReserved4;
        public IntPtr pvCTProprietaryCOMInterface;
        public uint dwReserved1;
        public uint dwReserved2;
        public uint dwFlagMask;
        public CTAudEpLibrary.CTENUMRESERVED enumReserved1;
        public CTAudEpLibrary.CTENUMRESERVED enumReserved2;
        public CTAudEpLibrary.CTAUDENDPOINTSTATE stateCTAudEndpoint;
    }

    /// <summary>
    /// Has the same header shape as the adapter and jack info collections, so the same stride walk
    /// reads it.
    /// </summary>
    public struct CTAUDENDPOINTCOLLECTION
    {
        public uint dwReserved;
        public uint dwCount;
        public IntPtr pCTAudEndpointArray;
        public uint dwSizePerArrayElement;
    }

    /// <summary>
    /// 56 bytes in every process. fIsConnected is a struct bool, which marshals as a 4-byte BOOL by
    /// default. The reserved fields are declared 3, 2, 1, and that order is part of the layout.
    /// </summary>
    public struct CTAUDENDPOINTJACKINFO
    {
        public uint dwSize;
        public uint dwChannelMapping;
        public uint dwColour;
        public CTAudEpLibrary.CTJACKCONNECTIONTYPE jackConnectionType;
        public CTAudEpLibrary.CTJACKGEOMETRICLOCATION jackGeometricLocation;
        public CTAudEpLibrary.CTJACKGENERALLOCATION jackGeneralLocation;
        public CTAudEpLibrary.CTJACKPORTCONNECTION jackPortConnection;
        public bool fIsConnected;
        public CTAudEpLibrary.CTENUMRESERVED enumReserved3;
        public CTAudEpLibrary.CTENUMRESERVED enumReserved2;
        public CTAudEpLibrary.CTENUMRESERVED enumReserved1;
        public uint dwReserved3;
        public uint dwReserved2;
        public uint dwReserved1;
    }

    public struct CTAUDENDPOINTJACKINFOCOLLECTION
    {
        public uint dwReserved;
        public uint dwCount;
        public IntPtr pCTAudEndpointJackInfoArray;
        public uint dwSizePerArrayElement;
    }

    /// <summary>
    /// This and CTDTSINTERACTIVEENCODING share one 8-byte layout, a size followed by a channel
    /// mask, and overlap at offset 0 in paramEncoding.
    /// </summary>
    public struct CTDOLBYDIGITALLIVEENCODING
    {
        public uint dwSize;
        public uint dwChannelMask;
    }

    public struct CTDTSINTERACTIVEENCODING
    {
        public uint dwSize;
        public uint dwChannelMask;
    }

    /// <summary>
    /// Three private floats, 12 bytes. Outside code can copy the struct but cannot read or set its
    /// coordinates.
    /// </summary>
    public struct CTFLOATXYZ
    {
        private float x;
        private float y;
        private float z;
    }

    /// <summary>
    /// Unlike the other collections, it has no per-element size field. The header is 16 bytes in
    /// 64-bit and 12 in 32-bit.
    /// </summary>
    public struct CTHANDLECOLLECTION
    {
        public uint dwReserved;
        public uint dwCount;
        public IntPtr pHandleArray;
    }

    /// <summary>
    /// 4 + 4 + 2 + 2 + 4 + 16 = 32 bytes, all in private fields. Outside code therefore handles it
    /// only as an opaque block, inside paramEncoding.
    /// </summary>
    public struct CTPCMENCODING
    {
        private uint dwSize;
        private uint dwSamplesPerSec;
        private ushort wBitsPerSample;
        private ushort wValidBitsPerSample;
        private uint dwChannelMask;
        private System.Guid guidFormat;
    }

    /// <summary>
    /// 4 bytes of type plus the 16-byte union, 20 bytes in all. This is the stride to use when
    /// building a CTPRODUCTIDINFOCOLLECTION.
    /// </summary>
    public struct CTPRODUCTIDINFO
    {
        public CTAudEpLibrary.CTPRODUCTIDTYPE typeCTProductID;
        public CTAudEpLibrary.UnionCTPRODUCTINFO infoProduct;
    }

    /// <summary>
    /// Callers fill this for the product-filter arguments: dwCount elements of 20 bytes at
    /// pCTProductInfoArray, with dwSizePerArrayElement set to 20.
    /// </summary>
    public struct CTPRODUCTIDINFOCOLLECTION
    {
        public uint dwReserved;
        public uint dwCount;
        public IntPtr pCTProductInfoArray;
        public uint dwSizePerArrayElement;
    }

    public struct CTPRODUCTINFOCTL
    {
        public System.Guid guidCTProduct;
    }

    /// <summary>
    /// The PCI and HDA info structs share one 12-byte layout. The USB struct holds only two IDs, 8
    /// bytes.
    /// </summary>
    public struct CTPRODUCTINFOHDA
    {
        public uint dwVendorID;
        public uint dwDeviceID;
        public uint dwSubSystemID;
    }

    public struct CTPRODUCTINFOPCI
    {
        public uint dwVendorID;
        public uint dwDeviceID;
        public uint dwSubSystemID;
    }

    public struct CTPRODUCTINFOUSB
    {
        public uint dwVendorID;
        public uint dwProductID;
    }

    /// <summary>
    /// The input and output APO collections have no stride field.
    /// pCTProprietaryAPOInputEffectTypeArray is an unmanaged array that the caller owns.
    /// </summary>
    public struct CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION
    {
        public uint dwReserved;
        public uint dwCount;
        public IntPtr pCTProprietaryAPOInputEffectTypeArray;
    }

    public struct CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION
    {
        public uint dwReserved;
        public uint dwCount;
        public IntPtr pCTProprietaryAPOOutputEffectTypeArray;
    }

    /// <summary>
    /// hwndEventContext is private, so a managed reader can see fOutput and guidEventContext but
    /// not the window handle.
    /// </summary>
    public struct CTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC_DATA
    {
        public uint dwSize;
        public bool fOutput;
        public System.Guid guidEventContext;
        private IntPtr hwndEventContext;
    }

    /// <summary>
    /// lpcwszAudEndpointID is marshaled as LPWStr, so Marshal.PtrToStructure copies it into a
    /// managed string when the callback data is read.
    /// </summary>
    public struct CTREGISTERCONTROLCHANGEPROC_DATA
    {
        public uint dwSize;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpcwszAudEndpointID;
        public CTAudEpLibrary.CTPARTSUBTYPE subtypePart;
        public System.Guid guidEventContext;
    }

    /// <summary>
    /// Its propkeyAudEndpoint field uses the bit values of CTAUDENDPOINTPROPKEY.
    /// </summary>
    public struct CTREGISTERNOTIFYPROC_DATA
    {
        public uint dwSize;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpcwszAudEndpointID;
        public CTAudEpLibrary.CTAUDENDPOINTDATAFLOW dataflowAudEndpoint;
        public CTAudEpLibrary.CTAUDENDPOINTROLE roleAudEndpoint;
        public CTAudEpLibrary.CTAUDENDPOINTSTATE stateAudEndpoint;
        public CTAudEpLibrary.CTAUDENDPOINTPROPKEY propkeyAudEndpoint;
    }

    /// <summary>
    /// uiChannels is the count that goes with pflChannelVolumesArray.
    /// Marshal.Copy(pflChannelVolumesArray, buffer, 0, (int)uiChannels) copies those floats into a
    /// managed float[].
    /// </summary>
    public struct CTREGISTERVOLUMEPROC_DATA
    {
        public uint dwSize;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpcwszAudEndpointID;
        public System.Guid guidEventContext;
        public bool fMuted;
        public float flMasterVolume;
        public uint uiChannels;
        public IntPtr pflChannelVolumesArray;
    }

    /// <summary>
    /// Instances given to the register and open imports become native function pointers. Each must
    /// stay referenced from managed code for as long as the registration or handle lasts. Each
    /// delegate returns a CTAUDENDPOINTRESULT to the caller.
    /// </summary>
    public delegate CTAudEpLibrary.CTAUDENDPOINTRESULT PFNCTREGISTERAUDIOENDPOINTMONITORINGCHANGEPROC(IntPtr pCTRegisterAudioEndpointMonitoringChangeProcData, int lparamUserData);
    public delegate CTAudEpLibrary.CTAUDENDPOINTRESULT PFNCTREGISTERCONTROLCHANGEPROC(IntPtr pCTRegisterControlChangeProcData, IntPtr lparamUserData);
    /// <summary>
    /// The message arrives as the CTREGISTERNOTIFYPROCMSG value, and its two extra arguments arrive
    /// as 32-bit ints.
    /// </summary>
    public delegate CTAudEpLibrary.CTAUDENDPOINTRESULT PFNCTREGISTERNOTIFYPROC(CTAudEpLibrary.CTREGISTERNOTIFYPROCMSG msgCTRegisterNotifyProc, int lparamCTRegisterNotifyProcData, int lparamUserData);
    public delegate CTAudEpLibrary.CTAUDENDPOINTRESULT PFNCTREGISTERVOLUMEPROC(IntPtr pCTRegisterVolumeProcData, int lparamUserData);
}
