using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class VAnnotations : IAnnotations
    {
        private readonly List<Annotation> mAnnotations;

        internal VAnnotations()
        {
            mAnnotations = new List<Annotation>();
        }

        /// <summary>
        /// Enumerates all annotations of this annotation collection.
        /// </summary>
        public IEnumerable<IAnnotation> Annotations => mAnnotations.Cast<IAnnotation>();

        /// <summary>
        /// Compares the annotations to an other instance.
        /// </summary>
        /// <param name="annotations">The annotations to be compared with.</param>
        /// <returns>true, if the contents of both instances are the same; otherwise false.</returns>
        public bool IsEqual(VAnnotations annotations)
        {
            // With a null argument the right side is a null int?, which never equals Count, so the
            // result is false.
            if (mAnnotations.Count != annotations?.mAnnotations.Count)
            {
                return false;
            }

            // Order-sensitive: the same annotations in a different order compare unequal.
            for (int i = 0; i < mAnnotations.Count; ++i)
            {
                if (!mAnnotations[i].IsEqual(annotations.mAnnotations[i]))
                {
                    return false;
                }
            }

            return true;
        }

        internal ushort GetMinimalAsap2Version()
        {
            // 140 is the floor, so an empty collection returns 140. With annotations needing 150
            // and 161 the result is 161.
            ushort minVersion = 140;
            foreach (var annotation in mAnnotations)
            {
                minVersion = Math.Max(minVersion, annotation.GetMinimalAsap2Version());
            }

            return minVersion;
        }

        internal void Add(Annotation annotation)
        {
            // Null is ignored here, unlike in AddAnnotation.
            if (annotation != null)
            {
                mAnnotations.Add(annotation);
            }
        }

        /// <summary>
        /// Removes an existing annotation from the list of annotations.
        /// </summary>
        /// <param name="annotation">The annotation to be removed form the list.</param>
        /// <returns>true, if removal was successful; otherwise false.</returns>
        public bool RemoveAnnotation(IAnnotation annotation)
        {
            // Removes only the first matching instance and returns false when it is not in the
            // list.
            return mAnnotations.Remove(annotation as Annotation);
        }

        /// <summary>
        /// Creates a new annotation.
        /// </summary>
        /// <param name="label">The label of the new annotation.</param>
        /// <param name="origin">The origin of the new annotation.</param>
        /// <returns>The newly created annotation.</returns>
        public IAnnotation CreateAnnotation(string label, string origin)
        {
            var newAnnotation = new Annotation(label, origin);
            mAnnotations.Add(newAnnotation);
            return newAnnotation;
        }

        /// <summary>
        /// Adds an annotation to this annotation collection.
        /// </summary>
        public void AddAnnotation(IAnnotation annotation)
        {
            mAnnotations.Add(annotation as Annotation);
        }

        /// <summary>
        /// Removes all annotations from this annotation collection.
        /// </summary>
        public void RemoveAnnotations()
        {
            mAnnotations.Clear();
        }
    }
}
