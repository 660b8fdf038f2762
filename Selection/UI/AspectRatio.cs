namespace Selection.UI
{
    public enum AspectRatio
    {
        /// <summary>
        /// Zero, so an unset field means no lock.
        /// </summary>
        Off = 0,
        OneToOne,
        FourToThree,
        SixteenToNine,
    }

    public static class AspectRatioExtensions
    {
        /// <summary>
        /// Width divided by height.
        /// </summary>
        public static double Ratio(this AspectRatio ratio)
        {
            switch (ratio)
            {
                case AspectRatio.FourToThree:
                    return 4.0 / 3.0;
                case AspectRatio.SixteenToNine:
                    return 16.0 / 9.0;
                // Off, OneToOne and any undefined value all give 1.0.
                default:
                    return 1.0;
            }
        }
    }
}
