
/*
 * Ten token kinds with default values 0 to 9 in declaration order, so default(IfDataTokenType) is
 * Unknown.
 */
namespace Vector.MCD.ASAP2.Reader.Internal
{
    internal enum IfDataTokenType
    {
        Unknown,
        TypeInt,
        TypeDouble,
        TypeChar,
        TypeSymbol,
        TypeString,
        TypeKeyword,
        TypeBegin,
        TypeEnd,
        TypeNone
    }
}
