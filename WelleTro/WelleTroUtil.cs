using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FenvoNia;

namespace WelleTro
{
    /// <summary>
    /// Maps device values to the items the feature lists show, with their texts from the
    /// application's resources. Icons are blank placeholders.
    /// </summary>
    public class WelleTroUtil
    {
        /// <summary>
        /// Profile items take the ProfileID value and voice items 100 plus the VoiceFXPresetID
        /// value, so both convert by number.
        /// </summary>
        public enum ItemControlID
        {
            Profile_WelleTro = 1,
            Profile_LiveConcert,
            Profile_AudiophileBliss,
            Profile_GameOn,
            Profile_SonicBass,
            Profile_Cinemania,
            Profile_PersonalSound,
            VoiceFX_Neutral = 100,
            VoiceFX_Male,
            VoiceFX_Female,
            VoiceFX_Kid,
            VoiceFX_Elderly,
            VoiceFX_DeepVoice,
            VoiceFX_Unstable = 107,
            VoiceFX_Emo,
            VoiceFX_Elf,
            VoiceFX_Dwarf,
            VoiceFX_Demon,
            VoiceFX_InFiltrator,
            VoiceFX_Brute,
            VoiceFX_Orc,
            VoiceFX_Marine,
            VoiceFX_Chipmunk,
            VoiceFX_Robot,
            VoiceFX_Yell,
            Roar_Active = 200,
            Roar_Disabled,
            SmartVolume_Auto,
            SmartVolume_NightMode,
            SmartVoice_Near,
            SmartVoice_Far,
            CallPrivacy_Private,
            CallPrivacy_360,
        }

        private const int VoiceFXItemBase = 100;

        /// <summary>
        /// A string of the application's resource dictionary, or "" when the key is missing.
        /// </summary>
        public static string GetResourceString(string AKey)
        {
            string Value = Application.Current.TryFindResource(AKey) as string;
            return (Value == null) ? "" : Value;
        }

        public static ItemControlID ConvetToItemControlID(ProfileID AID)
        {
            return (ItemControlID)AID;
        }

        public static ItemControlID ConvetToItemControlID(VoiceFXPresetID AID)
        {
            return (ItemControlID)(VoiceFXItemBase + (int)AID);
        }

        /// <summary>
        /// False for a value that is no item, such as an unknown profile read from the device.
        /// </summary>
        public static bool GetItemControlInfo(ItemControlID AID, out string ATitle, out string AText, out SolidColorBrush ATitleBrush, out Viewbox APicture)
        {
            ATitle = "";
            AText = "";
            ATitleBrush = null;
            APicture = null;
            if (!Enum.IsDefined(typeof(ItemControlID), AID))
                return false;

            ATitle = GetResourceString("resStrItemTitle_" + AID);
            AText = GetResourceString("resStrItemText_" + AID);
            ATitleBrush = Brushes.SteelBlue;
            APicture = new Viewbox();
            return true;
        }

        public static Viewbox GetGraphicEQFactoryPresetIcon(GraphicEQPresetID AID)
        {
            return new Viewbox();
        }

        /// <summary>
        /// Looked up by number, since Default and WelleTro share one value.
        /// </summary>
        public static string GetGraphicEQFactoryPresetName(GraphicEQPresetID AID)
        {
            return GetResourceString("resStrGraphicEQPreset" + (uint)AID);
        }
    }
}
