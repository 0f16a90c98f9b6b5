/*
 * Holds the report names as constants and turns each report into one line for Util.PrintDebug, so
 * SendEvent("Usage", "Roar", "On", 1) prints "Analytics event: Usage / Roar / On = 1" and nothing
 * is sent anywhere.
 */
using System;

/// <summary>
/// Stand-in for the analytics service, which is not rebuilt: the category, action and label names the
/// program reports with, and calls that write each report to the debug output instead of sending it.
/// </summary>
public class CTGoogleAnalytic
{
    public const string strGAActAudioPrompts = "Audio Prompts";
    public const string strGAActDialogPlus = "Dialog Plus";
    public const string strGAActEqualizer = "Equalizer";
    public const string strGAActMicBeam = "Mic Beam";
    public const string strGAActRoar = "Roar";
    public const string strGAActSmartVoice = "Smart Voice";
    public const string strGAActSmartVolume = "Smart Volume";
    public const string strGAActSoundExperience = "Sound Experience";
    public const string strGAActSurround = "Surround";
    public const string strGAActVoiceMorph = "Voice Morph";
    public const string strGACatPersonalSound = "Personal Sound";
    public const string strGACatPresetSelection = "Preset Selection";
    public const string strGACatSpeakerSettings = "Speaker Settings";
    public const string strGALb360 = "360";
    public const string strGALbAcoustic = "Acoustic";
    public const string strGALbActive = "Active";
    public const string strGALbAudiophileBliss = "Audiophile Bliss";
    public const string strGALbAuto = "Auto";
    public const string strGALbBalanced = "Balanced";
    public const string strGALbBrute = "Brute";
    public const string strGALbChipmunk = "Chipmunk";
    public const string strGALbCinemania = "Cinemania";
    public const string strGALbClassical = "Classical";
    public const string strGALbCountry = "Country";
    public const string strGALbCustomEQ = "Custom EQ";
    public const string strGALbDance = "Dance";
    public const string strGALbDeepVoice = "Deep Voice";
    public const string strGALbDemon = "Demon";
    public const string strGALbDialogFocus = "Dialog Focus";
    public const string strGALbDisabled = "Disabled";
    public const string strGALbDwarf = "Dwarf";
    public const string strGALbElderly = "Elderly";
    public const string strGALbElf = "Elf";
    public const string strGALbEmo = "Emo";
    public const string strGALbFar = "Far";
    public const string strGALbFemale = "Female";
    public const string strGALbFlat = "Flat";
    public const string strGALbGameOn = "Game On";
    public const string strGALbHipHop = "Hip Hop";
    public const string strGALbInfiltrator = "Infiltrator";
    public const string strGALbJazz = "Jazz";
    public const string strGALbKid = "Kid";
    public const string strGALbLiveConcert = "Live Concert";
    public const string strGALbMale = "Male";
    public const string strGALbMarine = "Marine";
    public const string strGALbNear = "Near";
    public const string strGALbNeutral = "Neutral";
    public const string strGALbNewAge = "New Age";
    public const string strGALbNightmode = "Nightmode";
    public const string strGALbNone = "None";
    public const string strGALbNormal = "Normal";
    public const string strGALbOrc = "Orc";
    public const string strGALbPersonalSound = "Personal Sound";
    public const string strGALbPop = "Pop";
    public const string strGALbPrivate = "Private";
    public const string strGALbRnB = "Rn B";
    public const string strGALbRobot = "Robot";
    public const string strGALbRock = "Rock";
    public const string strGALbSonicBass = "Sonic Bass";
    public const string strGALbTones = "Tones";
    public const string strGALbUltraWide = "Ultra Wide";
    public const string strGALbUnstable = "Unstable";
    public const string strGALbVocal = "Vocal";
    public const string strGALbVoiceTones = "Voice Tones";
    public const string strGALbWelleTro = "Welle Tro";
    public const string strGALbWide = "Wide";
    public const string strGALbYell = "Yell";
    public const string strGAUSBConnection = "USBConnection";
    public const string strGAUsage = "Usage";
    public const string strGAUsageError = "Usage Error";

    public static void SendEvent(string ACategory, string AAction, string ALabel, Int64 AValue)
    {
        Util.PrintDebug("Analytics event: " + ACategory + " / " + AAction + " / " + ALabel + " = " + AValue);
    }

    public static void SendView(string AView)
    {
        Util.PrintDebug("Analytics view: " + AView);
    }

    public static void SendEqualizerUsageEvent(uint AUsage)
    {
        Util.PrintDebug("Analytics equalizer usage: " + AUsage);
    }
}
