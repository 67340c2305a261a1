/*
 * Declares two configuration contracts: IConfiguration exposes paths, device and user identity,
 * settings, user properties and a reload call, and IDbConfiguration adds database parameters and a
 * start preparation step.
 */
using MeldaVex.DBConnection;


namespace LorleVel
{

    public interface IDbConfiguration : IConfiguration
    {
        DbParams DbParams { get; }
        void PrepareStart();

    }



    public interface IConfiguration
    {

        string DataPath { get; }
        string IniPath { get; }

        string TempPath { get; }
        string PdfVorlagenPath { get; }

        string ApplicationName { get; }

        string DeviceName { get; }

        string DeviceId { get; }


        string UserId { get; }

        bool IsPc { get; }

        ISettings Settings { get; }

        void ReloadConfiguration();

        object GetUserProperty(string propName);
        void SetUserProperty(string propName, dynamic propValue);
    }
}
