namespace Vector.MCD.ASAP2.Writer.Internal
{
	#region Using Directives
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Threading;

	using Vector.MCD.ASAP2.DataModel.Interface;
	using Vector.MCD.ASAP2.Writer.Interface;
	using ErrorCode = Vector.MCD.ASAP2.Writer.Interface.ErrorCode;
	#endregion

	/// <summary>
	/// Writes an ASAP2 file from an internally stored database at specified destination.
	/// </summary>
	/// <remarks>
	/// Standard usage of this library would be
	/// <list type="number">
	/// <item>Read Asap2 file</item>
	/// <item>Make some changes to database</item>
	/// <item>Write new database to Asap2 file</item>
	/// </list>
	/// </remarks>
	class Writer : IWriter
	{
		#region Private Fields

		readonly IInformation mInformationHandler;

		/// <summary>
		/// Handles callbacks for cancel/feedback/warning/error/notification.
		/// </summary>
		readonly NotificationHandler mNotificationHandler;

		// object lists used to sort the items before they are exported
		List<IConversionMethod> mConversionMethods;
		List<IConversionTable> mConversionTables;
		List<IVariantCriterion> mCriterions;

		/// <summary>
		/// Manages a list of objects (named objects) that shall be exported.
		/// </summary>
		HashSet<INamedBaseItem> mExportItems;
		FormatWriter mFormatWriter;
		VersionCheck mVersionCheck;

		List<IFrame> mFrames;
		List<IFunction> mFunctions;
		List<IGroup> mGroups;

		/// <summary>
		/// Holds index of a predefined partial database to write. -1 = write all partial databases.
		/// In case that partial databases are used: 0 = main file, >0 partial databases.
		/// </summary>
		int mPartialDatabaseIndex;

		/// <summary>
		/// List containing the partial databases.
		/// </summary>
		List<PartialDatabase> mPartialDatabases;

		List<IRecordLayout> mRecordLayouts;
		List<ITransformer> mTransformers;
		List<ITypedef> mTypeDefinitions;
		List<IUnit> mUnits;
		List<IUserRights> mUserRights;
		List<IVariantCharacteristic> mVarCharacteristics;
		List<IVariable> mVariables;

		#endregion Private Fields

		#region Properties

		/// <summary>
		/// cancellation token to be set (and thrown if cancelled) by the Write() method. 
		/// If no cancellation token is wanted, pass CancellationToken.None.
		/// </summary>
		public CancellationToken CancellationToken
		{
			get { return mNotificationHandler.CancellationToken; }
			set { mNotificationHandler.CancellationToken = value; }
		} 

		/// <summary>
		/// Settings for the writer
		/// </summary>
		public WriterSettings Settings { get; set; }

        public bool PreserveGlobalUserComments { get; set; }

		/// <summary>
		/// if it is set to true, the writer only writes the first fifty type definitions and variables
		/// </summary>
		public bool DemoVersion { get; set; }
		#endregion Properties

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Writer"/> class
		/// </summary>
		/// <param name="informationHandler">callback interface for warnings/errors/notifications</param>
		public Writer(IInformation informationHandler)
		{
			mInformationHandler = informationHandler;
			mNotificationHandler = new NotificationHandler(informationHandler);
			Settings = new WriterSettings();
			DemoVersion = false;
			// -1 selects all partial databases until a Write call sets the index.
			mPartialDatabaseIndex = -1;
            PreserveGlobalUserComments = false;
			mVersionCheck = null;
			mFormatWriter = null;
		}

		#endregion Constructor

		#region Public Methods

