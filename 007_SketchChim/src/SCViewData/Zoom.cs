/*
 * Holds a view's zoom state: a clamped zoom factor, its bounds, and a window factor whose product
 * with the zoom factor is the effective scale. Setting ZoomFactor clamps the value, notifies
 * bindings, pushes it to the platform adapter, marks the drawing for redraw and calls the attached
 * view's OnZoom. When a view is attached through Init and no load is in progress, all of this runs
 * while holding the shared VMSkiaBase semaphore. Changes to the bounds or the window factor only
 * raise the refresh flag that ShouldRefresh reports. Newtonsoft.Json serializes the bounds and the
 * zoom factor, but not the window factor or the derived values.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.Annotations;
using SketchChim.PlatformAdapter;
using SketchChim.SCViewModel;
using Xamarin.Forms;

namespace SketchChim.SCViewData
{
    public class Zoom : System.ComponentModel.INotifyPropertyChanged
    {
        private ISCPaintedViewData? myView;
 
        public void Init(ISCPaintedViewData? mView)
        {
            myView = mView;
        }
        /// <summary>
        /// Set by the WindowFactor, MinZoom and MaxZoom setters and by Refresh. This class never
        /// clears it; ShouldRefresh only reads it.
        /// </summary>
        private bool refresh = false;

        private float windowfactor;
        [JsonIgnore]
        public float WindowFactor
        {
            get => windowfactor;
            // Unlike the bounds, a new window factor raises no PropertyChanged; only the refresh
            // flag records it.
            set
            {
                refresh = true;
                windowfactor = value;

            }
        }

        private float maxZoom;
        public float MaxZoom
        {
            get => maxZoom;
            set
            {
                refresh = true;
                maxZoom = value;
                OnPropertyChanged(nameof(MaxZoom));
            }
        }


        private float minZoom;
        public float MinZoom
        {
            get => minZoom;
            set
            {
                refresh = true;
                minZoom = value;
                OnPropertyChanged(nameof(MinZoom));
            }
        }

        /// <summary>
        /// Records whether this setter call acquired the semaphore, so that finally releases only
        /// what this call took.
        /// </summary>
        private bool zoomLock;
        private float zoomFactor;
        public float ZoomFactor
        {
            get => zoomFactor;
            set
            {
                // The semaphore is skipped when no view is attached, as in a fresh copy, or while
                // VMSkiaBase.InLoad is set.
                if (myView != null && !VMSkiaBase.InLoad)
                {
                    VMSkiaBase.SemaphoreSlim.Wait();
                    zoomLock = true;
                }

                try
                {
                    // Clamping, e.g. with MinZoom 1 and MaxZoom 10: 5 stays 5, 0.5 becomes 1, and
                    // 10 or 12 becomes 9, because the upper case stores MaxZoom minus one.
                    if (value > MinZoom && value < MaxZoom)
                    {
                        zoomFactor = value;
                    }
                    if (value <= MinZoom)
                    {
                        zoomFactor = MinZoom;
                    }

                    if (value >= MaxZoom)
                    {
                        zoomFactor = MaxZoom-1;
                    }

                    OnPropertyChanged(nameof(ZoomFactor));
                    OnPropertyChanged(nameof(ZoomFactorInt));

                    if (DependencyService.Get<ISCPlatformAdapter>() != null)
                    {
                        DependencyService.Get<ISCPlatformAdapter>().Zoom = ZoomFactor;
                        SketchDataObjekt.Dbrh.Redraw = true;
                    }

                    // Returning here still runs the finally block, so a semaphore taken above is
                    // released.
                    if (myView == null)
                        return;

                    try
                    {
                       myView.OnZoom();
                    }
                    catch (Exception e)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(e);
                    }
                }
                catch (Exception e)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(e);
                }
                finally
                {
                    if (zoomLock)
                    {
                        try
                        {
                            VMSkiaBase.SemaphoreSlim.Release();
                            zoomLock = false;
                        }
                        catch (Exception e)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(e);
                        }
                    }
                }

            }
        }
        [JsonIgnore]
        public int ZoomFactorInt
        {
            // The cast truncates, so a zoom factor of 4.7 reads as 4. Writing goes through the
            // clamping ZoomFactor setter.
            get => (int) ZoomFactor;
            set
            {
                ZoomFactor = value;
            }
        }


        public bool ShouldRefresh()
        {
            return refresh;
        }

        public void Refresh()
        {
            refresh = true;
        }

        /// <summary>
        /// For example, ZoomFactor 2 and WindowFactor 1.5 give 3.
        /// </summary>
        [JsonIgnore]
        public float CombinedFactor => ZoomFactor * WindowFactor;

        [JsonConstructor]
        public Zoom()
        {
        }

        /// <summary>
        /// The bounds are copied before ZoomFactor, so the copied value is clamped against the
        /// source's limits. The new instance has no view, so no semaphore or OnZoom call is
        /// involved. The setters mark refresh, so the flag is afterwards overwritten with the
        /// source's value.
        /// </summary>
        public Zoom(Zoom tocopy)
        {
            WindowFactor = tocopy.WindowFactor;
            MinZoom = tocopy.MinZoom;
            MaxZoom = tocopy.MaxZoom;
            ZoomFactor = tocopy.ZoomFactor;
            this.refresh = tocopy.ShouldRefresh();
        }


        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string name)
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

    }
}
