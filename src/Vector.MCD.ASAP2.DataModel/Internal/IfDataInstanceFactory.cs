/*
 * Builds IF_DATA instance trees from AML definitions. The static CreateIfDataDefaultInstance picks
 * a node kind from the definition's repeat flag, count and type, fills it with defaults, and
 * recurses into struct and tagged-union children. IfDataList.AppendNew calls it with listElement
 * true to build one element of a repeatable definition. The instance methods create bare nodes of
 * the requested kind, without defaults.
 */
namespace Vector.MCD.ASAP2.DataModel.Internal
{
    using System;
    using Vector.MCD.ASAP2.DataModel.Interface;

    /// <summary>
    /// Factory to create instances of the IF_DATA DOM.
    /// </summary>
    public class IfDataInstanceFactory : IIfDataInstanceFactory
    {
        /// <summary>
        /// Creates if data default instance.
        /// </summary>
        /// <param name="amlDefinition">The AML definition.</param>
        /// <param name="listElement">listelement or not.</param>
        /// <returns></returns>
        public static IIfDataInstance CreateIfDataDefaultInstance(IAmlDefinition amlDefinition, bool listElement = false)
        {
            // A repeatable definition becomes an empty list, unless one element of that list is
            // being built; the flag then stops it from wrapping the element in another list.
            if (amlDefinition.Repeatable && !listElement)
            {
                return new IfDataList(amlDefinition);
            }

            // A positive count means a fixed-size array: a char array is held as a text string,
            // and other arrays start with every slot null.
            if (amlDefinition.Count > 0)
            {
                if (amlDefinition.Type == AmlNodeType.Char)
                {
                    return new IfDataString(amlDefinition);
                }

                return new IfDataArray(amlDefinition);
            }

            // Scalars start at zero, boxed in the CLR type matching the AML width, e.g. AML Int is
            // a 16-bit short and Long a 32-bit int.
            switch (amlDefinition.Type)
            {
                case AmlNodeType.Char:
                    return new IfDataValue(amlDefinition) { Value = (sbyte)0 };
                case AmlNodeType.UChar:
                    return new IfDataValue(amlDefinition) { Value = (byte)0 };
                case AmlNodeType.Int:
                    return new IfDataValue(amlDefinition) {  Value = (short)0 };
                case AmlNodeType.UInt:
                    return new IfDataValue(amlDefinition) { Value = (ushort)0 };
                case AmlNodeType.Long:
                    return new IfDataValue(amlDefinition) { Value = (int)0 };
                case AmlNodeType.ULong:
                    return new IfDataValue(amlDefinition) { Value = (uint)0 };
                case AmlNodeType.Float:
                    return new IfDataValue(amlDefinition) { Value = (float)0.0 };
                case AmlNodeType.Double:
                    return new IfDataValue(amlDefinition) { Value = (double)0.0 };
                case AmlNodeType.Int64:
                    return new IfDataValue(amlDefinition) { Value = (long)0 };
                case AmlNodeType.UInt64:
                    return new IfDataValue(amlDefinition) { Value = (ulong)0 };
                case AmlNodeType.Empty:
                    // An Empty node gets no value.
                    return new IfDataValue(amlDefinition);
                case AmlNodeType.Enum:
                    {
                        IfDataValue ifValue = new IfDataValue(amlDefinition);
                        var amlEnumeration = amlDefinition as AmlEnumeration;
                        if (amlEnumeration != null)
                        {
                            // An enumeration starts at its first listed value; with no values, or
                            // a definition that is not an AmlEnumeration, the value stays unset.
                            foreach (var value in amlEnumeration.EnumValues)
                            {
                                ifValue.Value = value.Value;
                                break;
                            }
                        }

                        return ifValue;
                    }

                case AmlNodeType.Struct:
                    {
                        var ifValue = new IfDataStruct(amlDefinition);
                        var composition = amlDefinition as AmlComposition;
                        if (composition != null)
                        {
                            // Each child gets its own default instance, recursively, with
                            // listElement false, so a repeatable child becomes an empty list. A
                            // child type the factory does not handle adds a null entry.
                            foreach (var child in composition.Children)
                            {
                                var ifChild = CreateIfDataDefaultInstance(child) as IfDataInstance;
                                ifValue.Add(ifChild);
                            }
                        }

                        return ifValue;
                    }

                case AmlNodeType.TaggedStruct:
                    // A tagged struct starts empty, with no default members.
                    return new IfDataTaggedStruct(amlDefinition);

                case AmlNodeType.TaggedUnion:
                    {
                        var ifValue = new IfDataTaggedUnion(amlDefinition);
                        var composition = amlDefinition as AmlComposition;
                        if (composition != null)
                        {
                            foreach (var child in composition.Children)
                            {
                                // Only the first child definition is instantiated; the break ends
                                // the loop after it.
                                var ifChild = CreateIfDataDefaultInstance(child) as IfDataInstance;
                                ifValue.Add(ifChild);
                                break;
                            }
                        }

                        return ifValue;
                    }
            }

            // Any other node type yields null.
            return null;
        }

        /// <summary>
        /// Creates if data value.
        /// </summary>
        /// <param name="amlDefinition">The AML definition.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public IIfDataValue CreateIfDataValue(IAmlDefinition amlDefinition, ValueType value)
        {
            // The value is stored as given, with no check against the definition's type.
            return new IfDataValue(amlDefinition) { Value = value };
        }

        /// <summary>
        /// Creates if data list.
        /// </summary>
        /// <param name="amlDefinition">The AML definition.</param>
        /// <returns></returns>
        public IIfDataList CreateIfDataList(IAmlDefinition amlDefinition)
        {
            return new IfDataList(amlDefinition);
        }

        /// <summary>
        /// Creates if data array.
        /// </summary>
        /// <param name="amlDefinition">The AML definition.</param>
        /// <returns></returns>
        public IIfDataArray CreateIfDataArray(IAmlDefinition amlDefinition)
        {
            return new IfDataArray(amlDefinition);
        }

        /// <summary>
        /// Creates the if data string.
        /// </summary>
        /// <param name="amlDefinition">The AML definition.</param>
        /// <returns></returns>
        public IIfDataString CreateIfDataString(IAmlDefinition amlDefinition)
        {
            return new IfDataString(amlDefinition);
        }

        /// <summary>
        /// Creates if data struct.
        /// </summary>
        /// <param name="amlDefinition">The AML definition.</param>
        /// <returns></returns>
        public IIfDataComposition CreateIfDataStruct(IAmlDefinition amlDefinition)
        {
            return new IfDataStruct(amlDefinition);
        }

        /// <summary>
        /// Creates if data tagged struct.
        /// </summary>
        /// <param name="amlDefinition">The AML definition.</param>
        /// <returns></returns>
        public IIfDataTaggedStruct CreateIfDataTaggedStruct(IAmlDefinition amlDefinition)
        {
            return new IfDataTaggedStruct(amlDefinition);
        }

        /// <summary>
        /// Creates if data tagged union.
        /// </summary>
        /// <param name="amlDefinition">The AML definition.</param>
        /// <returns></returns>
        public IIfDataTaggedUnion CreateIfDataTaggedUnion(IAmlDefinition amlDefinition)
        {
            return new IfDataTaggedUnion(amlDefinition);
        }
    }
}
