/*
 * Keeps the content of an IF_DATA object as unparsed raw text. GetBlobText returns that text
 * unchanged, ignoring prefix, digits and indent, and Clone copies both the text and the type name.
 */
using System;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  internal class IfDataUnknownObject : IfDataObject
  {
    private readonly String mASAP2Text;

    public IfDataUnknownObject(string text, string typeName) : base(typeName)
    {
      mASAP2Text = text;
    }

    public override string GetBlobText(string prefix, uint significantDigitsForDouble, int indent)
    {
      return mASAP2Text;
    }

    public override IIfDataObject Clone()
    {
      return new IfDataUnknownObject(mASAP2Text, TypeName);
    }
  }
}
