/*
 * Wraps a native audio-endpoint library and a product-query library in static helpers that return
 * managed results and a success flag. The adapter helpers read or set the adapter last selected
 * for an application ID. When no name is stored, they fall back to the first adapter of the
 * supported list. The endpoint helper lists the endpoints of one adapter. Each query builds native
 * collection structs with their element sizes, optionally fetches supported product IDs via
 * AppInfo's software flag, calls the library, copies each array element into a managed list by
 * stepping a pointer, then passes the native collections to the library's release functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace WelleTro
{
    /// <summary>
    /// Holds only static members, so it keeps no state between calls; every list or ref result
    /// belongs to the caller.
    /// </summary>
    class AudEpUtil
    {
        /// <summary>
        /// Signature for a callback that receives a notify message together with its data, both as
        /// library types.
        /// </summary>
        public delegate void AudEpDeviceChangedNotifyProc(CTAudEpLibrary.CTREGISTERNOTIFYPROCMSG ANotifyProcMsg, CTAudEpLibrary.CTREGISTERNOTIFYPROC_DATA AData);


        //////////////////////// Adapter /////////////////////////////
        public static bool GetLastAudioAdapter(
                            string AppID,
                            ref CTAudEpLibrary.CTAUDADAPTER AAudioAdapter)
        {
            // dwSize is filled with the struct's marshalled size before the struct goes to the
            // native call by ref.
            CTAudEpLibrary.CTAUDADAPTER LAdapter = new CTAudEpLibrary.CTAUDADAPTER();
            LAdapter.dwSize = (uint)Marshal.SizeOf(LAdapter);

            CTAudEpLibrary.CTAUDENDPOINTCOLLECTION LAudioEndpoints = new CTAudEpLibrary.CTAUDENDPOINTCOLLECTION();
            // The collection is given the marshalled size of one endpoint element, the same size
            // used when walking endpoint arrays elsewhere.
            LAudioEndpoints.dwSizePerArrayElement = (uint)Marshal.SizeOf(typeof(CTAudEpLibrary.CTAUDENDPOINT));

            CTAudEpLibrary.CTAUDMISC LAudioMisc = CTAudEpLibrary.CTAUDMISC.CTAUDMISC_NAME_ADAPTER_CTAUDDEVICEEX;

            // Only the active state is passed as the mask for the last selected adapter, while the
            // data-flow argument below asks for all directions.
            CTAudEpLibrary.CTAUDENDPOINTSTATE ALastSelectedMask = CTAudEpLibrary.CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active;

            if (CTAudEpLibrary.CTGetLastSelectedAudioAdapterEx3(AppID, ALastSelectedMask,
                                                                (uint)LAudioMisc, ref LAdapter,
                                                                CTAudEpLibrary.CTAUDENDPOINTDATAFLOW.CTAUDENDPOINTDATAFLOW_All,
                                                                ref LAudioEndpoints) == CTAudEpLibrary.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
            {
                // A successful call that still leaves no friendly name counts as no stored
                // selection. The first entry of the supported list is then taken and written back
                // as the application's adapter, so later calls find it. If that list is empty,
                // AAudioAdapter stays as the caller passed it.
                if (LAdapter.lpwszFriendlyName == null)
                {
                    List<CTAudEpLibrary.CTAUDADAPTER> LSupportedAdapterList = new List<CTAudEpLibrary.CTAUDADAPTER>();
                    if (AudEpUtil.GetSupportedAdapterList(LSupportedAdapterList))
                    {
                        AAudioAdapter = LSupportedAdapterList[0];
                        CTAudEpLibrary.CTSetAudioAdapter(AAudioAdapter.lpwszFriendlyName, AppID);
                    }
                    // Both native results are released on either branch, after the name has been
                    // read or copied.
                    CTAudEpLibrary.CTReleaseAudioDeviceEx_AudioAdapter(ref LAdapter);
                    CTAudEpLibrary.CTReleaseAudioDeviceEx_AudioEndpointCollection(ref LAudioEndpoints);
                }
                else
                {
                    AAudioAdapter = LAdapter;
                    CTAudEpLibrary.CTReleaseAudioDeviceEx_AudioAdapter(ref LAdapter);
                    CTAudEpLibrary.CTReleaseAudioDeviceEx_AudioEndpointCollection(ref LAudioEndpoints);
                }

            }
            // Success is judged only by the name in AAudioAdapter, so when the native call fails
            // the result reflects whatever the caller passed in; a default struct gives false.
            return (AAudioAdapter.lpwszFriendlyName != null);
        }

        public static bool SetAudioAdapter(
                            string AppID,
                            string AAudioAdapterName)
        {
            // Passes the name before the application ID, the reverse of this method's parameter
            // order.
            return CTAudEpLibrary.CTSetAudioAdapter(AAudioAdapterName, AppID) == CTAudEpLibrary.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success;
        }

        public static bool GetSupportedAdapterList(
                            List<CTAudEpLibrary.CTAUDADAPTER> AAudAdapterList)
        {
            // The list is cleared first, so on any failure the caller sees an empty list rather
            // than earlier entries.
            AAudAdapterList.Clear();

            // Get supported products from CrystalTray
            CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION LCTProductIDInfoCollection = new CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION();
            LCTProductIDInfoCollection.dwSizePerArrayElement = (uint)Marshal.SizeOf(typeof(CTAudEpLibrary.CTPRODUCTIDINFO));
            // The software flag decides which products are queried; AudEpGetSupportedProducts
            // skips the library when it equals CTSSF_All.
            ulong LSupportedSoftwareFlag = AppInfo.GetSupportedSoftwareFlag();
            uint LResult = AudEpGetSupportedProducts(LSupportedSoftwareFlag, 0, 0, 0, ref LCTProductIDInfoCollection);
            // A failed product query returns before any adapter query, with the list still empty.
            if (LResult != HRESULT.S_OK)
                return false;

            CTAudEpLibrary.CTAUDADAPTERCOLLECTION LAudioAdapterCollection = new CTAudEpLibrary.CTAUDADAPTERCOLLECTION();
            LAudioAdapterCollection.dwSizePerArrayElement = (uint)Marshal.SizeOf(typeof(CTAudEpLibrary.CTAUDADAPTER));

            CTAudEpLibrary.CTAUDMANUFACTURER AAudioDeviceManuf = CTAudEpLibrary.CTAUDMANUFACTURER.CTAUDMANUFACTURER_Creative;

            CTAudEpLibrary.CTAUDMISC LAudioMisc = CTAudEpLibrary.CTAUDMISC.CTAUDMISC_NAME_ADAPTER_CTAUDDEVICEEX;

            CTAudEpLibrary.CTAUDENDPOINTSTATE AEndpointState = CTAudEpLibrary.CTAUDENDPOINTSTATE.CTAUDENDPOINTSTATE_Active;
            CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION LProprietaryApOutputEffectTypeCollection = new CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION();
            // Both effect collections are passed with a count of zero.
            LProprietaryApOutputEffectTypeCollection.dwCount = 0;
            CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION LProprietaryApInputEffectTypeCollection = new CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION();
            LProprietaryApInputEffectTypeCollection.dwCount = 0;
            if (CTAudEpLibrary.CTGetAudioAdaptersEx6((uint)AAudioDeviceManuf, (uint)LAudioMisc, AEndpointState, true,
                                  ref LProprietaryApOutputEffectTypeCollection,
                                  ref LProprietaryApInputEffectTypeCollection,
                                  ref LCTProductIDInfoCollection, ref LAudioAdapterCollection) == CTAudEpLibrary.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
            {
                IntPtr LArrayPtr = LAudioAdapterCollection.pCTAudAdapterArray;
                // Elements are read one by one from native memory: element i sits at the array
                // pointer plus i times the marshalled adapter size, so the third is at base plus
                // two sizes. dwCount bounds the walk, so a count of zero adds nothing.
                for (int i = 0; i < LAudioAdapterCollection.dwCount; ++i)
                {
                    CTAudEpLibrary.CTAUDADAPTER LAdapter = (CTAudEpLibrary.CTAUDADAPTER)Marshal.PtrToStructure(LArrayPtr, typeof(CTAudEpLibrary.CTAUDADAPTER));
                    AAudAdapterList.Add(LAdapter);
                    LArrayPtr = (IntPtr)((long)LArrayPtr + Marshal.SizeOf(typeof(CTAudEpLibrary.CTAUDADAPTER)));
                }
                // The adapter collection is released only when the call succeeded, while the
                // product collection below is released on both outcomes.
                CTAudEpLibrary.CTReleaseAudioDeviceEx_AudioAdapterCollection(ref LAudioAdapterCollection);
            }
            CTGetPdtLibrary.CTReleaseSupportedProducts(ref LCTProductIDInfoCollection);
            // True only when at least one adapter was copied into the list.
            return (AAudAdapterList.Count > 0);
        }

        /// <summary>
        /// Sits in front of the product library's query so the all-software flag is answered
        /// locally with an empty collection and S_OK. Any other flag is forwarded unchanged,
        /// together with the reserved arguments.
        /// </summary>
        private static uint AudEpGetSupportedProducts(
                       ulong ddwSupportedSoftwareFlag,
                       ulong ddwReserved1,
                       ulong ddwReserved2,
                       ulong ddwReserved3,
                       ref CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION pCTProductIDInfoCollection)
        {
            // no need to call CTGetSupportedProducts, and it will return null pointer
            if (ddwSupportedSoftwareFlag == CTGetPdtLibrary.CTSSF_All)
            {
                pCTProductIDInfoCollection.dwCount = 0;
                return HRESULT.S_OK;
            }
            return CTGetPdtLibrary.CTGetSupportedProducts(ddwSupportedSoftwareFlag, ddwReserved1, ddwReserved2, ddwReserved3, ref pCTProductIDInfoCollection);
        }

        ///////////////////////////////////////// Endpoint //////////////////////////

        public static bool GetEndpointList(
                            string AAudioAdapterName,
                            CTAudEpLibrary.CTAUDENDPOINTDATAFLOW ACTAudEndpointDataFlow,
                            CTAudEpLibrary.CTAUDENDPOINTTYPE ACTAudEndpointType,
                            CTAudEpLibrary.CTAUDENDPOINTSTATE ACTAudEndpointState,
                            CTAudEpLibrary.CTAUDMANUFACTURER ACTAudManufacturer,
                            CTAudEpLibrary.CTAUDMISC ACTAudMisc,
                            List<CTAudEpLibrary.CTAUDENDPOINT> AAudEndpointList)
        {
            // Cleared first, so any early return or failed query leaves the caller with an empty
            // list.
            AAudEndpointList.Clear();

            CTAudEpLibrary.CTAUDENDPOINTCOLLECTION LAudioEndpointCollection = new CTAudEpLibrary.CTAUDENDPOINTCOLLECTION();
            LAudioEndpointCollection.dwSizePerArrayElement = (uint)Marshal.SizeOf(typeof(CTAudEpLibrary.CTAUDENDPOINT));

            CTAudEpLibrary.CTAUDADAPTER LCTAudioAdapter = new CTAudEpLibrary.CTAUDADAPTER();
            LCTAudioAdapter.dwSize = (uint)Marshal.SizeOf(LCTAudioAdapter);
            // Only the friendly name identifies the adapter for this query; the other fields keep
            // their defaults apart from dwSize.
            LCTAudioAdapter.lpwszFriendlyName = AAudioAdapterName;

            // effect
            CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION LProprietaryApOutputEffectTypeCollection = new CTAudEpLibrary.CTPROPRIETARYAPOOUTPUTEFFECTTYPECOLLECTION();
            LProprietaryApOutputEffectTypeCollection.dwCount = 0;
            CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION LProprietaryApInputEffectTypeCollection = new CTAudEpLibrary.CTPROPRIETARYAPOINPUTEFFECTTYPECOLLECTION();
            LProprietaryApInputEffectTypeCollection.dwCount = 0;

            CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION LCTProductIDInfoCollection = new CTAudEpLibrary.CTPRODUCTIDINFOCOLLECTION();
            LCTProductIDInfoCollection.dwSizePerArrayElement = (uint)Marshal.SizeOf(typeof(CTAudEpLibrary.CTPRODUCTIDINFO));
            LCTProductIDInfoCollection.dwReserved = 0;
            // With a count of zero, the product collection is sent empty whenever the
            // supported-only bit is absent and no product query is made.
            LCTProductIDInfoCollection.dwCount = 0;

            bool LSupported = false;

            // Bit test: when ACTAudMisc holds this flag together with other bits, the mask keeps
            // just this flag and the test passes. The full ACTAudMisc value is still passed to the
            // endpoint call.
            if ((ACTAudMisc & CTAudEpLibrary.CTAUDMISC.CTAUDMISC_ONLY_SUPPORTED_PDT) == CTAudEpLibrary.CTAUDMISC.CTAUDMISC_ONLY_SUPPORTED_PDT)
            {
                ulong LSupportedSoftwareFlag = AppInfo.GetSupportedSoftwareFlag();
                UInt32 LResult = AudEpGetSupportedProducts(LSupportedSoftwareFlag, 0, 0, 0, ref LCTProductIDInfoCollection);
                // LSupported records that the product query succeeded, so the collection is
                // released at the end; a failed product query ends the method with an empty list.
                if (LResult == HRESULT.S_OK)
                    LSupported = true;
                else
                    return false;
            }

            if (CTAudEpLibrary.CTGetAudioEndpointsEx5(ACTAudEndpointDataFlow,
                                                   (uint)ACTAudEndpointType,
                                                   ref LCTAudioAdapter,
                                                   (uint)ACTAudManufacturer,
                                                   (uint)ACTAudMisc, ACTAudEndpointState,
                                                   ref LProprietaryApOutputEffectTypeCollection,
                                                   ref LProprietaryApInputEffectTypeCollection,
                                                   ref LCTProductIDInfoCollection,
                                                   ref LAudioEndpointCollection
                                                ) == CTAudEpLibrary.CTAUDENDPOINTRESULT.CTAUDENDPOINTRESULT_Success)
            {
                // Walks the returned array the same way as the adapter list, using dwCount as the
                // bound.
                IntPtr LArrayPtr = LAudioEndpointCollection.pCTAudEndpointArray;
                for (int i = 0; i < LAudioEndpointCollection.dwCount; ++i)
                {
                    CTAudEpLibrary.CTAUDENDPOINT LAudioEndpoint = (CTAudEpLibrary.CTAUDENDPOINT)Marshal.PtrToStructure(LArrayPtr, typeof(CTAudEpLibrary.CTAUDENDPOINT));
                    AAudEndpointList.Add(LAudioEndpoint);
                    // Steps by the marshalled size of the element just read, which matches the
                    // dwSizePerArrayElement set earlier.
                    LArrayPtr = (IntPtr)((long)LArrayPtr + Marshal.SizeOf(LAudioEndpoint));
                }
                // Released only after a successful call, once every element has been copied out.
                CTAudEpLibrary.CTReleaseAudioDeviceEx_AudioEndpointCollection(ref LAudioEndpointCollection);
            }
            if (LSupported)
                CTGetPdtLibrary.CTReleaseSupportedProducts(ref LCTProductIDInfoCollection);

            // True only when at least one endpoint was returned and copied.
            return (AAudEndpointList.Count > 0);
        }
    }
}
