namespace WelleTro
{
    public class AppInfo
    {
        /// <summary>
        /// The program supports every product, so no product list is asked for.
        /// </summary>
        public static ulong GetSupportedSoftwareFlag()
        {
            return CTGetPdtLibrary.CTSSF_All;
        }
    }
}