		/// <summary>
		/// Writes the internally stored database to the specified file.
		/// </summary>
		/// <param name="database">database object whose database elements will be created</param>
		/// <param name="destinationPath">Path of destination file</param>
		/// <param name="fragment">Exports a file fragment (header+tail config is omitted)</param>
		/// <param name="createdBy">a string representing the creator of this export (e.g. program name, version, company name...)</param>
		/// <param name="usePartialDatabases">
		/// Set this flag to true to write databases as parts. Throw exceptions on duplicated elements if flag is false.
		/// </param>
		/// <param name="partialDatabaseIndex">
		/// When set to -1 all database elements are written. When set to 0 only database elements are written which index is 0 
		/// (main file including other files). Set to index number X to write only database elements with index X.
		/// </param>
		/// <param name="header">
		/// These header/format comments will be placed at beginning of the ASAP2 file
		/// </param>
		/// <returns>True if successful, false otherwise</returns>
		public bool Write(IDatabase database, string destinationPath, bool fragment, string createdBy, bool usePartialDatabases, int partialDatabaseIndex = -1, string header = null)
		{
			// Clears any export list so every object passes ObjectMustBeWritten.
			mExportItems = null;

			return WriteInternal(database, destinationPath, fragment, createdBy, usePartialDatabases, partialDatabaseIndex, header);
		}

		/// <summary>
		/// Writes all the given items to ASAP2
		/// </summary>
		/// <param name="database">database object whose database elements will be created</param>
		/// <param name="exportItems">List of items which should be written. All items which are referenced will also be written
		/// in order to maintain the ASAP2.0 structure</param>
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
		/// <returns>True if successful</returns>
		public bool Write(IDatabase database, IEnumerable<INamedBaseItem> exportItems, string destinationPath, bool fragment, string createdBy, bool usePartialDatabases, int partialDatabaseIndex = -1, string header = null)
		{
			// A set drops duplicate export items and gives fast lookups in ObjectMustBeWritten.
			mExportItems = new HashSet<INamedBaseItem>();

			foreach (var item in exportItems)
			{
				mExportItems.Add(item);
			}

			var result = WriteInternal(database, destinationPath, fragment, createdBy, usePartialDatabases, partialDatabaseIndex, header);
			// Cleared after use so a later call is not filtered by this list.
			mExportItems = null;
			return result;
		}

		#endregion Public Methods

		#region Internal Methods

		internal void WriteVariable(StreamWriter sw, IVariable variable, IModule module)
		{
			IInstance instance;
			// An instance is written as INSTANCE whatever its VariableType says, so this check
			// must come before the switch.
			if ((instance = variable as IInstance) != null)
			{
				mFormatWriter.WriteInstance(sw, instance, module);
				return;
			}

			// A VariableType not listed here writes nothing.
			switch (variable.VariableType)
			{
				case VariableType.Measurement:
					mFormatWriter.WriteMeasurement(sw, variable as IMeasurement, module);
					break;

				case VariableType.Parameter:
				case VariableType.Curve:
				case VariableType.Map:
				case VariableType.Cuboid:
				case VariableType.Cube4:
				case VariableType.Cube5:
				case VariableType.ValueBlock:
				case VariableType.Ascii:
					mFormatWriter.WriteCharacteristic(sw, variable as ICharacteristic, module);
					break;

				case VariableType.Axis:
					mFormatWriter.WriteAxisPts(sw, variable as IAxisPts, module);
					break;

				case VariableType.Blob:
					mFormatWriter.WriteBlob(sw, variable as IBlob, module);
					break;
			}
		}

		#endregion Internal Methods

		#region Private Methods


		/// <summary>
		/// Closes all output files of partial databases
		/// </summary>
		void ClosePartialDatabaseFiles()
		{
			foreach (PartialDatabase pDb in mPartialDatabases)
			{
				// is this partial database going to be written?
				if (mPartialDatabaseIndex < 0 || pDb.Index == mPartialDatabaseIndex)
				{
					// Parts not selected for writing were never opened and have no writer.
					if (pDb.StreamWriter != null)
					{
						pDb.StreamWriter.Flush();
						pDb.CloseFile(true);
					}
				}
			}
		}

