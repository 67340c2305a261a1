namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Object identifiers as dotted strings, compared with X509 extension and attribute OID values.
    /// </summary>
    internal class RegistryManager
    {
        // 1.2.840.113549.1.7.1
        internal const string firstWindow = "1.2.840.113549.1.7.1";

        // 1.2.840.113549.1.7.2
        internal const string variableMap = "1.2.840.113549.1.7.2";

        // 1.2.840.113549.1.7.3
        internal const string idInitialized = "1.2.840.113549.1.7.3";

        // 1.3.14.3.2.26
        internal const string propStoreSet = "1.3.14.3.2.26";

        // 2.16.840.1.101.3.4.2.1
        internal const string windowDisposed = "2.16.840.1.101.3.4.2.1";

        // 2.16.840.1.101.3.4.2.2
        internal const string sessionHeader = "2.16.840.1.101.3.4.2.2";

        // 2.16.840.1.101.3.4.2.3
        internal const string nameCollection = "2.16.840.1.101.3.4.2.3";

        // 1.3.36.3.2.1
        internal const string propStoreHeader = "1.3.36.3.2.1";

        // 2.16.840.1.101.3.4.1.2
        internal const string activeWrapper = "2.16.840.1.101.3.4.1.2";

        // 1.2.840.113549.1.9.3
        internal const string rootCancel = "1.2.840.113549.1.9.3";

        // 1.2.840.113549.1.9.4
        internal const string currentQuery = "1.2.840.113549.1.9.4";

        // 1.2.840.113549.1.9.16.2.47
        internal const string containerInstance = "1.2.840.113549.1.9.16.2.47";

        // 1.2.840.113549.1.9.16.2.14
        internal const string managerDisposed = "1.2.840.113549.1.9.16.2.14";

        // 1.2.840.113549.1.9.16.2.15
        internal const string currentManager = "1.2.840.113549.1.9.16.2.15";

        // 1.3.6.1.5.5.7.1.1
        internal const string firstUrl = "1.3.6.1.5.5.7.1.1";

        // 2.5.29.31
        internal const string childVariable = "2.5.29.31";

        // 1.2.840.113583.1.1.8
        internal const string addressCollection = "1.2.840.113583.1.1.8";
    }
}
