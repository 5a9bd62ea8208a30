/*
 * Base for IF_DATA instance nodes that are tied to an AML definition: it supplies the tag, text
 * rendering through IfDataStringConverter, and leaf defaults that report no child elements.
 * ToString creates a converter and passes it to Accept. The base Accept writes nothing, so only
 * types that override Accept produce text.
 */
using System;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  internal class IfDataInstance : IIfDataInstance
  {
    internal IfDataInstance(IAmlDefinition amlDefinition)
    {
      AmlDefintion = amlDefinition;
    }
    #region IIfDataInstance Members
    public string Tag
    {
      // Without a definition the tag is the empty string, not null.
      get { return AmlDefintion==null ? string.Empty : AmlDefintion.Tag; }
    }
    public IAmlDefinition AmlDefintion { get; }

    public string ToString(string prefix, int indentSize, uint significantDigitsForDouble)
    {
      var ifDataStringConverter = new IfDataStringConverter(prefix, indentSize, significantDigitsForDouble);
      Accept(ifDataStringConverter);
      return ifDataStringConverter.Text;
    }

    public virtual bool HasElement(string tag)
    {
      return false;
    }

    public virtual IIfDataInstance ElementAt(string path)
    {
      return null;
    }

    public virtual IIfDataInstance ElementAt(int position)
    {
      return null;
    }

    public virtual IIfDataInstance FindChild(string tag)
    {
      if (String.IsNullOrEmpty(tag))
      {
        return null;
      }
      // A leaf can only find itself: it returns itself when its own tag matches, as decided by
      // Comparison.AreEqual.
      if (Comparison.AreEqual(AmlDefintion.Tag, tag))
      {
        return this;
      }
      return null;
    }
    #endregion
    internal virtual void Accept(IfDataStringConverter stringConverter)
    {
    }
    public virtual IIfDataInstance Clone()
    {
      return null;
    }
  }
}