		/// <summary>
		/// Create partial databases.
		/// Appends the return value of the function to a list of partial databases.
		/// </summary>
		/// <param name="db">database to be attached to the partial database</param>
		/// <param name="usePartialDatabases">output to partial databases</param>
		/// <param name="partialDatabaseIndex">
		/// When set to -1 all database elements are written. When set to 0 only database elements are written which index is 0 
		/// (main file including other files). Set to index number X to write only database elements with index X.
		/// </param>
		void CreatePartialDatabases(IDatabase db, bool usePartialDatabases, int partialDatabaseIndex)
		{
			// ok, now create the PartialDatabases objects
			mPartialDatabaseIndex = partialDatabaseIndex;
			mPartialDatabases = new List<PartialDatabase>();
			if (usePartialDatabases)
			{
				foreach (var dbElem in db.PartialDatabases)
				{
					// Index 0 is the main file itself, so it gets no PartialDatabase entry.
					if (dbElem.Index > 0)
						mPartialDatabases.Add(new PartialDatabase(dbElem, mNotificationHandler, Settings));
				}
			}
		}

		/// <summary>
		/// Gets destination TextWriter
		/// </summary>
		/// <param name="index">
		/// index given in database
		/// index = 0: the object will be stored in main file
		/// index > 0: the object will be stored in referenced file
		/// </param>
		/// <param name="mainFile">default stream writer</param>
		/// <returns>stream where object should be written to</returns>
		StreamWriter GetDestinationFile(int index, StreamWriter mainFile)
		{
			StreamWriter sw = mainFile;
			// Partial databases sit at position index - 1 because only Index > 0 is added to the
			// list, so the list must hold Index 1, 2, … in that order. For example, index 3 reads
			// mPartialDatabases[2]. Index 0, an index past the list, or a part whose file was not
			// opened falls back to the main file.
			if (index > 0 && mPartialDatabases.Count > 0 && index - 1 < mPartialDatabases.Count)
			{
				sw = mPartialDatabases[index - 1].StreamWriter ?? mainFile;
			}

			return sw;
		}

		/// <summary>
		/// Creates sortable list of ASAP2 elements
		/// </summary>
		/// <param name="module">The module</param>
		/// <returns>count of items collected</returns>
		int GetObjectLists(IModule module)
		{
			// Each list is filtered by the selected partial index and the export list, then sorted
			// so the output order does not depend on the module's order.
			mTypeDefinitions = module.Typedefs.Where(ObjectMustBeWritten).ToList();
			mVariables = module.Variables.Where(ObjectMustBeWritten).ToList();
			mConversionMethods = module.ConversionMethods.Where(ObjectMustBeWritten).ToList();
			mConversionTables = module.ConversionTables.Where(ObjectMustBeWritten).ToList();
			mRecordLayouts = module.RecordLayouts.Where(ObjectMustBeWritten).ToList();
			mGroups = module.Groups.Where(ObjectMustBeWritten).ToList();
			mFunctions = module.Functions.Where(ObjectMustBeWritten).ToList();
			mFrames = module.Frames.Where(ObjectMustBeWritten).ToList();
			mUserRights = module.UserRights.Where(ObjectMustBeWritten).ToList();
			mUnits = module.Units.Where(ObjectMustBeWritten).ToList();
			mTransformers = module.Transformers.Where(ObjectMustBeWritten).ToList();
			mCriterions = module.VariantCriterions.Where(ObjectMustBeWritten).ToList();
			// Variant characteristics are filtered by the variable they belong to, not by
			// themselves.
			mVarCharacteristics = module.VariantCharacteristics.Where(item => ObjectMustBeWritten(item.Variable)).ToList();

			// when demoversion flag is set to true, only the first fifty objects of a certain type are written
			// record layouts will automatically follow when referenced
			if (DemoVersion)
			{
				// Take runs before Sort, so demo mode keeps the first fifty in module order, not
				// the first fifty by sort order.
				mTypeDefinitions = mTypeDefinitions.Take(50).ToList();
				mVariables = mVariables.Take(50).ToList();
			}

			mTypeDefinitions.Sort();
			mVariables.Sort();
			mConversionMethods.Sort();
			mConversionTables.Sort();
			mRecordLayouts.Sort();
			mGroups.Sort();
			mFunctions.Sort();
			mFrames.Sort();
			mUserRights.Sort();
			mUnits.Sort();
			mTransformers.Sort();
			mCriterions.Sort();
			mVarCharacteristics.Sort();

			// Variant criterions and variant characteristics are left out of the total because
			// their loops never call UpdateProgress. Conversion methods, tables and record layouts
			// skipped by ExportOnlyReferenced are still counted, since they step the progress
			// anyway.
			return 0 +
				mTypeDefinitions.Count +
				mVariables.Count +
				mConversionMethods.Count +
				mConversionTables.Count +
				mRecordLayouts.Count +
				mGroups.Count +
				mFunctions.Count +
				mFrames.Count +
				mUserRights.Count +
				mUnits.Count +
				mTransformers.Count;
		}

