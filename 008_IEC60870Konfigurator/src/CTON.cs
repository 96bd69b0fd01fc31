/*
 * On-delay timer driven by repeated Start calls. While xIN stays true, Q becomes true once dblPT
 * milliseconds (time-of-day ticks × 0.0001) have passed since the rising edge. ET tracks the
 * elapsed time until then.
 */
using System;

namespace IEC60870_Konfigurator
{
    internal class CTon
    {
        public bool Q;
        public double ET;
        double dblStartTime;
        Boolean xFlanke;

        public void Start(bool xIN, double dblPT)
        {
            if (xIN && !xFlanke)
            {
                xFlanke = true;
                dblStartTime = Convert.ToDouble(DateTime.Now.TimeOfDay.Ticks * 0.0001) + (dblPT * 1);
            }

            double dbl1;
            dbl1 = Convert.ToDouble(DateTime.Now.TimeOfDay.Ticks * 0.0001);

            if (xIN)
            {
                if (!Q)
                    ET = -(dblStartTime - dblPT - dbl1);
                // ET goes negative if the time of day wraps at midnight, which forces Q true.
                Q = dbl1 >= dblStartTime | ET < 0;
            }
            else
            {
                Q = false;
                ET = 0;
                dblStartTime = 0;
                xFlanke = false;
            }
        }
    }
}
