using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace ControlsV5.Properties
{
    /// <summary>
    /// The controls' images (blank placeholders in Resources/blank.png).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("ControlsV5.Properties.Resources", typeof(Resources).Assembly)); }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture { get; set; }

        internal static Bitmap DialPadIcon
        {
            get { return (Bitmap)ResourceManager.GetObject("DialPadIcon", Culture); }
        }

        internal static Bitmap Delete
        {
            get { return (Bitmap)ResourceManager.GetObject("Delete", Culture); }
        }

        internal static Bitmap Export
        {
            get { return (Bitmap)ResourceManager.GetObject("Export", Culture); }
        }

        internal static Bitmap Clock
        {
            get { return (Bitmap)ResourceManager.GetObject("Clock", Culture); }
        }

        internal static Bitmap outgoing
        {
            get { return (Bitmap)ResourceManager.GetObject("outgoing", Culture); }
        }

        internal static Bitmap noIconCommunity
        {
            get { return (Bitmap)ResourceManager.GetObject("noIconCommunity", Culture); }
        }

        internal static Bitmap closeIcon
        {
            get { return (Bitmap)ResourceManager.GetObject("closeIcon", Culture); }
        }

        internal static Bitmap None
        {
            get { return (Bitmap)ResourceManager.GetObject("None", Culture); }
        }

        internal static Bitmap Wav
        {
            get { return (Bitmap)ResourceManager.GetObject("Wav", Culture); }
        }

        internal static Bitmap Txt
        {
            get { return (Bitmap)ResourceManager.GetObject("Txt", Culture); }
        }

        internal static Bitmap Doc
        {
            get { return (Bitmap)ResourceManager.GetObject("Doc", Culture); }
        }

        internal static Bitmap Mp3
        {
            get { return (Bitmap)ResourceManager.GetObject("Mp3", Culture); }
        }

        internal static Bitmap Pdf
        {
            get { return (Bitmap)ResourceManager.GetObject("Pdf", Culture); }
        }

        internal static Bitmap tagsIcon
        {
            get { return (Bitmap)ResourceManager.GetObject("tagsIcon", Culture); }
        }

        internal static Bitmap img_settings_24
        {
            get { return (Bitmap)ResourceManager.GetObject("img_settings_24", Culture); }
        }

        internal static Bitmap img_wave_24
        {
            get { return (Bitmap)ResourceManager.GetObject("img_wave_24", Culture); }
        }

        internal static Bitmap img_dlBtn
        {
            get { return (Bitmap)ResourceManager.GetObject("img_dlBtn", Culture); }
        }

        internal static Bitmap progressBarBg
        {
            get { return (Bitmap)ResourceManager.GetObject("progressBarBg", Culture); }
        }

        internal static Bitmap progressLineRight2
        {
            get { return (Bitmap)ResourceManager.GetObject("progressLineRight2", Culture); }
        }

        internal static Bitmap delete16x16
        {
            get { return (Bitmap)ResourceManager.GetObject("delete16x16", Culture); }
        }

        internal static Bitmap device
        {
            get { return (Bitmap)ResourceManager.GetObject("device", Culture); }
        }

        internal static Bitmap uparrow25x25
        {
            get { return (Bitmap)ResourceManager.GetObject("uparrow25x25", Culture); }
        }

        internal static Bitmap ClearActive
        {
            get { return (Bitmap)ResourceManager.GetObject("ClearActive", Culture); }
        }

        internal static Bitmap ClearInactive
        {
            get { return (Bitmap)ResourceManager.GetObject("ClearInactive", Culture); }
        }

        internal static Bitmap ClearHover
        {
            get { return (Bitmap)ResourceManager.GetObject("ClearHover", Culture); }
        }

        internal static Bitmap SearchIcon
        {
            get { return (Bitmap)ResourceManager.GetObject("SearchIcon", Culture); }
        }
    }
}