        /// <summary>
        /// Checks to see if the given item should be written out to the ASAP2 file
        /// </summary>
        /// <param name="item">Item to be compared. Can be null</param>
        /// <returns>True if the object is a candidate for exporting</returns>
        bool ObjectMustBeWritten(INamedBaseItem item)
        {
            // first check whether this object has a certain partial database index
            if (mPartialDatabaseIndex >= 0 && item?.PartialDatabaseIndex != mPartialDatabaseIndex)
                return false;

            var folder = item as IFolder;
            if (folder != null)
            {
                // Empty folders are dropped only when OmitEmptyGroups is set. Emptiness is judged
                // with the OmitInvalidReferencesInFolders setting.
                if (Settings.OmitEmptyGroups && folder.IsEmpty(Settings.OmitInvalidReferencesInFolders))
                    return false;
            }

            // for the rest, check for a given export list first
            if (mExportItems == null)
                return true;

            // Membership uses the equality of the items passed to Write, so the caller must pass
            // the same instances the module holds or items that compare equal to them.
            return item != null && mExportItems.Contains(item);
        }

        /// <summary>
        /// Opens a file for partial database
        /// </summary>
        void OpenPartialDatabaseFiles()
		{
			if (mPartialDatabases.Count <= 0)
				return;

			foreach (var pDb in mPartialDatabases.Where(pDb => mPartialDatabaseIndex < 0 || pDb.Index == mPartialDatabaseIndex))
			{
				pDb.OpenFileForWrite();
			}
		}

		/// <summary>
		/// This method does the final writing of a specified database
		/// </summary>
		/// <param name="database">database object whose elements will be written</param>
		/// <param name="destinationPath">destination file path</param>
		/// <param name="fragment">is fragment</param>
		/// <param name="createdBy">as it says...</param>
		/// <param name="usePartialDatabases">
		/// Set this flag to true to write databases as parts. Throw exceptions on duplicated elements if flag is false.
		/// </param>
		/// <param name="partialDatabaseIndex">
		/// When set to -1 all database elements are written. When set to 0 only database elements are written which index is 0 
		/// (main file including other files). Set to index number X to write only database elements with index X.
		/// </param>
		/// <param name="header">
		/// These header/format comments will be placed at beginning of the ASAP2 file
		/// </param>
		/// <returns>true if success</returns>
		bool WriteInternal(IDatabase database, string destinationPath, bool fragment, string createdBy, bool usePartialDatabases, int partialDatabaseIndex = -1, string header = null)
		{
			// Recreated on every write so the current Settings are used.
			mVersionCheck = new VersionCheck(Settings, mNotificationHandler);
			mFormatWriter = new FormatWriter(Settings, mVersionCheck, mInformationHandler, mNotificationHandler);

			// prepare portions for possible partial databases
			CreatePartialDatabases(database, usePartialDatabases, partialDatabaseIndex);

			try
			{
                // false truncates an existing file instead of appending to it.
                using (var sw = new StreamWriter(destinationPath, false, Settings.GetEncoding()))
				{
                    string createdByFormat = null;
                    if (createdBy != null)
					{
                        createdByFormat = " generated by " + createdBy + " ";
						// A fragment is indented four spaces to match text nested inside a module.
						if (fragment)
							sw.Write("    ");

                        sw.Write("/*");
                        sw.Write(createdByFormat);
						sw.WriteLine("*/");
					}

                    if (header != null)
					{
						sw.WriteLine(header);
					}

					// ----- add header ------

					if (!fragment)
					{
                        // add global user comments to preserve
                        if (PreserveGlobalUserComments && database.GlobalUserComments != null)
                        {
                            foreach (var comment in database.GlobalUserComments)
                            {
                                // these comments are already formatted as in the file, do not do it again
                                if (createdByFormat == null || !comment.Equals(createdByFormat))
                                    sw.WriteLine("//{0}", comment);
                            }

                            sw.WriteLine();
                        }

						mFormatWriter.WriteDatabaseHeader(sw, database);
					}

					foreach (var module in database.Modules)
					{
						WriteModule(sw, module, fragment, destinationPath);
					}

					// Closes the PROJECT only when the database header was written.
					if (!fragment)
					{
						sw.WriteLine();
						sw.WriteLine("/end PROJECT");
					}

					sw.Flush();
				}
			}
			catch (Exception ex)
			{
				// Every failure ends here as CannotOpenFile and false, including cancellation and
				// internal errors rethrown by WriteModule after they were reported. So
				// WriteInternal reports failure only through its return value.
				var str = string.Format(Properties.Resources.kStrCannotOpenFile, destinationPath);

				mNotificationHandler.ErrorMessage(ErrorCode.CannotOpenFile, null, str, ex); // unable to save Asap2 file
				return false;
			}

			return true;
		}

