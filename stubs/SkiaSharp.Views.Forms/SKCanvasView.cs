// Stand-in for SkiaSharp.Views.Forms, which no registry here serves: a view that raises
// PaintSurface on a real SkiaSharp surface when the device's screen draws it.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    /// <summary>
    /// What the screen that draws the view calls.
    /// </summary>
    public interface ISKCanvasViewController
    {
        void OnPaintSurface(SKPaintSurfaceEventArgs e);
    }

    public class SKCanvasView : View, ISKCanvasViewController
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }

        void ISKCanvasViewController.OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            OnPaintSurface(e);
        }
    }
}
