/*
 * Renders a tree of IF_DATA instances as indented text in /begin ... /end block syntax, working as
 * a visitor. Instances receive the converter through Accept, and the Visit methods recurse by
 * calling Accept on child instances, all appending to one shared StringBuilder. Two pieces of
 * state carry across calls. mCurrentPrefix is the indentation written before each element;
 * composites deepen it, and every loop restores it after each child. mWithinTaggedUnionBlock lets
 * the next tagged element continue on a tagged union's line. Text reads the accumulated output;
 * the builder is never cleared, so each rendering needs a new converter.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  class IfDataStringConverter
  {
    /// <summary>
    /// Settings are fixed per converter: indentationSize spaces are added per nesting level, and
    /// significantDigitsForDouble becomes a G format string, so 12 gives "G12" for both float and
    /// double values.
    /// </summary>
    internal IfDataStringConverter(string prefix = "", int indentationSize = 0, uint significantDigitsForDouble = 12)
    {
      mIndentationSize = indentationSize;
      mCurrentPrefix = prefix;
      mWithinTaggedUnionBlock = false;
      mDoubleFormatter = string.Format("G{0}", significantDigitsForDouble);
      mFloatFormatter = string.Format("G{0}", significantDigitsForDouble);
      mString = new StringBuilder();
    }
    internal string Text
    {
      get { return mString.ToString(); }
    }
    
    /// <summary>
    /// Appends one scalar in text form. The boxed value must hold exactly the type that is unboxed
    /// for its node type (sbyte for Char, short for Int, int for Long and Enum), or the cast throws
    /// InvalidCastException. Signed integers are written in decimal, Char and unsigned values in
    /// hex with 0x, and container types write nothing.
    /// </summary>
    private void FormatSimpleType(ref StringBuilder str, ValueType ifDataValue, IAmlDefinition amlDefinition)
    {
      IAmlDefinition d = amlDefinition;
      switch (d.Type)
      {
        case AmlNodeType.Empty:
        case AmlNodeType.Struct:
        case AmlNodeType.TaggedStruct:
        case AmlNodeType.TaggedUnion:
          break;
        case AmlNodeType.Char:
          var c = (sbyte) ifDataValue;
          str.Append("0x");
          // A negative Char shows its two's-complement byte, so -1 is written as 0xFF.
          str.Append(c.ToString("X2"));
          break;
        case AmlNodeType.UChar:
          var cu = (byte)ifDataValue;
          str.Append("0x");
          str.Append(cu.ToString("X2"));
          break;
        case AmlNodeType.Int:
          var i = (short) ifDataValue;
          str.Append(i.ToString());
          break;
        case AmlNodeType.UInt:
          var iu = (ushort)ifDataValue;
          str.Append("0x");
          // Hex width is padded to whole bytes: 0x7 becomes 0x07 and 0x1F3 becomes 0x01F3.
          if (iu <= 0xFF)
          {
            str.Append(iu.ToString("X2"));
          }
          else
          {
            str.Append(iu.ToString("X4"));
          }
          break;
        case AmlNodeType.Long:
          var l = (int) ifDataValue;
          str.Append(l.ToString());
          break;
        case AmlNodeType.ULong:
          var lu = (uint)ifDataValue;
          str.Append("0x");
          // Digits grow in byte steps of 2, 4, 6 or 8, so 0x12345 is written as 0x012345.
          if (lu <= 0xFF)
          {
            str.Append(lu.ToString("X2"));
          }
          else if (lu <= 0xFFFF)
          {
            str.Append(lu.ToString("X4"));
          }
          else if (lu <= 0xFFFFFF)
          {
            str.Append(lu.ToString("X6"));
          }
          else
          {
            str.Append(lu.ToString("X8"));
          }
          break;
        case AmlNodeType.Int64:
          var ii = (long)ifDataValue;
          str.Append(ii.ToString());
          break;
        case AmlNodeType.UInt64:
          var l3 = (ulong)ifDataValue;
          str.Append("0x");
          // The same byte-step padding continues up to 16 digits; 0x123456789 needs five bytes and
          // is written as 0x0123456789.
          if (l3 <= 0xFF)
          {
            str.Append(l3.ToString("X2"));
          }
          else if (l3 <= 0xFFFF)
          {
            str.Append(l3.ToString("X4"));
          }
          else if (l3 <= 0xFFFFFF)
          {
            str.Append(l3.ToString("X6"));
          }
          else if (l3 <= 0xFFFFFFFF)
          {
            str.Append(l3.ToString("X8"));
          }
          else if (l3 <= 0xFFFFFFFFFF)
          {
            str.Append(l3.ToString("X10"));
          }
          else if (l3 <= 0xFFFFFFFFFFFF)
          {
            str.Append(l3.ToString("X12"));
          }
          else if (l3 <= 0xFFFFFFFFFFFFFF)
          {
            str.Append(l3.ToString("X14"));
          }
          else
          {
            str.Append(l3.ToString("X16"));
          }
          break;
        case AmlNodeType.Float:
          var f = (float) ifDataValue;
          // Invariant culture keeps '.' as the decimal separator whatever the machine's locale is.
          str.Append(f.ToString(mFloatFormatter, CultureInfo.InvariantCulture));
          break;
        case AmlNodeType.Double:
          var d3 = (double) ifDataValue;
          str.Append(d3.ToString(mDoubleFormatter, CultureInfo.InvariantCulture));
          break;
        // Prints the name of the first enumerator with a matching value. When the definition is
        // not an IAmlEnumeration or no entry matches, the number is printed in decimal, so 7 with
        // no matching entry gives "7".
        case AmlNodeType.Enum:
          var l2 = (int) ifDataValue;
          var etype = amlDefinition as IAmlEnumeration;
          var found = false;
          if (etype != null)
          {
            foreach (var enumerator in etype.EnumValues)
            {
              if (enumerator.Value == l2)
              {
                str.Append(enumerator.Name);
                found = true;
                break;
              }
            }
          }
          if (!found)
          {
            str.Append(l2.ToString());
          }
          break;
      }
    }
    internal void VisitArrayObject(IfDataArray ifDataObject)
    {
      VisitArrayObject(ifDataObject, true);
    }

    /// <summary>
    /// With useTag false, as when VisitListObject prints an array element inline, the tag and the
    /// block flag are both ignored and only the values follow the current prefix.
    /// </summary>
    private void VisitArrayObject(IfDataArray ifDataObject, bool useTag)
    {
      var tag = useTag ? ifDataObject.AmlDefintion.Tag : string.Empty;
      var prefix = mCurrentPrefix;
      bool twoLevelObject = useTag ? ifDataObject.AmlDefintion.Block : false;
      // A tagged element right after a tagged union's tag continues that line after one space
      // instead of the indentation, unless it opens its own block. The flag is cleared either way,
      // so later siblings get normal indentation.
      if (!String.IsNullOrEmpty(tag))
      {
        if (mWithinTaggedUnionBlock && !twoLevelObject)
        {
          prefix = " ";
        }
        mWithinTaggedUnionBlock = false;
      }
      switch (ifDataObject.AmlDefintion.Type)
      {
        case AmlNodeType.Empty:
          break;
        case AmlNodeType.Int:
        case AmlNodeType.Long:
        case AmlNodeType.UChar:
        case AmlNodeType.UInt:
        case AmlNodeType.ULong:
        case AmlNodeType.Float:
        case AmlNodeType.Double:
        case AmlNodeType.Enum:
        case AmlNodeType.Int64:
        case AmlNodeType.UInt64:
          {
            if (ifDataObject.AmlDefintion.Type == AmlNodeType.UChar)
            {
              //Will only happen if a split std_axis is parsed
              mString.Append(mCurrentPrefix);
            }
            // For tag T with values 1 and 2, block output reads prefix "/begin T", newline, prefix
            // plus one indent and "1 2", newline, prefix "/end T"; without the block flag it is
            // prefix "T 1 2".
            mString.Append(prefix);
            if (!String.IsNullOrEmpty(tag))
            {
              if (twoLevelObject)
              {
                mString.Append("/begin ");
              }
              mString.Append(tag);
              if (twoLevelObject)
              {
                mString.Append("\n");
                mString.Append(prefix);
                mString.Append(String.Empty.PadLeft(mIndentationSize));
              }
              else
              {
                mString.Append(" ");
              }
            }

            // The element count comes from the definition, and each element must be an
            // IfDataValue. Each value is formatted into a temporary builder because
            // FormatSimpleType takes its target by ref.
            for (int i = 0; i < ifDataObject.AmlDefintion.Count; i++)
            {
              var v = ifDataObject.GetAt(i) as IfDataValue;
              var str = new StringBuilder();
              FormatSimpleType(ref str, v.Value, v.AmlDefintion);
              mString.Append(str);
              if (i < ifDataObject.AmlDefintion.Count - 1)
              {
                mString.Append(" ");
              }
            }

            if (twoLevelObject && !String.IsNullOrEmpty(tag))
            {
              mString.Append("\n");
              mString.Append(prefix);
              mString.Append("/end ");
              mString.Append(tag);
            }

            break;
          }
        case AmlNodeType.Struct:
        case AmlNodeType.TaggedStruct:
        case AmlNodeType.TaggedUnion:
          {
            var currentPrefix = mCurrentPrefix;
            // Struct-like array elements each render themselves, one per line, and the prefix is
            // reset after every child because a child's visit can change it.
            for (int i = 0; i < ifDataObject.AmlDefintion.Count; i++)
            {
              var child = ifDataObject.GetAt(i) as IfDataInstance;
              if (child != null)
              {
                child.Accept(this);
              }
              if (i < ifDataObject.AmlDefintion.Count - 1)
              {
                mString.Append("\n");
              }
              mCurrentPrefix = currentPrefix;
            }
            break;
          }
      }
    }

    /// <summary>
    /// Writes a composite: its tag line, then each child one indent level deeper, then a closing
    /// /end line when the definition is a block.
    /// </summary>
    internal void VisitCompositeObject(IfDataComposition ifDataObject)
    {
      var tag = ifDataObject.AmlDefintion.Tag;
      bool twoLevelObject = ifDataObject.AmlDefintion.Block;
      var storedPrefix = mCurrentPrefix;
      if (!String.IsNullOrEmpty(tag))
      {
        // A non-block tagged composite placed right after a tagged union's tag continues that line
        // after a space.
        if (twoLevelObject || !mWithinTaggedUnionBlock)
        {
          mString.Append(mCurrentPrefix);
        }
        else
        {
          mString.Append(" ");
        }
        mWithinTaggedUnionBlock = false;
      }
      if (twoLevelObject)
      {
        mString.Append("/begin ");
      }
      if (!String.IsNullOrEmpty(tag))
      {
        mString.Append(tag);
        // A tagged union's tag gets no newline and no extra indent; the flag makes the selected
        // member's tag follow on the same line.
        if (ifDataObject is IfDataTaggedUnion)
        {
          mWithinTaggedUnionBlock = true;
        }
        else
        {
          mString.Append("\n");
          mCurrentPrefix += String.Empty.PadLeft(mIndentationSize);
        }
      }

      var currentPrefix = mCurrentPrefix;
      bool validPrefixForComposite = false;
      int count = ifDataObject.ChildCount;
      bool lastChildEmpty = false;

      // Whether a child wrote anything is detected by comparing the builder length before and
      // after its Accept. Newlines go only after children that produced text, and a newline a
      // child already wrote is not doubled.
      for (int i = 0; i < count; i++)
      {
        int strLength = mString.Length;
        var child = ifDataObject.ElementAt(i) as IfDataInstance;
        if (child != null)
        {
          child.Accept(this);
          bool hasEmptyPrefix = (mString.Length == strLength);
          validPrefixForComposite = validPrefixForComposite || !hasEmptyPrefix;
          if (i < count - 1 && !hasEmptyPrefix)
          {
            if (mString[mString.Length - 1] != '\n')
            {
              mString.Append("\n");
            }
          }
          else if (i == count - 1)
          {
            lastChildEmpty = hasEmptyPrefix;
          }
          mCurrentPrefix = currentPrefix;
        }
      }
      // When no child produced text, the newline written right after the tag is dropped, so the
      // element ends on its tag line. Tagged unions are excluded because they never wrote that
      // newline.
      if (!validPrefixForComposite && !String.IsNullOrEmpty(tag) && !(ifDataObject is IfDataTaggedUnion))
      {
        //Rollback added "\n" (and all spaces added with it).
        mString.Remove(mString.Length - 1, 1);
      }

      if (twoLevelObject)
      {
        // The closing line uses the prefix saved on entry, so /end lines up with /begin. A newline
        // is added first only when content precedes it and does not already end with one.
        if (validPrefixForComposite && !lastChildEmpty && mString[mString.Length - 1] != '\n')
        {
          mString.Append("\n");
        }
        mString.Append(storedPrefix);
        mString.Append("/end ");
        mString.Append(tag);
      }
      // Restoring the entry prefix undoes the indentation added for the children.
      mCurrentPrefix = storedPrefix;
    }

    /// <summary>
    /// Writes a repeated element. A definition Count above zero means each list element is an array
    /// or a string; otherwise each element is a single value. RepeatTag decides whether the tag is
    /// written once for the whole list or once per element.
    /// </summary>
    internal void VisitListObject(IfDataList ifDataObject)
    {
      var tag = ifDataObject.AmlDefintion.Tag;
      bool twoLevelObject = ifDataObject.AmlDefintion.Block;
      bool repeatTag = ifDataObject.AmlDefintion.RepeatTag;
      var storedPrefix = mCurrentPrefix;
      if (!string.IsNullOrEmpty(tag))
      {
        // storedPrefix serves only as the output prefix of the values branch below; here it
        // becomes a space so the values continue a tagged union's line.
        if (mWithinTaggedUnionBlock && !twoLevelObject)
        {
          storedPrefix = " ";
        }
        mWithinTaggedUnionBlock = false;
      }
      switch (ifDataObject.AmlDefintion.Type)
      {
        case AmlNodeType.Empty:
          break;
        case AmlNodeType.Char:
        case AmlNodeType.Int:
        case AmlNodeType.Long:
        case AmlNodeType.UChar:
        case AmlNodeType.UInt:
        case AmlNodeType.ULong:
        case AmlNodeType.Float:
        case AmlNodeType.Double:
        case AmlNodeType.Enum:
        case AmlNodeType.Int64:
        case AmlNodeType.UInt64:
          {
            if (ifDataObject.AmlDefintion.Count > 0)
            {
              //Array

              if (repeatTag)
              {
                //Save original prefix, might be changed during printing of children
                var currentPrefix = mCurrentPrefix;
                // With RepeatTag, each array element renders itself in full, tag included, on its
                // own line.
                var totalCount = ifDataObject.ListElements.Count();
                int index = 0;
                foreach (IfDataInstance element in ifDataObject.ListElements)
                {
                  element.Accept(this);
                  if (index < totalCount - 1)
                  {
                    mString.Append("\n");
                  }
                  index++;
                  mCurrentPrefix = currentPrefix;
                }
              }
              else
              {
                mString.Append(mCurrentPrefix);
                if (!String.IsNullOrEmpty(tag))
                {
                  if (twoLevelObject)
                  {
                    mString.Append("/begin ");
                  }
                  mString.Append(tag);
                  if (twoLevelObject)
                  {
                    mString.Append("\n");
                    mString.Append(mCurrentPrefix);
                    mString.Append(String.Empty.PadLeft(mIndentationSize));
                  }
                  else
                  {
                    mString.Append(" ");
                  }
                }

                //Save original prefix, might be changed during printing of children
                var currentPrefix = mCurrentPrefix;
                // All elements share one line: the first gets no prefix and each later one a
                // single space, because mCurrentPrefix is set to " " after each element. For
                // example, arrays [1 2] and [3 4] under tag T give "T 1 2 3 4".
                mCurrentPrefix = String.Empty;

                foreach (IfDataInstance element in ifDataObject.ListElements)
                {
                  var array = element as IfDataArray;
                  if (array != null)
                  {
                    VisitArrayObject(array, false);
                  }
                  else
                  {
                    var text = element as IfDataString;
                    if (text != null)
                    {
                      VisitStringObject(text, false);
                    }
                  }
                  mCurrentPrefix = " ";
                }

                //Restore prefix
                mCurrentPrefix = currentPrefix;
                if (twoLevelObject && !String.IsNullOrEmpty(tag))
                {
                  mString.Append("\n");
                  mString.Append(mCurrentPrefix);
                  mString.Append("/end ");
                  mString.Append(tag);
                }
              }
            }
            else
            {

              //Values
              if (!repeatTag)
              {
                // Without RepeatTag the tag is written once and the values follow on one line,
                // separated by spaces, as in "T 1 2 3".
                mString.Append(storedPrefix);
                if (!String.IsNullOrEmpty(tag))
                {
                  if (twoLevelObject)
                  {
                    mString.Append("/begin ");
                  }
                  mString.Append(tag);
                  if (twoLevelObject)
                  {
                    mString.Append("\n");
                    mString.Append(storedPrefix);
                    mString.Append(String.Empty.PadLeft(mIndentationSize));
                  }
                  else
                  {
                    mString.Append(" ");
                  }
                }
              }
              var totalCount = ifDataObject.ListElements.Count();
              int index = 0;
              foreach (IfDataInstance element in ifDataObject.ListElements)
              {
                var v = element as IfDataValue;
                if (v != null)
                {
                  var str = new StringBuilder();
                  FormatSimpleType(ref str, v.Value, v.AmlDefintion);
                  // With RepeatTag each value gets its own line carrying the prefix and the tag,
                  // so values 1 and 2 under tag T give "T 1", newline, "T 2".
                  if (repeatTag)
                  {
                    mString.Append(storedPrefix);
                    if (!String.IsNullOrEmpty(tag))
                    {
                      mString.Append(tag);
                      mString.Append(" ");
                    }
                  }
                  mString.Append(str);
                  if (index < totalCount - 1)
                  {
                    if (repeatTag)
                    {
                      mString.Append("\n");
                    }
                    else
                    {
                      mString.Append(" ");
                    }
                  }
                  index++;
                }
              }

              if (twoLevelObject && !String.IsNullOrEmpty(tag))
              {
                mString.Append("\n");
                mString.Append(storedPrefix);
                mString.Append("/end ");
                mString.Append(tag);
              }
            }
            break;
          }
        case AmlNodeType.Struct:
        case AmlNodeType.TaggedStruct:
        case AmlNodeType.TaggedUnion:
          {
            // Struct-like list elements each render themselves, one per line, and the prefix is
            // restored after each element because its visit may change it.
            var currentPrefix = mCurrentPrefix;
            int totalCount = ifDataObject.ListElements.Count();
            int index = 0;
            foreach (IfDataInstance element in ifDataObject.ListElements)
            {
              element.Accept(this);
              if (index < totalCount - 1)
              {
                mString.Append("\n");
              }
              index++;
              mCurrentPrefix = currentPrefix;
            }
            break;
          }
      }
    }

    /// <summary>
    /// Writes one value with its optional tag. For an Empty-type definition only the tag is
    /// written, with no trailing space.
    /// </summary>
    internal void VisitSimpleObject(IfDataValue ifDataObject)
    {
      var tag = ifDataObject.AmlDefintion.Tag;
      var prefix = mCurrentPrefix;
      bool twoLevelObject = ifDataObject.AmlDefintion.Block;
      if (!string.IsNullOrEmpty(tag))
      {
        if (mWithinTaggedUnionBlock && !twoLevelObject)
        {
          prefix = " ";
        }
        mWithinTaggedUnionBlock = false;
      }
      mString.Append(prefix);

      if (!String.IsNullOrEmpty(tag))
      {
        if (twoLevelObject)
        {
          mString.Append("/begin ");
        }
        mString.Append(tag);
        if (twoLevelObject)
        {
          mString.Append("\n");
          mString.Append(prefix);
          mString.Append(String.Empty.PadLeft(mIndentationSize));
        }
        else if(ifDataObject.AmlDefintion.Type != AmlNodeType.Empty)
        {
          mString.Append(" ");
        }
      }
      switch (ifDataObject.AmlDefintion.Type)
      {
        case AmlNodeType.Empty:
        case AmlNodeType.Struct:
        case AmlNodeType.TaggedStruct:
        case AmlNodeType.TaggedUnion:
          break;
        case AmlNodeType.Char:
        case AmlNodeType.Int:
        case AmlNodeType.Long:
        case AmlNodeType.UChar:
        case AmlNodeType.UInt:
        case AmlNodeType.ULong:
        case AmlNodeType.Float:
        case AmlNodeType.Double:
        case AmlNodeType.Enum:
        case AmlNodeType.Int64:
        case AmlNodeType.UInt64:
          // Here the value is formatted straight into the shared builder rather than through a
          // temporary one.
          FormatSimpleType(ref mString, ifDataObject.Value, ifDataObject.AmlDefintion);
          break;
      }
      if (twoLevelObject && !String.IsNullOrEmpty(tag))
      {
        mString.Append("\n");
        mString.Append(prefix);
        mString.Append("/end ");
        mString.Append(tag);
      }
    }

    /// <summary>
    /// Writes the instance's Text between double quotes as it stands, after the optional tag.
    /// useTag false, used for strings inside a list, writes only the quoted text after the current
    /// prefix.
    /// </summary>
    internal void VisitStringObject(IfDataString ifDataObject, bool useTag)
    {
      var tag = useTag ? ifDataObject.AmlDefintion.Tag : string.Empty;
      var prefix = mCurrentPrefix;
      bool twoLevelObject = useTag && ifDataObject.AmlDefintion.Block;
      if (!String.IsNullOrEmpty(tag))
      {
        if (mWithinTaggedUnionBlock && !twoLevelObject)
        {
          prefix = " ";
        }
        mWithinTaggedUnionBlock = false;
      }
      mString.Append(prefix);

      if (!String.IsNullOrEmpty(tag))
      {
        if (twoLevelObject)
        {
          mString.Append("/begin ");
        }
        mString.Append(tag);
        if (twoLevelObject)
        {
          mString.Append("\n");
          mString.Append(prefix);
          mString.Append(String.Empty.PadLeft(mIndentationSize));
        }
        else
        {
          mString.Append(" ");
        }
      }
      mString.Append("\"");
      mString.Append(ifDataObject.Text);
      mString.Append("\"");
      if (twoLevelObject && !String.IsNullOrEmpty(tag))
      {
        mString.Append("\n");
        mString.Append(prefix);
        mString.Append("/end ");
        mString.Append(tag);
      }
    }
    /// <summary>
    /// G format strings built in the constructor from the significant-digit setting.
    /// </summary>
    private readonly string mDoubleFormatter;
    private readonly string mFloatFormatter;
    /// <summary>
    /// Spaces added per nesting level, both to the prefix and to indent the contents of a block.
    /// </summary>
    private readonly int mIndentationSize;
    private StringBuilder mString;
    /// <summary>
    /// Indentation written before the next element; composites lengthen it for their children, and
    /// loops restore it after each child.
    /// </summary>
    private String mCurrentPrefix;
    /// <summary>
    /// True from the moment a tagged union's tag is written until the next tagged element consumes
    /// it and continues on the same line.
    /// </summary>
    private bool mWithinTaggedUnionBlock;
  }
}