        /// <summary>
		/// Writes one module to the ASAP2
		/// </summary>
		/// <param name="sw">Stream that shall be written to</param>
		/// <param name="module">The module</param>
		/// <param name="fragment">Whether this module will be a fragment</param>
		/// <param name="pathReference">File name for writing file references</param>
		void WriteModule(StreamWriter sw, IModule module, bool fragment, string pathReference)
		{
			try
			{
				// write header only if it is a primary database and fragment flag is false
				if (!fragment)
				{
					mFormatWriter.WriteModuleHeader(sw, module);
				}

				// Below 1 means -1 (all parts) or 0 (main file only). The AML tree, MOD_PAR,
				// MOD_COMMON, global IF_DATA, partial database references and variant coding go
				// only to the main file.
				if (mPartialDatabaseIndex < 1)
				{
					mFormatWriter.WriteAmlTree(sw, module);

					// in case of a partial export write segments that are in reference
					var memSegments = module.MemorySegments.Where(ObjectMustBeWritten).ToList();

					// handle the system constants
					var systemConstants = module.SystemConstants.ToList();

					// Memory segments are filtered by the export rules, but system constants are
					// always written in full.
					memSegments.Sort();
					systemConstants.Sort();

					mFormatWriter.WriteModPar(sw, module, Settings.CreateInvalidCalibrationHandles, memSegments, systemConstants);
					mFormatWriter.WriteModCommon(sw, module);
					sw.WriteLine();
				}

				if (!Settings.OmitGlobalIfData)
				{
					// if part of database don't do panic
					if (mPartialDatabaseIndex < 1)
						mFormatWriter.WriteIfData(sw, module.IfDataObjects, 4, true);
				}

				// now since variables are written, open partial database files
				OpenPartialDatabaseFiles();

				// partial database mode and task related references!
				if (mPartialDatabaseIndex < 1)
					mFormatWriter.WritePartialDatabaseReference(sw, mPartialDatabases, pathReference);

				// get object lists to write objects afterwards:
				var total = GetObjectLists(module);
				int current;
				mNotificationHandler.InitProgress(total, out current, string.Format(Properties.Resources.kStrWritingFile, pathReference));

				// writing objects - make sure to have correct order, because dependents don't check in write module
				foreach (var item in mTypeDefinitions)
				{
					mNotificationHandler.UpdateProgress(total, ref current);
					mFormatWriter.WriteTypeDefinition(GetDestinationFile(item.PartialDatabaseIndex, sw), item, module);
				}

				foreach (var item in mVariables)
				{
					mNotificationHandler.UpdateProgress(total, ref current);
					WriteVariable(GetDestinationFile(item.PartialDatabaseIndex, sw), item, module);
				}

				foreach (var item in mConversionMethods)
				{
					mNotificationHandler.UpdateProgress(total, ref current);
					// Progress advances before the check, so skipped items still move the counter
					// towards the total.
					if (!Settings.ExportOnlyReferenced || item.IsReferenced)
						mFormatWriter.WriteConversionMethod(GetDestinationFile(item.PartialDatabaseIndex, sw), item);
				}

				foreach (var item in mConversionTables)
				{
					mNotificationHandler.UpdateProgress(total, ref current);
					if (!Settings.ExportOnlyReferenced || item.IsReferenced)
					{
						var sWriter = GetDestinationFile(item.PartialDatabaseIndex, sw);
						// A table type not listed here writes nothing.
						switch (item.TableType)
						{
							case TableType.NumericWithInterpolation:
							case TableType.NumericWithoutInterpolation:
								mFormatWriter.WriteNumericConversionTable(sWriter, item as INumericTable);
								break;

							case TableType.Verbal:
								mFormatWriter.WriteVerbalConversionTable(sWriter, item as IVerbalTable);
								break;

							case TableType.VerbalRange:
								mFormatWriter.WriteVerbalConversionTableRange(sWriter, item as IVerbalRangeTable);
								break;
						}
					}
				}

				foreach (var item in mRecordLayouts)
				{
					mNotificationHandler.UpdateProgress(total, ref current);
					if (!Settings.ExportOnlyReferenced || item.IsReferenced)
						mFormatWriter.WriteRecordLayout(GetDestinationFile(item.PartialDatabaseIndex, sw), item, module);
				}

				foreach (var item in mGroups)
				{
					mNotificationHandler.UpdateProgress(total, ref current);
					mFormatWriter.WriteGroup(GetDestinationFile(item.PartialDatabaseIndex, sw), item);
				}

				foreach (var item in mFunctions)
				{
					mNotificationHandler.UpdateProgress(total, ref current);
					mFormatWriter.WriteFunction(GetDestinationFile(item.PartialDatabaseIndex, sw), item);
				}

				foreach (var item in mFrames)
				{
					mNotificationHandler.UpdateProgress(total, ref current);
					mFormatWriter.WriteFrame(GetDestinationFile(item.PartialDatabaseIndex, sw), item);
				}

				foreach (var item in mUserRights)
				{
					mNotificationHandler.UpdateProgress(total, ref current);
					mFormatWriter.WriteUserRights(GetDestinationFile(item.PartialDatabaseIndex, sw), item);
				}

				foreach (var item in mUnits)
				{
					mNotificationHandler.UpdateProgress(total, ref current);
					mFormatWriter.WriteUnit(GetDestinationFile(item.PartialDatabaseIndex, sw), item);
				}

				foreach (var item in mTransformers)
				{
					mNotificationHandler.UpdateProgress(total, ref current);
					mFormatWriter.WriteTransformer(GetDestinationFile(item.PartialDatabaseIndex, sw), item);
				}

				if (mPartialDatabaseIndex < 1)
				{
					mFormatWriter.WriteVariantCoding(sw, module, mCriterions, mVarCharacteristics);
				}

				// close module if main file and create database is chosen
				if (mPartialDatabaseIndex < 1 && !fragment)
					sw.WriteLine("  /end MODULE");
			}
			catch (Exception ex)
			{
				// something non-user made went wrong, notify user
				mNotificationHandler.ErrorMessage(ErrorCode.InternalError, null, "internal error", ex);
				// Rethrown so WriteInternal stops writing the remaining modules. It then reports
				// the failure a second time, as CannotOpenFile.
				throw;
			}
			finally
			{
				// Runs on success and on failure, so part files opened for this module are always
				// flushed and closed.
				ClosePartialDatabaseFiles();
			}
		}
		#endregion Private Methods
	}
}
