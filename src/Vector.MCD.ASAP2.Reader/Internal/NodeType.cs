/*
 * Holds the values that the ASAP2 parser attaches to grammar nodes: each subclass of an empty base
 * wraps one parsed item, such as a number, text, keyword token, enum choice or list.
 * NodeTypeIntValue keeps an integer either as a BigInteger or as hex digit text. Its getters parse
 * the text or cast the number to the requested width. On any failure they report an error,
 * prefixed with file name and line, through the IInformation handler and return 0. List nodes
 * start empty, keep items in insertion order and grow only through their Add methods.
 */
using System.Numerics;
using System.Collections.Generic;
using System.Linq;

using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Reader.Interface;
using Vector.MCD.ASAP2.Reader.Properties;

using DataType = Vector.MCD.ASAP2.DataModel.Interface.DataType;
using ByteOrder = Vector.MCD.ASAP2.DataModel.Interface.ByteOrder;
using IndexOrder = Vector.MCD.ASAP2.DataModel.Interface.IndexMode;
using Encoding = Vector.MCD.ASAP2.DataModel.Interface.Encoding;
using ErrorCode = Vector.MCD.ASAP2.Reader.Interface.ErrorCode;

namespace Vector.MCD.ASAP2.Reader.Internal
{
   /// <summary>
   /// Carries no data of its own; every subclass adds the single value or list it wraps, so code
   /// holding a NodeType has to know or test the concrete subclass to read anything.
   /// </summary>
   internal class NodeType
    {
        public NodeType ()
        {
        }
    }

    /// <summary>
    /// This class is used to be able to parse double values
    /// </summary>
    internal class NodeTypeDoubleValue : NodeType
    {
        /// <summary>
        /// Set value to 0
        /// </summary>
        internal NodeTypeDoubleValue()
        {
            Value = 0.0;
        }
        internal NodeTypeDoubleValue(double value)
        {
            Value = value;
        }
        /// <summary>
        /// Settable after construction, so a node created with the default 0.0 can receive its
        /// parsed value later.
        /// </summary>
        internal double Value { get; set; }
    }
    /// <summary>
    /// This class is used to be able to parse BigInteger
    /// </summary>
    internal class NodeTypeIntValue : NodeType
    {
        /// <summary>
        /// HexString is set to null here, which makes every getter below take the BigInteger branch
        /// instead of parsing text.
        /// </summary>
        internal NodeTypeIntValue(IInformation informationHandler, string fileName, uint lineNumber, BigInteger value)
        {
            BigValue = value;
            HexString = null;
            InformationHandler = informationHandler;
            FileName = fileName;
            LineNumber = lineNumber;
        }

        /// <summary>
        /// BigValue is never assigned on this path and stays zero; the non-null HexString makes
        /// every getter parse the stored text instead. NumberStyles.HexNumber accepts bare hex
        /// digits only, so text carrying a prefix such as 0x fails to parse and ends in the
        /// reported error with result 0.
        /// </summary>
        internal NodeTypeIntValue(IInformation informationHandler, string fileName, uint lineNumber, string hexString)
        {
            HexString = hexString;
            InformationHandler = informationHandler;
            FileName = fileName;
            LineNumber = lineNumber;
        }

        /// <summary>
        /// FileName and LineNumber serve only as the "file (line): " prefix of the error messages
        /// built in GetNegative and InvalidValue.
        /// </summary>
        internal string FileName { get; set; }
        internal uint LineNumber { get; set; }
        /// <summary>
        /// Used without a null check whenever a conversion fails, so it must be set for any value
        /// that might be out of range.
        /// </summary>
        internal IInformation InformationHandler { get; set; }
        /// <summary>
        /// Value as BigInteger
        /// </summary>
        private BigInteger BigValue { get; }
        /// <summary>
        /// Store hex values as string. Later inverting with minus is not working correct.
        /// </summary>
        private string HexString { get; }

