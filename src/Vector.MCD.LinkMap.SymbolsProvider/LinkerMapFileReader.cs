/*
 * Reads a symbol file into a wrapped data model, choosing a back-end reader from the map format
 * number. Numbers above 100 go to the PDB or DWARF readers. All other numbers go to the older map
 * reader, which first gets an ini file of options and then transforms its result. Read is the
 * public entry: it checks the path and format, stores the information handler, and turns any
 * exception into error messages and a null result. The back-end readers call back into the Receive
 * methods, which check the cancellation token before passing messages, progress and action text on
 * to the handler.
 */
using log4net;
using Vector.MCD.LinkMap.Contract.Interfaces;
using Vector.MCD.LinkMap.DataModel.Symbols;
using Vector.MCD.LinkMap.SymbolsProvider.Configuration;
using Vector.MCD.LinkMap.SymbolsProvider.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
	public class LinkerMapFileReader : ILinkerMapFileReader
	{
		/// <summary>
		/// Checked at the start of the Receive callbacks that forward messages, progress values and
		/// action text. A cancelled token throws OperationCanceledException inside the reader's
		/// call, and Read catches and reports it like any other exception.
		/// </summary>
		public CancellationToken CancellationToken { get; set; }

		/// <summary>
		/// If true, all datatypes are read, even if not referenced from variables.
		/// </summary>
		public bool ReadAllTypes { get; set; }

		// this parameter is only available only for regression testing
		public RegrTestSettingsForOldReader OldReaderRegrTestSettings { get; set; }

		/// <summary>
		/// Set by ReceiveSetProgressInterval; ProgressMax holds the given upper bound minus one.
		/// </summary>
		private double ProgressMin { get; set; }
		private double ProgressMax { get; set; }
		/// <summary>
		/// Set by Read on each call and used by the callbacks, the empty-model warning and
		/// exception reporting. It may be null, so every use is null-conditional or guarded.
		/// </summary>
		private IInformationHandler InformationHandler { get; set; }
		private static readonly ILog Logger = LogManager.GetLogger(typeof(LinkerMapFileReader));

		private void ReceiveSignalError(ErrorSeverity severity, uint errCode, string additionalInfo, string errText)
		{
			CancellationToken.ThrowIfCancellationRequested();

			InformationHandler?.OnMessage(severity, errCode, additionalInfo, errText);
		}

		/// <summary>
		/// Last percentage passed to OnProgress, so repeated values are not sent again; it is not
		/// reset between reads.
		/// </summary>
		private int mLastReceivedProgress = 0;

		private void ReceiveSetProgressValue(int progress)
		{
			CancellationToken.ThrowIfCancellationRequested();

			if (InformationHandler != null)
			{
				// Example: interval (0, 101) stores min 0 and max 100, so progress 50 gives 100.0
				// * 50 / 100 = 50 percent.
				int newProgress = (int)(100.0 * progress / (ProgressMax - ProgressMin));
				if (newProgress != mLastReceivedProgress)
				{
					InformationHandler.OnProgress(newProgress);
					mLastReceivedProgress = newProgress;
				}
			}
		}

		private void ReceiveSetProgressInterval(int progMin, int progMax)
		{
			ProgressMin = progMin;
			ProgressMax = progMax - 1;
		}

		private void ReceiveSetProgressText(string text)
		{
			CancellationToken.ThrowIfCancellationRequested();
			InformationHandler?.OnAction(text);
		}

		/// <summary>
		/// Set once in the constructor from the UI culture and passed to every back-end reader and
		/// to the configuration.
		/// </summary>
		private short LanguageId { get; set; }

		/// <summary>
		/// Only way to build an instance, since the constructor is private; each call returns a
		/// fresh reader with its own configuration.
		/// </summary>
		public static ILinkerMapFileReader GetMapFileReader()
		{
			return new LinkerMapFileReader();
		}

		/// <summary>
		/// Called on each back-end reader and, on the older path, again on the map file it returns,
		/// before Transform is called.
		/// </summary>
		private void BindProgressNotifierInterface(IProgressNotifier readerWithNotification)
		{
			readerWithNotification.SignalErrorCallback += ReceiveSignalError;
			readerWithNotification.SetProgressValueCallback += ReceiveSetProgressValue;
			readerWithNotification.SetProgressIntervalCallback += ReceiveSetProgressInterval;
			readerWithNotification.SetProgressTextCallback += ReceiveSetProgressText;
		}

		/// <summary>
		/// Returns null for an empty or missing path, for Unknown, or when a PDB or DWARF read
		/// fails; otherwise it wraps the DataModel singleton obtained after reading.
		/// </summary>
		private ILinkerMapFile ReadFile(string filePath, MapFormatNumber formatNumber)
		{
			if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
				return null;

			if (formatNumber == MapFormatNumber.Unknown)
				return null;

			// Released here and again after the model has been wrapped, so the GetSingleton call
			// below sits inside this pair.
			Vector.MCD.LinkMap.DataModel.Symbols.DataModel.ReleaseSingleton();

			ILinkerMapFile linkerMapFile;

			// Only the four cases below handle numbers above 100; any other such number leaves
			// readResult false and returns null.
			if ((UInt16)formatNumber > 100)
			{
				// PDB or DWARF reader
				bool readResult = false;
				switch (formatNumber)
				{
					case MapFormatNumber.Microsoft_pdb_Ext:
						var pdbReader = new Vector.MCD.LinkMap.Reader.PDB.VPdbReader();
						BindProgressNotifierInterface(pdbReader);
						pdbReader.InitLanguage(LanguageId);
						pdbReader.ReadAllTypes(ReadAllTypes);
						readResult = pdbReader.ReadPdbFile(filePath);
						break;

					case MapFormatNumber.ELF_DWARF_Ext:
						var dwarfReader = new Vector.MCD.LinkMap.Reader.DWARF.VDWARFReader();
						BindProgressNotifierInterface(dwarfReader);
						dwarfReader.InitLanguage(LanguageId);
						dwarfReader.ReadAllTypes(ReadAllTypes);
						// The three DWARF cases differ only in the container type passed to Read.
						readResult = dwarfReader.Read(filePath, Vector.MCD.LinkMap.Reader.DWARF.DWARFContainerType.ELF);
						break;

					case MapFormatNumber.COFF_DWARF_Ext:
						dwarfReader = new Vector.MCD.LinkMap.Reader.DWARF.VDWARFReader();
						BindProgressNotifierInterface(dwarfReader);
						dwarfReader.InitLanguage(LanguageId);
						dwarfReader.ReadAllTypes(ReadAllTypes);
						readResult = dwarfReader.Read(filePath, Vector.MCD.LinkMap.Reader.DWARF.DWARFContainerType.COFF);
						break;

					case MapFormatNumber.EXE_DWARF_Ext:
						dwarfReader = new Vector.MCD.LinkMap.Reader.DWARF.VDWARFReader();
						BindProgressNotifierInterface(dwarfReader);
						dwarfReader.InitLanguage(LanguageId);
						dwarfReader.ReadAllTypes(ReadAllTypes);
						readResult = dwarfReader.Read(filePath, Vector.MCD.LinkMap.Reader.DWARF.DWARFContainerType.EXE);
						break;
				}

				// A failed PDB or DWARF read returns null without falling back to the older map
				// reader.
				if (!readResult)    // file couldn't be read, because file isn't a PDB or ELF/DWARF!? --> don't fallback to LinkerMapReader!
					return null;
			}
			else
			{
				// old LinkerMapReader
				Vector.MCD.LinkMapReader.ILinkerMapReader linkMapReaderFacade = Vector.MCD.LinkMapReader.VLinkerMapReaderFactory.MakeLinkerMapReader();

				BindProgressNotifierInterface(linkMapReaderFacade);
				linkMapReaderFacade.InitLanguage(LanguageId);

				// The regression settings override the older reader's flags only when set; the
				// constructor leaves them null.
				if (OldReaderRegrTestSettings != null)
				{
					linkMapReaderFacade.RenameCollisions = OldReaderRegrTestSettings.RenameCollisions;
					linkMapReaderFacade.DeactivateCompression = OldReaderRegrTestSettings.DeactivateCompression;
					linkMapReaderFacade.HideStructBase = OldReaderRegrTestSettings.HideStructBase;
					linkMapReaderFacade.HideArrayBase = OldReaderRegrTestSettings.HideArrayBase;
					linkMapReaderFacade.HideUnionBase = OldReaderRegrTestSettings.HideUnionBase;
				}

				Vector.MCD.LinkMapReader.IMapFile newMapFile;

				Vector.MCD.LinkMapReader.MapFileFormat mapFormat = GetMapFileFormat(formatNumber);

				// A user-defined ini file is used as it is; only without one is the default file
				// rebuilt from the configuration.
				string iniFilePath = UserDefinedIniFilePath;
				if (string.IsNullOrEmpty(iniFilePath))
				{
					iniFilePath = GetIniFilePath();

					if (Configuration is LinkerMapReaderConfiguration linkerMapReaderConfiguration)
					{
						// The old file is deleted first so it is rebuilt from the current option
						// values; File.Delete does not throw when the file is absent.
						File.Delete(iniFilePath);

						string section = MapFileNamings.GetSectionForMapFormat(formatNumber);
						// Only this format's section is written, and the same section name is
						// passed to the reader below.
						linkerMapReaderConfiguration.WriteOptionValuesToIniFile(iniFilePath, section);

						if (!File.Exists(iniFilePath))
						{
							Logger.Error($"Ini file '{iniFilePath}' for LinkerMapReader couldn't be created!");
						}
					}
					else
					{
						Logger.Error("Config isn't available!?");
					}
				}

				// Without an ini file (creation failed, or the configuration is not a
				// LinkerMapReaderConfiguration), the file is read without ini options.
				if (File.Exists(iniFilePath))
				{
					string section = MapFileNamings.GetSectionForMapFormat(formatNumber);
					newMapFile = linkMapReaderFacade.ReadInFileWithIni(mapFormat, filePath, "", "", iniFilePath, section);
				}
				else
				{
					newMapFile = linkMapReaderFacade.ReadInFile(mapFormat, filePath, "", "");
				}

				// Bound before Transform so messages and progress raised by the map file go
				// through the same callbacks.
				BindProgressNotifierInterface(newMapFile);
				InformationHandler?.OnAction(Resources.ProcessTransformingDataModel);
				Logger.Info("Transform: Start");
				newMapFile.Transform();
				Logger.Info("Transform: End");
			}

			Vector.MCD.LinkMap.DataModel.Symbols.DataModel model = Vector.MCD.LinkMap.DataModel.Symbols.DataModel.GetSingleton();

			// An empty global data list still yields a LinkerMapFile, but the handler first gets a
			// warning.
			if (model.GetGlobalDataEntries().Count == 0)
			{
				ReportMapFileWithoutVariable(filePath);
			}

			linkerMapFile = new LinkerMapFile(model, InformationHandler);

			model.Trace();
			Vector.MCD.LinkMap.DataModel.Symbols.DataModel.ReleaseSingleton();

			return linkerMapFile;
		}

		private void ReportMapFileWithoutVariable(string mapFilePath)
		{
			string fileNamePath = "";

			try
			{
				// Path.GetFileName can throw on a malformed path, and the full path is then shown
				// instead.
				fileNamePath = Path.GetFileName(mapFilePath);
			}
			catch (System.Exception)
			{
				fileNamePath = mapFilePath;
			}

			Logger.Info("Data-model contains no variables!?");
			string msg = string.Format("MAP file '{0}' contains no variable!?", fileNamePath);
			uint errCode = (UInt32)MapFileCreationResult.NoVariableInformationAvailable;
			InformationHandler?.OnMessage(ErrorSeverity.Warning, errCode, "", msg);
		}

		public List<IMapFileFormat> MapFormats => Configuration.AllMapFormats;

		/// <summary>
		/// Builds the reader's format descriptor from the name and description table. Numbers
		/// missing there, such as the OMF formats, get empty strings.
		/// </summary>
		private static Vector.MCD.LinkMapReader.MapFileFormat GetMapFileFormat(MapFormatNumber format)
		{
			if (MapFileNamings.GetMapFileFormats().TryGetValue(format, out var mapFileFormat) == false)
			{
				return new Vector.MCD.LinkMapReader.MapFileFormat((UInt16)format, string.Empty, string.Empty);
			}

			return new Vector.MCD.LinkMapReader.MapFileFormat((UInt16)format, mapFileFormat.Item1, mapFileFormat.Item2);
		}

		// ini for LinkMapReader
		public string UserDefinedIniFilePath { get; set; }

		/// <summary>
		/// Returns the user path when set; otherwise it returns a fixed LinkMapReader.ini under the
		/// local application data folder. A failed directory creation is only logged, so the
		/// returned path may lie in a missing folder.
		/// </summary>
		private string GetIniFilePath()
		{
			if (!string.IsNullOrEmpty(UserDefinedIniFilePath))
				return UserDefinedIniFilePath;

			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			folderPath = Path.Combine(folderPath, "Vector");
			folderPath = Path.Combine(folderPath, "SymbolsProvider");
			if (Directory.Exists(folderPath) == false)
			{
				try
				{
					Directory.CreateDirectory(folderPath);
				}
				catch (IOException ioEx)
				{
					Logger.Error("IO Exception when trying to generate " + folderPath, ioEx);
				}
				catch (UnauthorizedAccessException uaEx)
				{
					Logger.Error("Unauthorized Access Exception when trying to generate " + folderPath, uaEx);
				}
			}
			string iniFilePath = Path.Combine(folderPath, "LinkMapReader.ini");
			return iniFilePath;
		}

		/// <summary>
		/// On .NET Framework this attribute lets the catch below also receive corrupted-state
		/// exceptions such as access violations.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		public ILinkerMapFile Read(string fullPath, MapFormatNumber mapFormat, IInformationHandler informationHandler)
		{
			ILinkerMapFile readData = null;
			try
			{
				// Stored before the checks so that callbacks and ReportException during this call
				// use the new handler.
				InformationHandler = informationHandler;

				if (string.IsNullOrEmpty(fullPath) || !File.Exists(fullPath))
				{
					Logger.Error("Failed to load input file: " + fullPath);
					return null;
				}

				// Only formats listed in the configuration are accepted, even if ReadFile could
				// handle others.
				if (Configuration.AllMapFormats.Find(x => x.Id == mapFormat) == null)
				{
					Logger.Error($"Invalid map format: {mapFormat} ");
					return null;
				}

				readData = ReadFile(fullPath, mapFormat);
			}
			catch (Exception e)
			{
				// Every exception, cancellation included, ends as error messages to the handler
				// and a null result.
				ReportException(mapFormat, e);
			}

			return readData;
		}

		/// <summary>
		/// Sends three Error messages with one code: a summary naming the format as "name
		/// (number)", the exception message, and the stack trace. The summary and the exception
		/// also go to the log.
		/// </summary>
		private void ReportException(MapFormatNumber mapFormat, Exception exc)
		{
			string mapFormatString = string.Format("{0} ({1})", mapFormat, (int)mapFormat);
			string msg = string.Format(Resources.kStrExeptionOccured, mapFormatString);
			uint errCode = (UInt32)MapFileCreationResult.ExceptionOccurs;

			InformationHandler?.OnMessage(ErrorSeverity.Error, errCode, "", msg);
			InformationHandler?.OnMessage(ErrorSeverity.Error, errCode, "Exception Message", exc.Message);
			InformationHandler?.OnMessage(ErrorSeverity.Error, errCode, "Exception StackTrace", exc.StackTrace);

			Logger.Error(msg);
			Logger.Error(exc.Message, exc);
		}

		public ILinkerMapReaderConfiguration Configuration { get; set; }

		private LinkerMapFileReader()
		{
			OldReaderRegrTestSettings = null;

			CultureInfo ci = CultureInfo.CurrentUICulture;
			// A German UI culture selects German; every other culture falls back to English.
			if (ci.TwoLetterISOLanguageName.Equals("de", StringComparison.InvariantCultureIgnoreCase))
			{
				LanguageId = (short)CultureTypes.LangDll.kSymbolsProviderLanguageGerman;
			}
			else if (ci.TwoLetterISOLanguageName.Equals("en", StringComparison.InvariantCultureIgnoreCase))
			{
				LanguageId = (short)CultureTypes.LangDll.kSymbolsProviderLanguageEnglish;
			}
			else
			{
				LanguageId = (short)CultureTypes.LangDll.kSymbolsProviderLanguageEnglish;    //default value
			}

			// Created after LanguageId is set, because it takes the language as its argument.
			Configuration = new LinkerMapReaderConfiguration(LanguageId);
		}
	}
}
