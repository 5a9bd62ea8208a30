/*
 * Text encodings for ASCII typedefs; inside this namespace the name Encoding means this enum, not
 * System.Text.Encoding.
 */
using System.Text;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
	public enum Encoding
	{
		Default,
		Utf8,
		Utf16,
		Utf32
	}
}