        /// <summary>
        /// A hex-text value is never negated: the method reports InvalidValue and returns 0. A
        /// decimal value is simply negated, so a stored 5 gives -5.
        /// </summary>
        internal BigInteger GetNegative()
        {
            if (HexString != null)
            {
                string errorMessage = string.Format("{0} ({1}): ", FileName, LineNumber);
                errorMessage += string.Format(Vector.MCD.ASAP2.Reader.Properties.Resources.kStrInvalidNegativeHexValue, HexString);
                InformationHandler.OnMessage(new EventMessage(ReaderFactory.ComponentId, (uint)ErrorCode.InvalidValue, ErrorType.Error, null, errorMessage));
                return new BigInteger(0);
            }
            return -BigValue;
        }

        /// <summary>
        /// Return value as string.
        /// Hex values are stored as string. All other values are converted to string
        /// </summary>
        /// <returns>Value as string</returns>
        internal string GetString()
        {
            // Hex values come back exactly as stored, with no prefix added; decimal values are
            // formatted by BigInteger, so 255 gives "255". InvalidValue uses this text in its
            // message.
            return HexString??BigValue.ToString();

        }

        /// <summary>
        /// Return the value as double type
        /// </summary>
        /// <returns>Converted value</returns>
        internal double GetDouble()
        {
            try
            {
                // The leading "0" is needed because BigInteger.Parse with HexNumber reads a first
                // digit of 8 or above as a sign bit. With it, "FF" becomes "0FF" and yields 255.0
                // instead of -1.0.
                return (double)(HexString!=null ? BigInteger.Parse("0" + HexString, System.Globalization.NumberStyles.HexNumber) : BigValue);
            }
            catch (System.Exception)
            {
                InvalidValue();
                return 0;

            }
        }

        internal byte GetByte()
        {
            try
            {
                // Both branches throw on values above 255: byte.Parse overflows on text such as
                // "1FF", and the explicit BigInteger cast overflows on 300. Either way the catch
                // reports the value and returns 0.
                return HexString!=null ?  byte.Parse(HexString, System.Globalization.NumberStyles.HexNumber) : (byte) BigValue;
            }
            catch (System.Exception)
            {
                InvalidValue();
                return 0;
            }
        }

        internal sbyte GetSByte()
        {
            try
            {
                // Hex text is read as a two's-complement bit pattern, so "FF" gives -1 and "80"
                // gives -128. The BigInteger branch instead needs the decimal value itself to lie
                // in -128..127.
                return HexString!=null ? sbyte.Parse(HexString, System.Globalization.NumberStyles.HexNumber) : (sbyte)BigValue;
            }
            catch (System.Exception)
            {
                InvalidValue();
                return 0;
            }
        }

        internal ushort GetUInt16()
        {
            try
            {
                // "FFFF" parses to 65535, while "10000" and a decimal 70000 both overflow into the
                // error path.
                return HexString!=null ? ushort.Parse(HexString, System.Globalization.NumberStyles.HexNumber) : (ushort)BigValue;
            }
            catch (System.Exception)
            {
                InvalidValue();
                return 0;
            }
        }

        internal uint GetUInt32()
        {
            try
            {
                // Same range rule as the other unsigned getters, widened to 32 bits; a negative
                // BigInteger overflows the cast and returns 0 after the report.
                return HexString!=null ? uint.Parse(HexString, System.Globalization.NumberStyles.HexNumber) : (uint)BigValue;
            }
            catch (System.Exception)
            {
                InvalidValue();
                return 0;
            }
        }
        internal ulong GetUInt64()
        {
            try
            {
                // The widest unsigned getter: up to 16 hex digits or a decimal value up to
                // 18446744073709551615 converts; anything larger is reported and returns 0.
                return HexString != null ? ulong.Parse(HexString, System.Globalization.NumberStyles.HexNumber) : (ulong)BigValue;
            }
            catch (System.Exception)
            {
                InvalidValue();
                return 0;
            }
        }

        internal short GetInt16()
        {
            try
            {
                // As with GetSByte, hex text is taken as a bit pattern: "FFFF" gives -1 and "8000"
                // gives -32768, while a decimal 40000 overflows.
                return HexString != null ? short.Parse(HexString, System.Globalization.NumberStyles.HexNumber) : (short)BigValue;
            }
            catch (System.Exception)
            {
                InvalidValue();
                return 0;
            }
        }

