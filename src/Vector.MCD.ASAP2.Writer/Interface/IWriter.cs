namespace Vector.MCD.ASAP2.Writer.Interface
{
	using System.Collections.Generic;
	using System.Threading;

	using DataModel.Interface;

	/// <summary>
	/// Writes an ASAP2 file from an internally stored database at specified destination.
	/// For the ASAP2 a path where you want to save the new file is needed.
	/// </summary>
	/// <remarks>
	/// Standard usage of this library would be
	/// <list type="number">
	/// <item>Read Asap2 file</item>
	/// <item>Make some changes to database</item>
	/// <item>Write new database to Asap2 file</item>
	/// </list>
	/// </remarks>
	public interface IWriter
	{
		#region Properties

		/// <summary>
		/// Settings for the writer
		/// </summary>
		WriterSettings Settings { get; set; }

		/// <summary>
		/// Sets the demo flag. When set to true the writer only writes the first fifty type definitions and variables
		/// </summary>
		bool DemoVersion { set; }

        /// <summary>
		/// When false, the writer does not add user comments from e.g. the reader.
		/// </summary>
        bool PreserveGlobalUserComments { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Writes the ASAP2 file
		/// </summary>
		/// <param name="database">database object whose database elements will be created</param>
		/// <param name="destinationPath">Path of destination file</param>
		/// <param name="fragment">Exports a file fragment (header+tail config is omitted)</param>
		/// <param name="createdBy">a string representing the creator of this export (e.g. program name, version, company name...)</param>
		/// <param name="usePartialDatabases">
		/// Set this flag to true to write databases as parts. Write only the lead file when set to false.
		/// </param>
		/// <param name="partialDatabaseIndex">
		/// When set to -1 all database elements are written. When set to 0 only database elements are written which index is 0 
		/// (main file including other files). Set to index number X to write only database elements with index X.
		/// </param>
		/// <param name="header">
		/// These header/format comments will be placed at beginning of the ASAP2 file
		/// </param>
		/// <returns>True if successful, false otherwise</returns>
		bool Write(IDatabase database, string destinationPath, bool fragment, string createdBy, bool usePartialDatabases, int partialDatabaseIndex = -1, string header = null);

		/// <summary>
		/// Writes the ASAP2 file according to the export items
		/// </summary>
		/// <param name="database">database object whose database elements will be created</param>
		/// <param name="exportItems">List of items which should be written. All items which are referenced will also be written</param>
		/// <param name="destinationPath">Path of destination file</param>
		/// <param name="fragment">Exports a file fragment (header+tail config is omitted)</param>
		/// <param name="createdBy">a string representing the creator of this export (e.g. program name, version, company name...)</param>
		/// <param name="usePartialDatabases">
		/// Set this flag to true to write databases as parts. Write only the lead file when set to false.
		/// </param>
		/// <param name="partialDatabaseIndex">
		/// When set to -1 all database elements are written. When set to 0 only database elements are written which index is 0 
		/// (main file including other files). Set to index number X to write only database elements with index X.
		/// </param>
		/// <param name="header">
		/// These header/format comments will be placed at beginning of the ASAP2 file
		/// </param>
		/// <returns>True if successful, false otherwise</returns>
		bool Write(IDatabase database, IEnumerable<INamedBaseItem> exportItems, string destinationPath, bool fragment, string createdBy, bool usePartialDatabases, int partialDatabaseIndex = -1, string header = null);

		/// <summary>
		/// cancellation token to be set (and thrown if cancelled) by the Write() method. 
		/// If no cancellation token is wanted, pass CancellationToken.None.
		/// </summary>
		CancellationToken CancellationToken { get; set; }


		#endregion Methods
	}
}
