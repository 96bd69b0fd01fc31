/*
 * Holds a date and time, a UTC flag and an offset for a time-sync request. The date and time are
 * kept in a boxed ValueType so that null can mean "not set". The time is filled either as a
 * System.DateTime or from a BACnet date-time value. Send passes the time and the UTC flag to the
 * BAM through the base class's Start.
 */
using System;

namespace Evvebex.BACnet.BamCli
{
    public partial class CTimeSyncReq : CBACnetReq
    {
        /// <summary>
        /// Boxed so that null marks an unset time; when it is set it must hold a System.DateTime,
        /// because Send and the DateTime getter both unbox it to that type.
        /// </summary>
        private ValueType dateTime;
        private int offset;
        private bool isUTC;

        public override unsafe bool Send(CompletionHandler onCmpl)
        {
            // With no time set the request is not started, so Send returns false and neither
            // failure nor onCompletion is touched.
            if (dateTime == null) return false;
            return Start(onCmpl, (bam, addr, done) => bam->TimeSynchronization(addr, (System.DateTime)dateTime, isUTC, done));
        }

        public bool UTC { get { return isUTC; } set { isUTC = value; } }
        public int OffsetInMinutes { get { return offset; } set { offset = value; } }

        public BACnetModel.CDateTimeBacVal BacDateTime
        {
            get
            {
                if (dateTime == null) return null;
                return ConvertToBacVal(dateTime);
            }
            set
            {
                if (value == null)
                {
                    dateTime = null;
                }
                else
                {
                    // Hundredths are scaled to milliseconds, for example 25 hundredths become 250
                    // ms; components outside System.DateTime's ranges make this constructor throw
                    // ArgumentOutOfRangeException.
                    dateTime = new System.DateTime(
                            (int)value.Date.Year.Value,
                            (int)value.Date.Month.Value,
                            (int)value.Date.DayOfMonth.Value,
                            (int)value.Time.Hour,
                            (int)value.Time.Minute,
                            (int)value.Time.Second,
                            value.Time.Hundredths * 10);
                }
            }
        }

        public ValueType DateTime
        {
            // Unboxes the stored value, so a System.DateTime must be set before this getter is
            // read.
            get { return (System.DateTime)dateTime; }
            set { dateTime = value; }
        }
    }
}
