namespace Vector.MCD.ASAP2.Writer.Interface
{
	/// <summary>
	/// Contains error codes
	/// </summary>
	public enum ErrorCode
	{
		/// <summary>The file specified in ErrorMessage could not be opened </summary>
		CannotOpenFile = 1,

		/// <summary>
		/// the object specified in ErrorMessage could not be written. Additional information may be reported with an
		/// CannotWriteAttribute warning
		/// </summary>
		CannotWriteObject,

		/// <summary>an attribute of an object could not be written and will be omitted from file</summary>
		CannotWriteAttribute,

		/// <summary>an internal error occured (details should be reported in ErrorMessage)</summary>
		InternalError
	}

}
