using System.Configuration;

namespace Renlaza.AVS.Service.RemoteControl.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// URL del servicio web de capturas del gateway
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("http://localhost/CaptureService.asmx")]
        public string WebReferenceCapture
        {
            get { return (string)this["WebReferenceCapture"]; }
            set { this["WebReferenceCapture"] = value; }
        }
    }
}
