// Stand-in for a Xamarin.Forms platform's Forms.Init: sets up the headless platform (platform
// services, device information and the system resources provider) once.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            if (IsInitialized)
                return;
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResourcesProvider>();
            IsInitialized = true;
        }
    }
}
