/*
 * Settings contract to read, set and persist named property values.
 */
namespace LorleVel
{

	public interface ISettings
	{

		object GetProperty(string propName);
        object GetPropertyIC(string propName);

		void SetProperty(string propName, dynamic value);
        void StoreSettings();
    }

}
