using System;
using System.Linq;
using System.Windows;

namespace Selection.UI
{
    /// <summary>
    /// A common video size, in screen pixels.
    /// </summary>
    public class GuidelineResolution
    {
        public GuidelineResolution(double width, double height, AspectRatio aspectRatio)
        {
            Size = new Size(width, height);
            AspectRatio = aspectRatio;
        }

        public Size Size { get; }
        public AspectRatio AspectRatio { get; }

        /// <summary>
        /// Straight-line distance in pixels: 1300x700 is sqrt(20² + 20²) ≈ 28.3 from 1280x720.
        /// </summary>
        public double DistanceFrom(Size sizeInScreen)
        {
            var dx = Size.Width - sizeInScreen.Width;
            var dy = Size.Height - sizeInScreen.Height;
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }

    /// <summary>
    /// The video-size guides a region drag can snap to.
    /// </summary>
    public class Guidelines
    {
        /// <summary>
        /// Order decides ties: OrderBy is stable, so the earlier entry wins.
        /// </summary>
        private static readonly GuidelineResolution[] Resolutions =
        {
            new GuidelineResolution(640, 360, AspectRatio.SixteenToNine),
            new GuidelineResolution(854, 480, AspectRatio.SixteenToNine),
            new GuidelineResolution(1280, 720, AspectRatio.SixteenToNine),
            new GuidelineResolution(1920, 1080, AspectRatio.SixteenToNine),
            new GuidelineResolution(2560, 1440, AspectRatio.SixteenToNine),
            new GuidelineResolution(3840, 2160, AspectRatio.SixteenToNine),
            new GuidelineResolution(640, 480, AspectRatio.FourToThree),
            new GuidelineResolution(800, 600, AspectRatio.FourToThree),
            new GuidelineResolution(1024, 768, AspectRatio.FourToThree),
            new GuidelineResolution(1440, 1080, AspectRatio.FourToThree),
            new GuidelineResolution(480, 480, AspectRatio.OneToOne),
            new GuidelineResolution(720, 720, AspectRatio.OneToOne),
            new GuidelineResolution(1080, 1080, AspectRatio.OneToOne),
        };

        /// <summary>
        /// The closest size of any aspect ratio whose width and height each lie within
        /// thresholdPercent of the selection's; otherwise null.
        /// </summary>
        public GuidelineResolution FindClosestResolutionByDistance(Size selectionSizeInScreen, double thresholdPercent)
        {
            // Only the single nearest size is tested against the threshold, with no fallback to
            // the next one.
            var closest = Resolutions.OrderBy(res => res.DistanceFrom(selectionSizeInScreen)).First();
            // thresholdPercent is a fraction. At 0.05, a 1300x700 selection snaps to 1280x720,
            // since 20 ≤ 65 and 20 ≤ 35. A zero-length side accepts only an exact match.
            var withinWidth = Math.Abs(closest.Size.Width - selectionSizeInScreen.Width) <= thresholdPercent * selectionSizeInScreen.Width;
            var withinHeight = Math.Abs(closest.Size.Height - selectionSizeInScreen.Height) <= thresholdPercent * selectionSizeInScreen.Height;
            return withinWidth && withinHeight ? closest : null;
        }

        /// <summary>
        /// The closest size of the locked aspect ratio, within thresholdPixels; 0 means however far.
        /// </summary>
        public GuidelineResolution FindClosestResolutionForLockedAspectRatio(Size selectionSizeInScreen, AspectRatio ratio, int thresholdPixels)
        {
            // Off matches no entry, so it always gives null.
            return Resolutions
                .Where(res => res.AspectRatio == ratio)
                .Where(res => thresholdPixels == 0 || res.DistanceFrom(selectionSizeInScreen) <= thresholdPixels)
                .OrderBy(res => res.DistanceFrom(selectionSizeInScreen))
                .FirstOrDefault();
        }
    }
}
