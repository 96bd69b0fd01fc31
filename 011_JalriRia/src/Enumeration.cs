/*
 * Builds a snapshot of one enumeration from a loaded file by querying General.Instance. The
 * constructor first asks for the member count, then fetches each member by index and wraps it in a
 * Value. Each Value resolves its display name through the parent file's string lookup. The Values
 * are stored in a ValueCollection keyed by programmatic name. A non-zero result from any query
 * stops construction with a JalriRiaException that names the failing step.
 */
using System.Collections.ObjectModel;

namespace JalriRia
{
    public class Enumeration
    {
        public int Count { get; private set; }

        public ValueCollection Values { get; private set; }

        public string Tag { get; private set; }

        public string HeaderFile { get; private set; }

        public int EnumIndex { get; private set; }

        public int Scope { get; private set; }

        public File File { get; private set; }

        public Enumeration(int index, string tag, string file, File parent)
        {
            EnumIndex = index;
            Tag = tag;
            HeaderFile = file;
            File = parent;
            Values = new ValueCollection();
            Scope = parent.Scope;

            int count;
            int result = General.Instance.GetEnumMemberCount(parent.Handle, out count);
            if (result != (int) Error.LDRF_ERR_NONE)
            {
                throw new JalriRiaException(result, "Fetching enum member count");
            }

            // Member indices start at 1, so a count of 3 requests indices 1, 2 and 3, and a count
            // of 0 leaves Values empty.
            for (int i = 1; i <= count; i++)
            {
                int value;
                int resourceScope;
                string name;
                int resourceId;
                result = General.Instance.GetEnumMemberByIndex(parent.Handle, i, out value, out name, out resourceScope,
                    out resourceId);
                if (result != (int) Error.LDRF_ERR_NONE)
                {
                    throw new JalriRiaException(result,
                        $"Getting enum member with index {i}");
                }

                // KeyedCollection throws ArgumentException on a repeated key, so two members
                // sharing a programmatic name abort construction.
                Values.Add(new Value(parent, name, value, resourceId, resourceScope));
            }
        }

        public class Value
        {
            public Value(File file, string name, int value, int resourceIndex, int resourceScope)
            {
                ProgrammaticName = name;
                RawValue = value;
                // A resource index of 0 means there is no display string; otherwise a failed
                // lookup also falls back to the programmatic name.
                if (resourceIndex != 0)
                {
                    string friendly;
                    Name = file.TryGetString(resourceIndex, resourceScope, out friendly) ? friendly : ProgrammaticName;
                }
                else
                {
                    Name = ProgrammaticName;
                }
            }

            public string ProgrammaticName { get; private set; }

            public string Name { get; private set; }

            public int RawValue { get; private set; }
        }

        /// <summary>
        /// Lets callers look up a member directly by its programmatic name, as in Values["Name"].
        /// </summary>
        public class ValueCollection : KeyedCollection<string, Value>
        {
            protected override string GetKeyForItem(Value item)
            {
                return item.ProgrammaticName;
            }
        }
    }
}
