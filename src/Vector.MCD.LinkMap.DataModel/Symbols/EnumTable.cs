namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// This class models an enum of symbols in the debug information.
    /// </summary>
    public class EnumTable : IEnumTable
    {
        /// <summary>
        /// List of enum values, implemented as key value pairs,
        /// where key represents the value of the enum constant,
        /// and the value represents the name of the enum constant.
        /// </summary>
        readonly List<KeyValuePair<int, string>> mEnums;

        /// <summary>
        /// Creates a new instance of the EnumTable class.
        /// </summary>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="tableName">The name of the enum</param>
        /// <param name="underlyingType">The queried type of the enum
        /// ( e.g. A 'typedef enum MyEnum { ... } Name;'
        /// has an underlying type of unsigned int,
        /// resulting in hiding a enum within the unsigned int.)</param>
        /// <param name="parentScope">Parent</param>
        /// <param name="anonymous">Parameter, that is set to true,
        /// when the enum is a anonymous enum.</param>
        public EnumTable(ulong uniqueId, string tableName, IUnderlyingType underlyingType, IScope parentScope, bool anonymous)
        {
            // The constructor does not check UnderlyingType. Reading Size later needs it to be
            // non-null, because Size forwards to UnderlyingType.Size.
            this.Name = tableName;
            this.UnderlyingType = underlyingType;
            this.UniqueId = uniqueId;
            this.Scope = parentScope;
            // A list rather than a dictionary keeps insertion order and allows duplicates. Two
            // constants with the same value both stay in the table.
            this.mEnums = new List<KeyValuePair<int, string>>();
            this.Anonymous = anonymous;
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// Gets the name of the enum.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the size of the enum.
        /// Underlying type needs to be added, before the size is known,
        /// because the value of this variable is the underlying types value.
        /// </summary>
        public ulong Size => this.UnderlyingType.Size;

        /// <summary>
        /// Gets the enum parameter, which represents the parent scope.
        /// </summary>
        public IScope Scope { get; }

        /// <summary>
        /// Parameter, that is set to true, if and only if the enum is a anonymous enum.
        /// </summary>
        public bool Anonymous { get; }

        /// <summary>
        /// Gets the number of entries in the enum list.
        /// </summary>
        public int EnumCount => this.mEnums.Count;

        /// <summary>
        /// Gets the i-th value of the Enum list.
        /// Values are added in the underlying EnumParser.
        /// </summary>
        /// <param name="index">Number of the value in the list</param>
        /// <returns>Corresponding value</returns>
        public int GetEnumValue(int index)
        {
            // The index must be in [0, EnumCount). Otherwise List throws
            // ArgumentOutOfRangeException. The same holds for GetEnumText.
            return this.mEnums[index].Key;
        }

        /// <summary>
        /// Gets a list representation of the Enum.
        /// </summary>
        public List<KeyValuePair<int, string>> EnumPairs => this.mEnums;

        /// <summary>
        /// Gets a list representation of the Enum,
        /// sorted in ascending order by value.
        /// </summary>
        public List<KeyValuePair<int, string>> SortedEnumPairs
        {
            get
            {
                // This builds a new list on every call. OrderBy is stable, so entries with equal
                // values keep their insertion order. For example, (B,2), (A,1), (C,2) becomes
                // (A,1), (B,2), (C,2).
                return this.mEnums.OrderBy(x => x.Key).ToList();
            }
        }

        /// <summary>
        /// Gets the i-th text entry in the enum.
        /// </summary>
        /// <param name="index">Number of text entry</param>
        /// <returns>Corresponding text</returns>
        public string GetEnumText(int index)
        {
            return this.mEnums[index].Value;
        }

        /// <summary>
        /// Gets the type of the enum.
        /// </summary>
        public IUnderlyingType UnderlyingType { get; }

        /// <summary>
        /// Adds a (Text, Value)-pair to the enum table.
        /// </summary>
        /// <param name="enumText">Text of enum entry</param>
        /// <param name="enumValue">Value of enum entry</param>
        public void AddValuePair(string enumText, int enumValue)
        {
            // The arguments come as (text, value), but the pair is stored as (value, text) to
            // match mEnums, where Key is the value.
            var pair = new KeyValuePair<int, string>(enumValue, enumText);
            // Duplicate names or values are not rejected.
            this.mEnums.Add(pair);
        }

        /// <summary>
        /// Writes diagnostic data about this EnumTable to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public void Trace(TextWriter sw)
        {
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of EnumTable ===");

            string message = string.Format("Name: {0}, UniqueId: {1}", this.Name, this.UniqueId);
            sw.WriteLine(message);
            foreach (KeyValuePair<int, string> element in this.mEnums)
            {
                // KeyValuePair.ToString prints in the form "[1, Red]", with the value first and
                // the name second.
                message = string.Format("{0}", element.ToString());
                sw.WriteLine(message);
            }

            sw.WriteLine("} End of Trace of EnumTable ===");
        }

        /// <summary>
        /// Writes diagnostic data about this EnumTable to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public void Trace(TextWriter sw, int depth)
        {
            // The enum trace does not recurse, so the depth cap only mirrors the other types.
            if (depth > 10)
            {
                return;
            }

            this.Trace(sw);
        }
    }
}
