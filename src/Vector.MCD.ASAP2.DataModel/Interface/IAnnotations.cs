/*
 * Holds a list of annotations: create one from a label and origin, add or remove a single one, or
 * clear them all.
 */
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IAnnotations
  {
    IEnumerable<IAnnotation> Annotations { get; }
    IAnnotation CreateAnnotation(string label, string origin);
    void AddAnnotation(IAnnotation annotation);
    bool RemoveAnnotation(IAnnotation annotation);
    void RemoveAnnotations();
  }
}
