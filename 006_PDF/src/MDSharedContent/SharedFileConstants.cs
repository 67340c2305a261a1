/*
 * Collects constant identifiers for a cross-process file exchange: a permission name with its
 * request code, the remote service's component and package names, and integer message codes for
 * listing data, fetching a file URI or config, starting or stopping the service, and the key for
 * the file-send reply.
 */
namespace MDSharedContent
{
   public static class SharedFileConstants
   {
      public const string CONTENTPROVIDER_SERVICE_PERMISSION = "beldadex.appchim.REQUEST_FILE";
      public const int CONTENTPROVIDER_SERVICE_PERMISSION_REQUEST = 8000;

      public const string REMOTE_SERVICE_COMPONENT_NAME = "beldadex.appchim.ContentProviderService";
      public const string REMOTE_SERVICE_PACKAGE_NAME = "beldadex.appchim";

      /// <summary>
      /// Within this pair the response code is the request code plus one: 9000 and 9001.
      /// </summary>
      public const int LIST_DATA = 9000;
      public const int LIST_DATA_RESPONSE = 9001;

      public const int GET_FILEURI = 10000;
      public const int GET_CONFIG = 10001;

      public const int START_CONTENTPROVIDER_SERVICE = 10010;
      public const int STOP_CONTENTPROVIDER_SERVICE = 10020;

      public const int GET_FILESEND_RESPONSE = 10100;
      public const string FILESEND_RESPONSE_KEY = "filesend_message";
   }
}
