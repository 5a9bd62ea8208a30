/*
 * Holds one scalar IF_DATA value whose boxed CLR type must fit the node type of its AML
 * definition. The Value setter checks each new value with ValueTypeMatches and silently keeps the
 * old value on a mismatch. Clone copies the value through that same setter, and Accept hands the
 * object to the string converter as a simple object.
 */
namespace Vector.MCD.ASAP2.DataModel.Internal
{
internal class IfDataValue : IfDataInstance, Vector.MCD.ASAP2.DataModel.Interface.IIfDataValue
{
	private System.ValueType mValue;
	internal IfDataValue(Vector.MCD.ASAP2.DataModel.Interface.IAmlDefinition amlDefinition) : base(amlDefinition)
	{
		// The start value is a boxed int assigned to the field directly, so it bypasses the type
		// check and stays until a matching value is assigned.
		this.mValue = 0;
	}
	
	public System.ValueType Value
	{
		get { return this.mValue; }
		set
		{
			//check on type and stay with old value otherwise
			if(this.ValueTypeMatches(value))
			{
				this.mValue = value;
			}
		}
	}

	internal override void Accept(Vector.MCD.ASAP2.DataModel.Internal.IfDataStringConverter stringConverter)
	{
		stringConverter.VisitSimpleObject(this);
	}
	
	public override Vector.MCD.ASAP2.DataModel.Interface.IIfDataInstance Clone()
	{
		return new IfDataValue(this.AmlDefintion) { Value = this.mValue };
	}

	// includes check the aml definition
	// such as, for aml definition of type unsigned char, make a match with value type: byte
	// if not match, return false
	private bool ValueTypeMatches(System.ValueType valuetype)
	{
		// Without a definition no value is accepted, so Value keeps its start value.
		if (AmlDefintion != null)
		{
			switch (AmlDefintion.Type)
			{
				// Composite, empty and unknown node types never take a scalar value.
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.Unknown:
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.Struct:
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.TaggedStruct:
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.TaggedUnion:				
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.Empty:
					return false;
				
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.Char:
					// The as-test passes only for a value boxed as exactly this type: for a UChar
					// definition a boxed byte 5 is accepted, while a boxed int 5 is rejected with
					// no conversion.
					if ((valuetype as sbyte?) == null)
					{
						return false;
					}
					break;

				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.UChar:
					if ((valuetype as byte?) == null)
					{
						return false;
					}
					break;

				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.Int:
					if ((valuetype as short?) == null)
					{
						return false;
					}
					break;
				
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.UInt:
					if ((valuetype as ushort?) == null)
					{
						return false;
					}
					break;
				
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.Long:
					if ((valuetype as int?) == null)
					{
						return false;
					}
					break;
				
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.ULong:
					if ((valuetype as uint?) == null)
					{
						return false;
					}
					break;
				
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.Int64:
					if ((valuetype as long?) == null)
					{
						return false;
					}
					break;
				
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.UInt64:
					if ((valuetype as ulong?) == null)
					{
						return false;
					}
					break;
				
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.Float:
					if ((valuetype as float?) == null)
					{
						return false;
					}
					break;
				
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.Double:
					if ((valuetype as double?) == null)
					{
						return false;
					}
					break;
				
				// Enum values must be a boxed int, the same type that Long expects.
				case Vector.MCD.ASAP2.DataModel.Interface.AmlNodeType.Enum:
					if ((valuetype as int?) == null)
					{
						return false;
					}
					break;
				
				// Node types not listed here accept any value type.
				default:
					break;
			}
			
			return true;
		}

		return false;
	}
}
}
