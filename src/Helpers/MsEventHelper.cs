using System;

namespace Zenrozo.Microseismic.BaseLib.Helpers
{
    public class MsEventHelper
    {
        public static double GetEnergy(double ml)
        {
            // Energy is 63000 · 10^(1.47·ml), rounded to 2 decimals. Example: ml = 0 gives 63000,
            // and ml = -1 gives about 2134.72.
            return Math.Round(63000 * Math.Pow(10, 1.47 * ml), 2);
        }
    }
}
