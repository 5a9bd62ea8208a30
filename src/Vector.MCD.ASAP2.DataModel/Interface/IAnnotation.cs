using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// An annotation has a label, an origin and text. The text is readable both as one MultiLineText
  /// string and as separate TextLines.
  /// </summary>
  public interface IAnnotation
  {
    /// <summary>
    /// Gets or sets the Label
    /// </summary>
    string Label { get; set; }

    /// <summary>
    /// Gets or sets the Origin
    /// </summary>
    string Origin { get; set; }

    /// <summary>
    /// Gets or sets the MultiLineText
    /// </summary>
    string MultiLineText { get; set; }

    /// <summary>
    /// Returns all lines of the multi-line text
    /// </summary>
    IEnumerable<string> TextLines { get; }

    /// <summary>
    /// This method adds the specified text to the annotation.
    /// </summary>
    /// <param name="text"></param>
    void AddText(string text);

    IAnnotation Clone();
  }
}