        internal int GetInt32()
        {
            try
            {
                // "FFFFFFFF" gives -1 here, whereas GetUInt32 on the same text gives 4294967295;
                // the same stored value can differ in sign depending on the getter called.
                return HexString != null ? int.Parse(HexString, System.Globalization.NumberStyles.HexNumber) : (int)BigValue;
            }
            catch (System.Exception)
            {
                InvalidValue();
                return 0;
            }
        }

        internal long GetInt64()
        {
            try
            {
                // Sixteen hex digits beginning with 8 or higher come out negative; decimal values
                // outside the long range are reported and return 0.
                return HexString != null ? long.Parse(HexString, System.Globalization.NumberStyles.HexNumber) : (long)BigValue;
            }
            catch (System.Exception)
            {
                InvalidValue();
                return 0;
            }
        }

        /// <summary>
        /// Shared failure path for all getters: it sends an ErrorType.Error event with code
        /// InvalidValue. The caller then returns 0, which is indistinguishable from a real zero, so
        /// failures are visible only through the handler's messages.
        /// </summary>
        private void InvalidValue()
        {
            string errorMessage = string.Format("{0} ({1}): ", FileName, LineNumber);
            errorMessage += string.Format(Vector.MCD.ASAP2.Reader.Properties.Resources.kStrInvalidIntegerValue, GetString());
            InformationHandler.OnMessage(new EventMessage(ReaderFactory.ComponentId, (uint)ErrorCode.InvalidValue, ErrorType.Error, null, errorMessage));
        }
    }
    /// <summary>
    /// Wraps parsed text; Text may be reassigned after construction.
    /// </summary>
    internal class NodeTypeString : NodeType
    {
        internal NodeTypeString(string str)
        {
            Text = str;
        }

        internal string Text { get; set; }
    }

    internal class NodeTypeKeyword : NodeType
    {
        /// <summary>
        /// Only Token is set here; Text stays null until a caller assigns it.
        /// </summary>
        internal NodeTypeKeyword(Tokens token)
        {
            Token = token;
        }

        protected internal Tokens Token { get; set; }
        protected internal string Text { get; set; }
    }


    internal class NodeTypeAmlDefinition : NodeType
    {
        internal NodeTypeAmlDefinition(IAmlDefinition amlDefinition)
        {
            AmlDefinition = amlDefinition;
        }

        protected internal IAmlDefinition AmlDefinition { get; set; }
    }

    internal class NodeTypeAmlDefinitionList : NodeType
    {
        /// <summary>
        /// Keeps definitions in the order added and accepts duplicates and nulls, since List
        /// performs no checks.
        /// </summary>
        protected List<IAmlDefinition> mAmlDefinitions;

        internal NodeTypeAmlDefinitionList()
        {
            mAmlDefinitions = new List<IAmlDefinition>();
        }

        internal IEnumerable<IAmlDefinition> AmlDefinitions
        {
            // Returns the same list typed as a sequence, not a copy, so adding a definition while
            // a caller is still enumerating makes List throw InvalidOperationException.
            get { return mAmlDefinitions.AsEnumerable(); }
        }

        internal void AddAmlDefinition(IAmlDefinition amlDefinition)
        {
            mAmlDefinitions.Add(amlDefinition);
        }
    }

    internal class NodeTypeIdentList : NodeType
    {
        /// <summary>
        /// Identifiers are kept in insertion order; repeated names are stored again, not merged.
        /// </summary>
        protected List<string> mIdentifiers;

        internal NodeTypeIdentList()
        {
            mIdentifiers = new List<string>();
        }

        internal IEnumerable<string> Identifiers
        {
            get { return mIdentifiers.AsEnumerable(); }
        }

        internal void AddIdentifier(string identifier)
        {
            mIdentifiers.Add(identifier);
        }
    }

    /// <summary>
    /// The enum-wrapping nodes from here on each hold one parsed choice for the parser to read
    /// back.
    /// </summary>
    internal class NodeTypeDataType : NodeType
    {
        internal NodeTypeDataType(DataType dataType)
        {
            DataType = dataType;
        }

