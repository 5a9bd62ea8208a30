using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
	/// <summary>
	/// Implementation of interface ANNOTATION
	/// </summary>
	internal class Annotation : IAnnotation
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="label">the label property</param>
		/// <param name="origin">the origin property</param>
		internal Annotation(string label, string origin)
		{
			Label = label;
			Origin = origin;
			mText = new List<string>();
		}

		/// <summary>
		/// Get the minimal ASAP2 version this Annotation requires
		/// </summary>
		/// <returns>the minimal ASAP2 version</returns>
		internal ushort GetMinimalAsap2Version()
		{
			// Any label, origin or text line over 255 characters needs ASAP2 version 171;
			// otherwise 140 is enough. Null strings count as short.
			if (Label?.Length > 255 || Origin?.Length > 255 || mText.Any(text => text?.Length > 255))
			{
				return 171;
			}

			return 140;
		}

		/// <summary>
		/// Check whether two annotations are equal
		/// </summary>
		/// <param name="annotation">annotation to compare against</param>
		/// <returns>whether the annotations are equal</returns>
		internal bool IsEqual(Annotation annotation)
		{
			if (annotation == null)
			{
				return false;
			}

			if (!Comparison.AreEqual(Label, annotation.Label))
			{
				return false;
			}

			if (!Comparison.AreEqual(Origin, annotation.Origin))
			{
				return false;
			}

			// Lines are compared in order, so the same lines in a different order are not equal.
			if (mText.Count != annotation.mText.Count)
			{
				return false;
			}

			for (int index = 0; index < mText.Count; index++)
			{
				if (!Comparison.AreEqual(mText[index], annotation.mText[index]))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Label property
		/// </summary>
		public string Label { get; set; }

		/// <summary>
		/// Origin property
		/// </summary>
		public string Origin { get; set; }

		/// <summary>
		/// Returns the live list, not a copy, so later AddText calls show through it, and calling
		/// AddText while it is being enumerated throws.
		/// </summary>
		public IEnumerable<string> TextLines
		{
			get { return mText; }
		}

		/// <summary>
		/// The multi line text (as concatenated strings)
		/// </summary>
        public string MultiLineText
        {
            get
            {
                string concatenated = string.Empty;
                foreach (string line in mText)
                {
                    if (concatenated.Length > 0)
                    {
                        concatenated += "\r\n";
                    }
                    concatenated += line;
                }

                return concatenated;
            }
            set
            {
                // StringSplitOptions.None keeps empty lines, so "a\r\n" gives "a" and "". A lone
                // "\n" is not a separator.
                string[] newLines = value.Split(new[] { "\r\n" }, System.StringSplitOptions.None);

                // The setter replaces every existing line rather than appending.
                mText.Clear();
                foreach (string line in newLines)
                {
                    mText.Add(line);
                }
            }
        }

		/// <summary>
		/// Create a full copy
		/// </summary>
		/// <returns>full copy of this</returns>
		public IAnnotation Clone()
		{
			// The copy gets its own list and its own lines, so editing it does not affect this
			// annotation.
			Annotation copy = new Annotation(Label, Origin);

			foreach (string line in TextLines)
			{
				copy.AddText(line);
			}

			return copy;
		}

		/// <summary>
		/// Add a line of text 
		/// </summary>
		/// <param name="text">the line to add</param>
		public void AddText(string text)
		{
			mText.Add(text);
		}

		#region Members

		private readonly List<string> mText;
		#endregion
	}
}
