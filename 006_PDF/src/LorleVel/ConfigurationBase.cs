/*
 * Callers can only read the public properties; subclasses change them through the protected
 * setters. UserId and DeviceName can also be changed from outside through SetUserProperty.
 * ReloadConfiguration just reruns ReadConfiguration, so any value it does not set again keeps its
 * earlier contents. Settings calls GetSettings on every read and is null unless a subclass
 * overrides it.
 */
using System.Collections.Generic;

namespace LorleVel
{
    /// <summary>
    /// Holds the configuration values; a subclass reads them in ReadConfiguration and sets them
    /// through the Set methods. User properties are free name/value pairs; "UserId" and
    /// "DeviceName" also set the properties of that name.
    /// </summary>
    public abstract class ConfigurationBase : IConfiguration
    {
        /// <summary>
        /// Keys are case-sensitive here, so "userid" and "UserId" are separate entries, and only
        /// the exact name "UserId" updates the property.
        /// </summary>
        private readonly Dictionary<string, object> userProperties = new Dictionary<string, object>();

        public string DataPath { get; private set; }
        public string IniPath { get; private set; }
        public string TempPath { get; private set; }
        public string PdfVorlagenPath { get; private set; }
        public string ApplicationName { get; private set; }
        public string DeviceName { get; private set; }
        public string DeviceId { get; private set; }
        public string UserId { get; private set; }
        public bool IsPc { get; private set; }
        public ISettings Settings => GetSettings();

        protected abstract void ReadConfiguration();

        protected virtual ISettings GetSettings()
        {
            return null;
        }

        public virtual void ReloadConfiguration()
        {
            ReadConfiguration();
        }

        public object GetUserProperty(string propName)
        {
            // A missing name gives null, just like a name stored with a null value.
            return userProperties.TryGetValue(propName, out var value) ? value : null;
        }

        public void SetUserProperty(string propName, dynamic propValue)
        {
            object value = propValue;
            userProperties[propName] = value;
            // The raw value is stored in either case, and the property gets its text:
            // SetUserProperty("UserId", 42) stores 42 and sets UserId to "42", while null sets it
            // to null.
            if (propName == "UserId")
                UserId = value?.ToString();
            else if (propName == "DeviceName")
                DeviceName = value?.ToString();
        }

        protected void SetDataPath(string value) { DataPath = value; }
        protected void SetIniPath(string value) { IniPath = value; }
        protected void SetTempPath(string value) { TempPath = value; }
        protected void SetPdfVorlagenPath(string value) { PdfVorlagenPath = value; }
        protected void SetApplicationName(string value) { ApplicationName = value; }
        protected void SetDeviceName(string value) { DeviceName = value; }
        protected void SetDeviceId(string value) { DeviceId = value; }
        protected void SetUserId(string value) { UserId = value; }
        protected void SetIsPc(bool value) { IsPc = value; }
    }
}
