using System;
using System.Reflection;

namespace LorleVel
{
    /// <summary>
    /// Settings whose values are the public properties of the subclass, read and written by name.
    /// </summary>
    [Serializable]
    public abstract class BaseSettings : ISettings
    {
        public object GetProperty(string propName)
        {
            return GetType().GetProperty(propName, BindingFlags.Public | BindingFlags.Instance)?.GetValue(this);
        }

        public object GetPropertyIC(string propName)
        {
            return GetType().GetPropertyInfo(propName)?.GetValue(this);
        }

        public void SetProperty(string propName, dynamic value)
        {
            object val = value;
            var pi = GetType().GetPropertyInfo(propName);
            if (pi == null || !pi.CanWrite)
                return;
            var type = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
            pi.SetValue(this, val == null || type.IsInstanceOfType(val) ? val : Convert.ChangeType(val, type));
        }

        /// <summary>
        /// The configuration that loaded the settings stores them; nothing to do here.
        /// </summary>
        public virtual void StoreSettings()
        {
        }
    }
}
