/*
 * Holds the controls' user-facing texts as user-scoped application settings. Each property reads
 * and writes its value through the base indexer, under a key equal to the property's own name.
 * DefaultSettingValue supplies the English text until a user value is stored. Default hands out
 * one shared instance, wrapped by Synchronized so that calls from several threads are serialized.
 */
using System.Configuration;

namespace ControlsV5.Properties
{
    /// <summary>
    /// The controls' texts, with plain English defaults.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized returns a thread-synchronized wrapper typed as the base class, so it is
        /// cast back to Settings; every caller goes through this single instance.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// User scope lets each user keep their own value once Save is called on the instance;
        /// until then the attribute's default is returned.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Unknown")]
        public string UnknownUser
        {
            // The indexer key must match the property name exactly, because
            // ApplicationSettingsBase looks up the setting by that name and throws when no such
            // property exists; the returned object is cast to string.
            get { return (string)this["UnknownUser"]; }
            set { this["UnknownUser"] = value; }
        }

        /// <summary>
        /// The text is a format string with one placeholder: string.Format(AndXmore, 3) gives " and
        /// 3 more", and the leading space lets it be appended straight after a name.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue(" and {0} more")]
        public string AndXmore
        {
            get { return (string)this["AndXmore"]; }
            set { this["AndXmore"] = value; }
        }

        /// <summary>
        /// Shown where a call length would be, in the same two-part shape as a real length.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("--:--")]
        public string CallLengthUnknown
        {
            get { return (string)this["CallLengthUnknown"]; }
            set { this["CallLengthUnknown"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Search")]
        public string SearchText
        {
            get { return (string)this["SearchText"]; }
            set { this["SearchText"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Contact")]
        public string ContactFilter
        {
            get { return (string)this["ContactFilter"]; }
            set { this["ContactFilter"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Date")]
        public string DateFilter
        {
            get { return (string)this["DateFilter"]; }
            set { this["DateFilter"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Filter by")]
        public string FilterText
        {
            get { return (string)this["FilterText"]; }
            set { this["FilterText"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Date range")]
        public string DateRangeLbl
        {
            get { return (string)this["DateRangeLbl"]; }
            set { this["DateRangeLbl"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Export")]
        public string ExportBtn
        {
            get { return (string)this["ExportBtn"]; }
            set { this["ExportBtn"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Export call")]
        public string ExportCallLabel
        {
            get { return (string)this["ExportCallLabel"]; }
            set { this["ExportCallLabel"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Audio recording")]
        public string lblAudioRecording
        {
            get { return (string)this["lblAudioRecording"]; }
            set { this["lblAudioRecording"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Text")]
        public string LblTextExport
        {
            get { return (string)this["LblTextExport"]; }
            set { this["LblTextExport"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Add audio")]
        public string AddAudioBtnText
        {
            get { return (string)this["AddAudioBtnText"]; }
            set { this["AddAudioBtnText"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Get premium")]
        public string GetPremiumBtnText
        {
            get { return (string)this["GetPremiumBtnText"]; }
            set { this["GetPremiumBtnText"] = value; }
        }

        /// <summary>
        /// RecognizingText, CancelText and CancellingText are the texts of the recognition progress
        /// states, each its own setting.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Recognizing...")]
        public string RecognizingText
        {
            get { return (string)this["RecognizingText"]; }
            set { this["RecognizingText"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Cancel recognition")]
        public string CancelText
        {
            get { return (string)this["CancelText"]; }
            set { this["CancelText"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Cancelling...")]
        public string CancellingText
        {
            get { return (string)this["CancellingText"]; }
            set { this["CancellingText"] = value; }
        }

        /// <summary>
        /// The {0} placeholder takes the source of the added audio through string.Format.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Adding audio from {0}")]
        public string AddingAudio
        {
            get { return (string)this["AddingAudio"]; }
            set { this["AddingAudio"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Buy")]
        public string BuyButtonText
        {
            get { return (string)this["BuyButtonText"]; }
            set { this["BuyButtonText"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Recognize again")]
        public string ReRecognizeText
        {
            get { return (string)this["ReRecognizeText"]; }
            set { this["ReRecognizeText"] = value; }
        }

        /// <summary>
        /// Shown when recognition in another language needs premium; the same kind of text as
        /// BuyButtonText and GetPremiumBtnText.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Buy premium to recognize in another language")]
        public string BuyMessage
        {
            get { return (string)this["BuyMessage"]; }
            set { this["BuyMessage"] = value; }
        }
    }
}
