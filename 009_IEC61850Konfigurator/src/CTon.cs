/*
 * Acts as an on-delay timer that is polled through Start: a rising xIN stores a deadline of now
 * plus dblPT milliseconds since midnight, ET tracks elapsed milliseconds until Q turns true, and a
 * false xIN resets everything.
 */
using System;

namespace IEC61850Konfigurator
{
	internal class CTon
	{
		public double ET;

		public bool Q;

		private double dblStartTime;

		private bool xFlanke;

		public void Start(bool xIN, double dblPT)
		{
			if (xIN & !xFlanke)
			{
				this.xFlanke = true;
				this.dblStartTime = Convert.ToDouble(DateTime.Now.TimeOfDay.Ticks * 0.0001) + (dblPT * 1.0);
			}
			var dblTicks = Convert.ToDouble(DateTime.Now.TimeOfDay.Ticks * 0.0001);
			if (xIN)
			{
				if (!this.Q)
				{
					this.ET = -(this.dblStartTime - (dblPT * 1.0) - dblTicks);
				}
				this.Q = dblTicks >= this.dblStartTime || this.ET < 0;
			}
			else
			{
				this.Q = false;
				this.ET = 0;
				this.dblStartTime = 0;
				this.xFlanke = false;
			}
		}
	}
}
