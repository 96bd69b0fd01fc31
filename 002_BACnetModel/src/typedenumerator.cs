/*
 * Wraps one supplied enumerator as an IEnumerable so it can be used in foreach and LINQ.
 */
namespace BACnetModel
{
    using System.Collections;
    using System.Collections.Generic;

    public class TypedEnumerator<EnumeratorType> : IEnumerable<EnumeratorType> where EnumeratorType: class
    {
        private IEnumerator<EnumeratorType> m_iator;

        public TypedEnumerator(IEnumerator<EnumeratorType> iator)
        {
            this.m_iator = iator;
        }

        /// <summary>
        /// The same instance is handed out on every call without being reset, so a second pass
        /// continues from where the first stopped instead of starting over.
        /// </summary>
        public virtual IEnumerator<EnumeratorType> GetEnumerator()
        {
            return this.m_iator;
        }

        public virtual IEnumerator GetEnumeratorClone()
        {
            return this.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumeratorClone();
        }
    }
}
