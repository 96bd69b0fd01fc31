using System;

namespace DNP3Konfigurator
{
    /// <summary>
    /// On-delay timer driven by polling Start. Q becomes true once xIN has stayed true for dblPT;
    /// ET is the elapsed time.
    /// </summary>
    class CTon
    {
        public double ET;
        public bool Q;
        private double dblStartTime;
        private bool xFlanke;
        public void Start(bool xIN, double dblPT)
        {
            if (xIN & !xFlanke)
            {
                xFlanke = true;
                //Ticks * 0.0001 --> Zeitkonvertierung von Ticks auf Millisekunden
                dblStartTime = DateTime.Now.TimeOfDay.Ticks * 0.0001 + dblPT * 1;
            }

            //Ticks * 0.0001 --> Zeitkonvertierung von Ticks auf Millisekunden
            double dblPV = DateTime.Now.TimeOfDay.Ticks * 0.0001;


            //Verzögerung setzen
            if (xIN)
            {
                //Reset IQ wenn PT erlaubt
                if (!Q)
                {
                    // ET freezes once Q is true. Like the deadline, it counts milliseconds.
                    ET = -(dblStartTime - dblPT - dblPV);
                }
                // TimeOfDay wraps at midnight, which can move the deadline unpredictably.
                Q = (dblPV >= dblStartTime) | ET < 0;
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
