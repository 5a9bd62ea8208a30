/*
 * Abstract base for IF_DATA objects that carry a type name; derived types must supply Clone and
 * GetBlobText. The address, symbol-link and display hooks default to doing nothing or returning
 * false, and IfDataInstance defaults to null. Callers must therefore treat false or null as
 * meaning the object does not support the operation.
 */
using System;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  abstract class IfDataObject : IIfDataObject
  {

    protected IfDataObject(string typeName)
    {
      TypeName = typeName;
    }

    public string TypeName { get; }

    #region IIfDataObject Members

    public virtual IIfDataInstance IfDataInstance
    {
      get { return null; }
    }

    public virtual bool GetAddress(ref uint address)
    {
      return false;
    }

    internal virtual bool GetAddress(ref uint address, ref int offset, ref String symbolName, Module module,
      IVariable variable)
    {
      return false;
    }

    internal virtual void GetSymbolLink(ref string symbolName, ref int offset, Module module, Variable variable)
    {
    }

    internal virtual bool HasElement(string tag)
    {
      return false;
    }

    /// <summary>
    /// Two objects count as equal when their texts match under Comparison.AreEqual, each rendered
    /// with an empty prefix, 12 significant digits and indent 0; a null argument is never equal.
    /// </summary>
    internal bool IsEqual(IfDataObject ifDataObject)
    {
      if (ifDataObject == null)
      {
        return false;
      }
      if (!Comparison.AreEqual(GetBlobText(String.Empty, 12, 0), ifDataObject.GetBlobText(String.Empty, 12, 0)))
      {
        return false;
      }
      return true;
    }

    internal virtual void SetAddress(uint address, Module module, Variable variable)
    {
    }

    internal virtual bool SetDefaultDisplayProperties(uint color, double displayMin, double displayMax, Module module,
      Variable variable)
    {
      return false;
    }

    internal virtual bool SetSymbolLink(string symbolName, int offset, Module module, Variable variable)
    {
      return false;
    }

    public abstract IIfDataObject Clone();
    public abstract String GetBlobText(string prefix, uint significantDigitsForDouble, int indent);
    #endregion
  }
}
