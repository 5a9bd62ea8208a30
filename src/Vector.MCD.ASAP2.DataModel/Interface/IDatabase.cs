/*
 * Root of a loaded calibration description. It holds the project and header texts, the global user
 * comments, the modules, which are created and looked up by name, and the partial databases. Each
 * GetReferencingItemsFor method takes a dictionary from the caller, keyed by one kind of
 * referenced item, so references to many targets of that kind can be gathered in one call.
 */
using System;
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IDatabase
  {
    /// <summary>
    /// Gets or sets the ErrorTypeForUnresolvedReference
    /// </summary>
    ErrorType ErrorTypeForUnresolvedReference { get; set; }

    string ProjectName { get; set; }

    string ProjectComment { get; set; }

    string HeaderComment { get; set; }

    string HeaderVersion { get; set; }

    string ProjectNumber { get; set; }

    List<string> GlobalUserComments { get; set; }

    IEnumerable<IModule> Modules { get; }

    IPartialDatabases PartialDatabases { get; }

    /// <summary>
    /// Database-level counterpart of IAmlDefinition.GetMinimalASAP2Version, returned as a ushort.
    /// </summary>
    ushort GetMinimalASAP2Version();

    IModule CreateModule(string name, string comment);

    IModule FindModule(string name);

    IPartialDatabase CreatePartialDatabase(string fullPath, string originalFilename);

    /// <summary>
    /// The two flags control what happens on removal to the partial database's items and to the
    /// names of references to them.
    /// </summary>
    void RemovePartialDatabase(IPartialDatabase partialDatabase, bool removeItems, bool keepReferenceNames);

    /// <summary>
    /// For conversion methods each referrer is stored as a pair of items, unlike the single-item
    /// collections used for tables, record layouts, units and typedefs.
    /// </summary>
    void GetReferencingItemsForConversionMethods(Dictionary<IConversionMethod, List<Tuple<INamedItem, INamedBaseItem>>> referencingItems);

    void GetReferencingItemsForConversionTables(Dictionary<IConversionTable, ICollection<IConversionMethod>> referencingItems);

    void GetReferencingItemsForRecordLayouts(Dictionary<IRecordLayout, ICollection<INamedBaseItem>> referencingItems);

    void GetReferencingItemsForUnits(Dictionary<IUnit, ICollection<INamedBaseItem>> referencingItems);

    void GetReferencingItemsForTypedefs(Dictionary<ITypedef, ICollection<INamedBaseItem>> referencingItems);

    /// <summary>
    /// Each variable maps to a pair: a collection of named references and a collection of items.
    /// </summary>
    void GetReferencingItemsForVariables(Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> referencingItems);

    /// <summary>
    /// Maps each variant criterion to a collection of variables.
    /// </summary>
    void GetReferencingItemsForVariantCriterion(Dictionary<IVariantCriterion, ICollection<IVariable>> referencingItems);

    // Saving changes
    Dictionary<ItemModificationType, HashSet<object>> ModifiedItems { get; set; }
  }
}
