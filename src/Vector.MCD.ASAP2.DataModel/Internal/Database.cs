/*
 * Holds the top-level state of an ASAP2 data model: project and header texts, a named collection
 * of modules, and the partial databases that items can belong to. Modules are made through
 * CreateModule, which hands this database to each module, and most queries just loop over the
 * modules and delegate to them. RemovePartialDatabase links the two parts: once a partial database
 * is removed, its items in nine item categories are either deleted or moved to index 0.
 * GetMinimalASAP2Version starts at 140, takes the highest module requirement, and raises it
 * further when header texts are longer than 255 characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

#region Usings

#endregion

#region Namespace

namespace Vector.MCD.ASAP2.DataModel.Internal
{
	#region Types

	internal class Database : IDatabase
	{
		private readonly IInformation mInformationHandler;
		private readonly NamedItemCollection<Module> mModules;
		private readonly PartialDatabases mPartialDatabases;

		internal NotificationHandler NotificationHandler { get; }

		internal Database(IInformation informationHandler)
		{
			ProjectName = "ProjectName";

			ProjectComment = string.Empty;
			HeaderComment = string.Empty;
			HeaderVersion = string.Empty;
			ProjectNumber = string.Empty;

			mInformationHandler = informationHandler;

			mModules = new NamedItemCollection<Module>();
			mPartialDatabases = new PartialDatabases();

			// These two start as null, not empty, so callers must check for null before using
			// them.
			ModifiedItems = null;
			GlobalUserComments = null;

			// ErrorTypeForUnresolvedReference has no field of its own; it reads and writes this
			// handler, so its default is the Error set here.
			NotificationHandler = new NotificationHandler(informationHandler)
			{
				ErrorTypeForUnresolvedReference = ErrorType.Error
			};
		}

		#region Database

		public bool DisableMultiplyVariableReferenceNames { get; set; }

		public ErrorType ErrorTypeForUnresolvedReference
		{
			get => NotificationHandler.ErrorTypeForUnresolvedReference;
			set => NotificationHandler.ErrorTypeForUnresolvedReference = value;
		}

		public string ProjectName { get; set; }

		public string ProjectComment { get; set; }
		public string HeaderComment { get; set; }
		public string HeaderVersion { get; set; }

		public string ProjectNumber { get; set; }

		public IEnumerable<IModule> Modules => mModules.Enumerate();

		public IPartialDatabases PartialDatabases => mPartialDatabases;

		public Dictionary<ItemModificationType, HashSet<object>> ModifiedItems { get; set; }

		public List<string> GlobalUserComments { get; set; }

		public void RemovePartialDatabase(IPartialDatabase partialDatabase, bool removeItems, bool keepReferenceNames)
		{
			// Items are collected only when RemoveDatabase reports success, so an unknown partial
			// database leaves every item unchanged. The index is still read from the removed
			// object afterwards.
			if (mPartialDatabases.RemoveDatabase(partialDatabase))
			{
				// Matching items are gathered into a list before any item is deleted or changed,
				// so no deletion runs while a module's collections are still being enumerated.
				var items = new List<INamedBaseItem>();

				foreach (var module in Modules)
				{
					items.AddRange(module.Typedefs.Where(item => item.PartialDatabaseIndex == partialDatabase.Index));
					items.AddRange(module.Variables.Where(item => item.PartialDatabaseIndex == partialDatabase.Index));
					items.AddRange(module.ConversionMethods.Where(item =>
						item.PartialDatabaseIndex == partialDatabase.Index));
					items.AddRange(module.ConversionTables.Where(item =>
						item.PartialDatabaseIndex == partialDatabase.Index));
					items.AddRange(module.RecordLayouts.Where(item => item.PartialDatabaseIndex == partialDatabase.Index));
					items.AddRange(module.Folders.Where(item => item.PartialDatabaseIndex == partialDatabase.Index));
					items.AddRange(module.UserRights.Where(item => item.PartialDatabaseIndex == partialDatabase.Index));
					items.AddRange(module.Units.Where(item => item.PartialDatabaseIndex == partialDatabase.Index));
					items.AddRange(module.Transformers.Where(item => item.PartialDatabaseIndex == partialDatabase.Index));
				}

				if (removeItems)
				{
					foreach (var item in items)
					{
						// keepReferenceNames is passed through unchanged, so the caller decides
						// for every item in the partial database at once.
						item.DeleteFromDatabase(keepReferenceNames, false);
					}
				}
				else
				{ 
					foreach (var item in items)
					{
						item.PartialDatabaseIndex = 0; // item is in default partial database
					}
				}
			}
		}

		public IModule FindModule(string name)
		{
			return mModules.FindFirst(name);
		}

		public IModule CreateModule(string name, string comment)
		{
			// The module keeps this database as its owner. No name check is made here, so what
			// happens with a duplicate name is up to NamedItemCollection.Add.
			var module = new Module(name, comment, this);

			mModules.Add(module);

			return module;
		}

		public IPartialDatabase CreatePartialDatabase(string fullPath, string originalFilename)
		{
			return mPartialDatabases.AddDatabase(fullPath, originalFilename);
		}

		public ushort GetMinimalASAP2Version()
		{
			// The baseline is 140 and is only raised, never lowered: each module can raise it
			// through Math.Max.
			ushort asap2Version = 140;

			foreach (var module in Modules)
			{
				asap2Version = Math.Max(asap2Version, module.GetMinimalASAP2Version());
			}

			// Version 1.7.1 introduced the possibility to store longer texts in certain places

			if (asap2Version < 171)
			{
				// With the null-conditional operator a null text gives a null length, and the
				// comparison is false, so null texts never raise the version.
				if (HeaderComment?.Length > 255 ||
				    ProjectComment?.Length > 255 ||
				    HeaderVersion?.Length > 255)
				{
					asap2Version = 171;
				}
			}

			// Version 1.6 introduced the possibility to store longer texts in certain places

			if (asap2Version < 160)
			{
				// Checked after the 171 rule, so it has no effect once that rule applies. For
				// example, modules needing 170 with a 300-character ProjectNumber and short header
				// texts stay at 170.
				if (ProjectNumber?.Length > 255)
				{
					asap2Version = 160;
				}
			}

			return asap2Version;
		}

		public void GetReferencingItemsForConversionMethods(Dictionary<IConversionMethod, List<Tuple<INamedItem, INamedBaseItem>>> referencingItems)
		{
			// Every module adds into the same caller-supplied dictionary, so results from all
			// modules build up together; the dictionary is not cleared here, and existing entries
			// are passed on to each module.
			foreach (var module in mModules.Enumerate())
			{
				module.GetReferencingItemsForConversionMethods(referencingItems);
			}
		}

		public void GetReferencingItemsForConversionTables(
			Dictionary<IConversionTable, ICollection<IConversionMethod>> referencingItems)
		{
			foreach (var module in mModules.Enumerate())
			{
				module.GetReferencingItemsForConversionTables(referencingItems);
			}
		}

		public void GetReferencingItemsForVariantCriterion(Dictionary<IVariantCriterion, ICollection<IVariable>> referencingItems)
		{
			foreach (var module in mModules.Enumerate())
			{
				module.GetReferencingItemsForVariantCriterion(referencingItems);
			}
		}

		public void GetReferencingItemsForRecordLayouts(
			Dictionary<IRecordLayout, ICollection<INamedBaseItem>> referencingItems)
		{
			foreach (var module in mModules.Enumerate())
			{
				module.GetReferencingItemsForRecordLayouts(referencingItems);
			}
		}

		public void GetReferencingItemsForUnits(Dictionary<IUnit, ICollection<INamedBaseItem>> referencingItems)
		{
			foreach (var module in mModules.Enumerate())
			{
				module.GetReferencingItemsForUnits(referencingItems);
			}
		}

		public void GetReferencingItemsForTypedefs(Dictionary<ITypedef, ICollection<INamedBaseItem>> referencingItems)
		{
			foreach (var module in mModules.Enumerate())
			{
				module.GetReferencingItemsForTypedefs(referencingItems);
			}
		}

		public void GetReferencingItemsForVariables(Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences)
		{
			foreach (var module in mModules.Enumerate())
			{
				// As with the other lookups, each module fills the shared dictionary in turn, in
				// the order the module collection enumerates.
				module.GetReferencingItemsForVariables(variableReferences);
			}
		}

		#endregion
	}

	#endregion
}
#endregion
