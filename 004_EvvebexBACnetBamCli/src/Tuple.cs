/*
 * A min/max interface and a pair that keeps its first element no greater than its second, both
 * when constructed and whenever either element is set.
 */
using System;

namespace Evvebex.BACnet.BamCli
{
    public interface IMinMax<T>
    {
        T Min { get; }
        T Max { get; }
    }

    public class COrderedPair<T> : CPair<T> where T : IComparable
    {
        public COrderedPair(T first, T second)
            : base(first, second)
        {
            // Arguments that arrive in descending order are swapped, so (7, 3) is stored as (3,
            // 7); equal values are kept as given.
            if (first.CompareTo(second) > 0)
            {
                this.first = second;
                this.second = first;
            }
        }

        override public T First
        {
            get
            {
                return this.first;
            }
            set
            {
                // A value above Second pushes the old Second into First, so (3, 7) with First set
                // to 9 becomes (7, 9).
                if (value.CompareTo(this.second) > 0)
                {
                    this.first = this.second;
                    this.second = value;
                }
                else
                {
                    this.first = value;
                }
            }
        }

        override public T Second
        {
            get
            {
                return this.second;
            }
            set
            {
                // A value below First pulls the old First into Second, so (3, 7) with Second set
                // to 1 becomes (1, 3).
                if (value.CompareTo(this.first) < 0)
                {
                    this.second = this.first;
                    this.first = value;
                }
                else
                {
                    this.second = value;
                }
            }
        }
    }
}