        protected internal DataType DataType { get; set; }
    }

    internal class NodeTypeAddressType : NodeType
    {
        internal NodeTypeAddressType(AddressType addressType)
        {
            AddressType = addressType;
        }

        protected internal AddressType AddressType { get; set; }
    }

    internal class NodeTypeIndexMode : NodeType
    {
        internal NodeTypeIndexMode(IndexMode indexMode)
        {
            IndexMode = indexMode;
        }

        /// <summary>
        /// IndexOrder is only an alias for the same IndexMode enum the constructor takes, so no
        /// conversion happens.
        /// </summary>
        protected internal IndexOrder IndexMode { get; set; }
    }

    /// <summary>
    /// Pairs a data type with its alignment value so both are handed on together.
    /// </summary>
    internal class NodeTypeAlignment : NodeType
    {
        internal NodeTypeAlignment(DataType dataType, ushort alignment)
        {
            DataType = dataType;
            Alignment = alignment;
        }

        protected internal DataType DataType { get; set; }

        protected internal ushort Alignment { get; set; }
    }

    internal class NodeTypeIntList : NodeType
    {
        /// <summary>
        /// Unsigned values kept in the order added; duplicates are stored again.
        /// </summary>
        protected List<ulong> mValues;

        internal NodeTypeIntList()
        {
            mValues = new List<ulong>();
        }

        internal IEnumerable<ulong> UInt64Values
        {
            get { return mValues.AsEnumerable(); }
        }

        internal void AddValue(ulong value)
        {
            mValues.Add(value);
        }
    }

    internal class NodeTypeCalibrationAccess : NodeType
    {
        internal NodeTypeCalibrationAccess(CalibrationAccess calibrationAccess)
        {
            AccessType = calibrationAccess;
        }

        protected internal CalibrationAccess AccessType { get; set; }
    }

    internal class NodeTypeEncoding : NodeType
    {
        internal NodeTypeEncoding(Encoding encoding)
        {
            Encoding = encoding;
        }

        /// <summary>
        /// The protected setter fixes the value at construction for everything outside subclasses;
        /// the wrappers below follow the same pattern.
        /// </summary>
        protected internal Encoding Encoding { get; protected set; }
    }

    internal class NodeTypeProgramType : NodeType
    {
        internal NodeTypeProgramType(ProgramType type)
        {
            ProgramType = type;
        }

        protected internal ProgramType ProgramType { get; protected set; }
    }

    internal class NodeTypeMemoryType : NodeType
    {
        internal NodeTypeMemoryType(MemoryType type)
        {
            MemoryType = type;
        }

        protected internal MemoryType MemoryType { get; protected set; }
    }

    internal class NodeTypeMemoryLocation : NodeType
    {
        internal NodeTypeMemoryLocation(MemoryLocation type)
        {
            MemoryLocation = type;
        }

        protected internal MemoryLocation MemoryLocation { get; protected set; }
    }

    internal class NodeTypeByteOrder : NodeType
    {
        internal NodeTypeByteOrder(ByteOrder type)
        {
            ByteOrder = type;
        }

        protected internal ByteOrder ByteOrder { get; protected set; }
    }

    internal class NodeTypeDeposit : NodeType
    {
        internal NodeTypeDeposit(Deposit type)
        {
            Deposit = type;
        }

        protected internal Deposit Deposit { get; protected set; }
    }

    internal class NodeTypeMonotony : NodeType
    {
        internal NodeTypeMonotony(Monotony type)
        {
            Monotony = type;
        }

        protected internal Monotony Monotony { get; protected set; }
    }

    internal class NodeTypeAxisType : NodeType
    {
        internal NodeTypeAxisType(AxisType type)
        {
            AxisType = type;
        }

        protected internal AxisType AxisType { get; protected set; }
    }

    internal class NodeTypeTrigger : NodeType
    {
        internal NodeTypeTrigger(TransformerTrigger type)
        {
            Trigger = type;
        }

        protected internal TransformerTrigger Trigger { get; protected set; }
    }
}
