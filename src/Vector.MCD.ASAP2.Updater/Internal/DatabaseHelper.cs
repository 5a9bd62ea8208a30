/*
 * DatabaseHelper applies single edits to an ASAP2 database and reports each one through the
 * NotificationHandler given at construction, which is the only state the methods share.
 * SetVariableDataType changes a variable's data type and then copies, edits, creates or reuses a
 * record layout so that other users of a shared layout are not affected. The Get methods read
 * symbol names, offsets and XCP mappings from CANAPE_ADDRESS_UPDATE interface data, and the two
 * XCP methods edit the ADDRESS_MAPPING entries of a segment's XCP interface data. Malformed
 * interface data is caught and reported as WrongAmlDescription instead of being thrown to the
 * caller.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Internal;
using Vector.MCD.ASAP2.Updater.Interface;
using ErrorCode = Vector.MCD.ASAP2.Updater.Interface.ErrorCode;
using Vector.MCD.ASAP2.Updater.Properties;
using Vector.MCD.ASAP2.Updater.Internal;

namespace Vector.MCD.ASAP2.Updater.Internal
{
  /// <summary>
  /// Class to provide atomary modification of ASAP2 database elements. In addition to the notification of modifications, the associated notification handler has to inform
  /// that the database was changed.
  /// </summary>
  internal class DatabaseHelper
  {
    #region PROPERTIES

    /// <summary>
    /// Receives information messages, modified items and errors from every method. It is set once
    /// in the constructor and never replaced.
    /// </summary>
    private NotificationHandler NotificationHandler { get; }

    #endregion

    #region FUNCTIONS

    /// <summary>
    /// CTOR is not exported to the public API.
    /// </summary>
    internal DatabaseHelper(NotificationHandler notificationHelper)
    {
      // The handler is not checked here, so it must be non-null because each reporting path calls
      // into it directly.
      NotificationHandler = notificationHelper;
    }

    /// <summary>
    /// Checks if recordLayout is used multiple times in the database.
    /// </summary>
    private bool RecordLayoutIsMultipleUsed(IRecordLayout recordLayout, IDatabase database)
    {
      // A missing layout is treated as unshared, so callers take the in-place path.
      if (recordLayout == null)
      {
        return false;
      }

      if (database != null)
      {
        // The dictionary is seeded with this layout and an empty set. The result is read back from
        // that set, so the query is relied on to add the referencing items into it.
        var recordLayouts = new Dictionary<IRecordLayout, ICollection<INamedBaseItem>> { { recordLayout, new HashSet<INamedBaseItem>() } };

        database.GetReferencingItemsForRecordLayouts(recordLayouts);

        // The layout counts as shared only with two or more distinct referencing items. For
        // example, a layout referenced only by the variable being edited gives a count of 1, which
        // returns false. Because the set is a HashSet, the same item is counted only once.
        return recordLayouts[recordLayout].Count > 1;
      }

      // Without a database no references can be looked up, so the layout is edited in place.
      return false;
    }

    /// <summary>
    /// Sets the data type respectively to the value representation of a variable or constant with an assigned record layout.
    /// </summary>
    internal void SetVariableDataType(IVariable variable, DataType oldDataType, DataType newDataType, bool renameModifiedRecordLayouts)
    {
      // The message names the variable and the display names of the old and new data types.
      var message = string.Format(Resources.kStrChangedBaseDataType, variable.Name, VDataType.Name(oldDataType), VDataType.Name(newDataType));

      // The information message and the edit notice are reported before any change is made.
      NotificationHandler.ErrorMessage(ErrorType.Information, ErrorCode.ChangedBaseDataType, variable, message);

      NotificationHandler.AddModifiedItem(variable, ItemModificationType.Edit);

      // Precondition: the variable's typedef must implement IDataValueTypedef, because the result
      // of this cast is used without a null check.
      var dataValueTypedef = variable.Typedef as IDataValueTypedef;

      dataValueTypedef.DataType = newDataType;

      // Only calibration typedefs carry a record layout. For any other typedef, only the data type
      // change above applies.
      var calibrationTypedef = dataValueTypedef as ICalibrationTypedef;

      if (calibrationTypedef != null)
      {
        var module = variable.Module;
        var recordLayout = calibrationTypedef.RecordLayout;
        // An axis points typedef stores its values in the AxisPointsX component. Every other
        // calibration typedef uses FncValues.
        var recordLayoutComponentType = calibrationTypedef is IAxisPtsTypedef ? RecordLayoutComponentType.AxisPointsX : RecordLayoutComponentType.FncValues;

        string uniqueName;
        IRecordLayoutComponent recordLayoutComponent;

        if (recordLayout != null)
        {
          // When other items share the layout, it is copied so they keep the old data type and
          // only this variable gets the changed copy.
          if (RecordLayoutIsMultipleUsed(recordLayout, variable.Module.Database))
          {
            // new record layout needed
            uniqueName = variable.Name;
            uniqueName += ".Layout";
            // The name is the variable name plus ".Layout", for example "Speed" becomes
            // "Speed.Layout". GetUniqueObjectName then adjusts it so it does not collide with an
            // existing record layout of the module.
            uniqueName = module.GetUniqueObjectName(uniqueName, ObjectType.RecordLayout);

            recordLayout = recordLayout.CreateCopy(uniqueName) as IRecordLayout;

            recordLayoutComponent = recordLayout.FindComponent(recordLayoutComponentType);

            if (recordLayoutComponent != null)
            {
              recordLayoutComponent.DataType = newDataType; // change component data type
            }
            else
            {
              // A missing component is created at position 1 with the new type. It uses ColumnDir
              // for function values and RowDir for axis points.
              recordLayoutComponent = recordLayout.CreateComponent(recordLayoutComponentType, 1, newDataType);

              recordLayoutComponent.IndexMode = recordLayoutComponentType == RecordLayoutComponentType.FncValues ? IndexMode.ColumnDir : IndexMode.RowDir;
            }

            // The changed copy is compared against the module's existing layouts, and the first
            // equal one is reused so that duplicate layouts are not added.
            var existingRecordLayout = module.RecordLayouts.FirstOrDefault(l => l.IsEqual(recordLayout, true));

            if (existingRecordLayout != null) // do not add the new record layout but use the existing one
            {
              // The copy is not added to the module in this case, and no AddRecordLayout is
              // reported.
              calibrationTypedef.AssignRecordLayout(existingRecordLayout, variable, variable.ObjectTypeName);
            }
            else
            {
              // Only a copy with no equal layout is added to its module. It is then assigned, and
              // the module is reported as having gained a record layout.
              recordLayout.Module.AddRecordLayout(recordLayout);

              calibrationTypedef.AssignRecordLayout(recordLayout, variable, variable.ObjectTypeName);

              NotificationHandler.AddModifiedItem(module, ItemModificationType.AddRecordLayout);
            }
          }
          else
          {
            // This layout is used by this variable alone, or no database was available, so it is
            // edited in place instead of copied.
            recordLayoutComponent = recordLayout.FindComponent(recordLayoutComponentType);

            if (recordLayoutComponent != null)
            {
              recordLayoutComponent.DataType = newDataType; // change component data type
            }
            else
            {
              recordLayoutComponent = recordLayout.CreateComponent(recordLayoutComponentType, 1, newDataType);

              recordLayoutComponent.IndexMode = recordLayoutComponentType == RecordLayoutComponentType.FncValues ? IndexMode.ColumnDir : IndexMode.RowDir;
            }

            // change data type attribute of calibration typedef as referenced record layout is not used by any other variable
            calibrationTypedef.DataType = newDataType;

            // Renaming is optional. It gives the edited layout a unique name derived from the
            // variable, in the same way as the copy branch.
            if (renameModifiedRecordLayouts)
            {
              uniqueName = variable.Name;
              uniqueName += ".Layout";
              uniqueName = module.GetUniqueObjectName(uniqueName, ObjectType.RecordLayout);

              recordLayout.ChangeName(uniqueName);

              // Both Rename and Edit are reported for the same layout when renaming is requested.
              NotificationHandler.AddModifiedItem(recordLayout, ItemModificationType.Rename);
            }

            NotificationHandler.AddModifiedItem(recordLayout, ItemModificationType.Edit);
          }
        }
        else
        {
          // The variable has no layout yet, so a new one is built with just the one component this
          // typedef needs.
          uniqueName = variable.Name;
          uniqueName += ".Layout";
          uniqueName = module.GetUniqueObjectName(uniqueName, ObjectType.RecordLayout);

          recordLayout = DatabaseFactory.CreateRecordLayout(uniqueName, null, 0, module);

          recordLayoutComponent = recordLayout.CreateComponent(recordLayoutComponentType, 1, newDataType);

          recordLayoutComponent.IndexMode = recordLayoutComponentType == RecordLayoutComponentType.FncValues ? IndexMode.ColumnDir : IndexMode.RowDir;

          // The filter excludes the new layout itself, since it may already be among
          // module.RecordLayouts after creation with the module. An equal older layout takes
          // precedence.
          var existingRecordLayout = module.RecordLayouts.FirstOrDefault(l => l != recordLayout && l.IsEqual(recordLayout, true));

          // The new layout is deleted from the database before the existing equal one is assigned,
          // so only one of the two remains.
          if (existingRecordLayout != null) // do not add the new record layout but use the existing one
          {
            (recordLayout as INamedBaseItem).DeleteFromDatabase(false, true);

            calibrationTypedef.AssignRecordLayout(existingRecordLayout, variable, variable.ObjectTypeName);
          }
          else
          {
            calibrationTypedef.AssignRecordLayout(recordLayout, variable, variable.ObjectTypeName);

            NotificationHandler.AddModifiedItem(module, ItemModificationType.AddRecordLayout);
          }
        }
      }
    }

    /// <summary>
    /// Replaces invalid character in an ASAP2 identifier.
    /// </summary>
    internal string ReplaceInvalidCharactersInAsap2Identifier(string identifier)
    {
      // The result is built one character at a time and always has the same length as the input.
      // An empty identifier gives an empty string.
      string newName = "";

      for (int i = 0; i < identifier.Length; ++i)
      {
        // Characters after the first may be letters, digits, '_', '[' or ']'. The first may only
        // be a letter or '_'. For example, "3rd speed" becomes "_rd_speed". char.IsLetter also
        // accepts non-ASCII letters, so they are kept.
        if (i > 0)
        {
          if (char.IsDigit(identifier[i]) ||
              char.IsLetter(identifier[i]) ||
              identifier[i] == '_' || identifier[i] == '[' ||
              identifier[i] == ']')
          {
            newName += identifier[i].ToString();
          }
          else
          {
            newName += "_";
          }
        }
        else
        {
          if (char.IsLetter(identifier[i]) ||
              identifier[i] == '_')
          {
            newName += identifier[i].ToString();
          }
          else
          {
            newName += "_";
          }
        }
      }

      return newName;
    }

    /// <summary>
    /// Gets memory segment symbol information from AML description.
    /// 
    /// ++++++++++
    /// Function only usable if exactly one memory segment exists.
    /// ++++++++++
    /// </summary>
    internal bool GetMapSymbolInformation(IMemorySegment memorySegment, ref string symbolNameStart, ref int startOffset, ref string symbolNameEnd, ref int endOffset)
    {
      IIfDataInstance mapSymbolIf = null;
      // The segment's CANAPE_ADDRESS_UPDATE interface data is searched for a MAP_SYMBOL child. If
      // either is absent, the method returns false without reporting anything.
      IIfDataObject updateAmlSegment = memorySegment.IfDataObjects.FindIfDataObject("CANAPE_ADDRESS_UPDATE");

      if (updateAmlSegment?.IfDataInstance != null)
      {
        mapSymbolIf = updateAmlSegment.IfDataInstance.FindChild("MAP_SYMBOL");
      }

      // Once MAP_SYMBOL exists and nothing throws, the result is true even if FIRST or LAST is
      // absent. A missing entry leaves its ref arguments unchanged.
      if (mapSymbolIf != null)
      {
        try
        {
          // FIRST and LAST each hold a symbol name string at element 0 and a numeric offset at
          // element 1, which is converted to int.
          var firstInfo = mapSymbolIf.FindChild("FIRST");

          if (firstInfo != null)
          {
            symbolNameStart = (firstInfo.ElementAt(0) as IIfDataString).Text;
            startOffset = (int)(firstInfo.ElementAt(1) as IIfDataValue).Value;
          }

          var lastInfo = mapSymbolIf.FindChild("LAST");

          if (lastInfo != null)
          {
            symbolNameEnd = (lastInfo.ElementAt(0) as IIfDataString).Text;
            endOffset = (int)(lastInfo.ElementAt(1) as IIfDataValue).Value;
          }

          // Symbol names and offsets are present

          return true;
        }
        catch (Exception)
        {
          // Any exception while reading, such as an element of an unexpected kind, is reported
          // against this segment and the method returns false. Ref values assigned before the
          // failure keep their new values.
          NotificationHandler.ErrorMessage(ErrorType.Error, ErrorCode.WrongAmlDescription, memorySegment, Resources.kStrIfDataAddressUpdateError1);
        }
      }

      return false;
    }

    /// <summary>
    /// Gets memory segment symbol information from AML description.
    /// </summary>
    internal bool GetMemorySegmentSymbolInformation(IModule module, string memorySegmentName, ref string symbolNameStart, ref int startOffset, ref string symbolNameEnd, ref int endOffset)
    {
      IIfDataInstance mapSymbolIf = null;
      // Here the module-level CANAPE_ADDRESS_UPDATE data is used, and its MEMORY_SEGMENT child is
      // expected to be a list.
      IIfDataObject updateAmlSegment = module.IfDataObjects.FindIfDataObject("CANAPE_ADDRESS_UPDATE");

      if (updateAmlSegment?.IfDataInstance != null)
      {
        mapSymbolIf = updateAmlSegment.IfDataInstance.FindChild("MEMORY_SEGMENT");
      }

      if (mapSymbolIf != null)
      {
        try
        {
          // Each list entry holds the segment name at element 0 and a structure with FIRST and
          // LAST at element 1.
          foreach(var child in (mapSymbolIf as IIfDataList).ListElements)
          {
            var memSeg = (child.ElementAt(0) as IIfDataString).Text;

            // Names are compared exactly and case-sensitively. Only the first matching entry is
            // read, and no match returns false with no message.
            if (memSeg.Equals(memorySegmentName))
            {
              var firstInfo = child.ElementAt(1).FindChild("FIRST");

              if (firstInfo != null)
              {
                symbolNameStart = (firstInfo.ElementAt(0) as IIfDataString).Text;
                startOffset = (int)(firstInfo.ElementAt(1) as IIfDataValue).Value;
              }

              var lastInfo = child.ElementAt(1).FindChild("LAST");

              if (lastInfo != null)
              {
                symbolNameEnd = (lastInfo.ElementAt(0) as IIfDataString).Text;
                endOffset = (int)(lastInfo.ElementAt(1) as IIfDataValue).Value;
              }

              // Symbol names and offsets are present

              return true;
            }
          }
        }
        catch (Exception)
        {
          // Errors at module level are reported without an associated item.
          NotificationHandler.ErrorMessage(ErrorType.Error, ErrorCode.WrongAmlDescription, null, Resources.kStrIfDataAddressUpdateError1);
        }
      }

      return false;
    }

    /// <summary>
    /// Gets the update aml content of a memory segment.
    /// </summary>
    internal IEnumerable<IIfDataInstance> GetUpdateXcpMappings(IMemorySegment memorySegment)
    {
      IIfDataInstance mapSymbolIf = null;
      // The path is the same as in GetMapSymbolInformation, but here the ADDRESS_MAPPING_XCP list
      // is returned instead of symbol data.
      IIfDataObject updateAmlSegment = memorySegment.IfDataObjects.FindIfDataObject("CANAPE_ADDRESS_UPDATE");

      if (updateAmlSegment?.IfDataInstance != null)
      {
        mapSymbolIf = updateAmlSegment.IfDataInstance.FindChild("MAP_SYMBOL");
      }

      if (mapSymbolIf != null)
      {
        try
        {
          var xcpMappings = mapSymbolIf.FindChild("ADDRESS_MAPPING_XCP");

          // The result is null, not an empty sequence, when the mapping list or any parent level
          // is missing, or when reading fails. Callers must check for null.
          if (xcpMappings != null)
          {
            return (xcpMappings as IIfDataList).ListElements;
          }
        }
        catch (Exception)
        {
          NotificationHandler.ErrorMessage(ErrorType.Error, ErrorCode.WrongAmlDescription, memorySegment, Resources.kStrIfDataAddressUpdateError1);
        }
      }

      return null;
    }

    /// <summary>
    /// Gets the update aml content of a memory segment.
    /// </summary>
    internal IEnumerable<IIfDataInstance> GetUpdateXcpMappings(IModule module, string memorySegmentName)
    {
      IIfDataInstance mapSymbolIf = null;
      IIfDataObject updateAmlSegment = module.IfDataObjects.FindIfDataObject("CANAPE_ADDRESS_UPDATE");

      if (updateAmlSegment?.IfDataInstance != null)
      {
        mapSymbolIf = updateAmlSegment.IfDataInstance.FindChild("MEMORY_SEGMENT");
      }

      if (mapSymbolIf != null)
      {
        try
        {
          foreach (var child in (mapSymbolIf as IIfDataList).ListElements)
          {
            var memSeg = (child.ElementAt(0) as IIfDataString).Text;

            // If a matching entry has no ADDRESS_MAPPING_XCP, the loop goes on and can still
            // return the list of a later entry with the same name.
            if (memSeg.Equals(memorySegmentName))
            {
              var xcpMappings = child.ElementAt(1).FindChild("ADDRESS_MAPPING_XCP");

              if (xcpMappings != null)
              {
                return (xcpMappings as IIfDataList).ListElements;
              }
            }
          }
        }
        catch (Exception)
        {
          NotificationHandler.ErrorMessage(ErrorType.Error, ErrorCode.WrongAmlDescription, null, Resources.kStrIfDataAddressUpdateError1);
        }
      }

      return null;
    }

    /// <summary>
    /// Removes xcp address mappings.
    /// </summary>
    internal void RemoveXcpAddressMapping(IMemorySegment memorySegment)
    {
      IIfDataInstance xcpSegmentIf = null;
      // The edit targets the SEGMENT child of the segment's XCP interface data. Without it,
      // nothing is changed or reported.
      IIfDataObject xcpSegment = memorySegment.IfDataObjects.FindIfDataObject("XCP");

      if (xcpSegment?.IfDataInstance != null)
      {
        xcpSegmentIf = xcpSegment.IfDataInstance.FindChild("SEGMENT");
      }

      // The segment is reported as edited before the removal is attempted, so it stays marked as
      // edited even when the removal fails.
      if (xcpSegmentIf != null)
      {
        // Inform that description of memory segment has to be adapted

        NotificationHandler.AddModifiedItem(memorySegment, ItemModificationType.Edit);

        try
        {
          ((xcpSegmentIf as IIfDataComposition).ElementAt(5) as IIfDataTaggedStruct).RemoveElement("ADDRESS_MAPPING");
        }
        catch (Exception)
        {
          NotificationHandler.ErrorMessage(ErrorType.Error, ErrorCode.WrongAmlDescription, memorySegment, Resources.kStrIfDataAddressUpdateError1);
        }
      }
    }

    /// <summary>
    /// Adds an xcp address mapping.
    /// </summary>
    internal void AddXcpAddressMapping(IMemorySegment memorySegment, uint sourceAddress, uint destinationAddress, uint size)
    {
      IIfDataInstance xcpSegmentIf = null;
      IIfDataObject xcpSegment = memorySegment.IfDataObjects.FindIfDataObject("XCP");

      if (xcpSegment?.IfDataInstance != null)
      {
        xcpSegmentIf = xcpSegment.IfDataInstance.FindChild("SEGMENT");
      }

      if (xcpSegmentIf != null)
      {
        // Inform that description of memory segment has to be adapted

        NotificationHandler.AddModifiedItem(memorySegment, ItemModificationType.Edit);

        try
        {
          // InsertElement provides the ADDRESS_MAPPING list and AppendNew adds one entry. Its
          // elements 0, 1 and 2 then receive the source address, destination address and size.
          var insertedListElement = (((xcpSegmentIf as IIfDataComposition).ElementAt(5) as IIfDataTaggedStruct).InsertElement("ADDRESS_MAPPING") as IIfDataList).AppendNew() as IIfDataComposition;

          (insertedListElement.ElementAt(0) as IIfDataValue).Value = (UInt32)sourceAddress;
          (insertedListElement.ElementAt(1) as IIfDataValue).Value = (UInt32)destinationAddress;
          (insertedListElement.ElementAt(2) as IIfDataValue).Value = (UInt32)size;
        }
        catch (Exception)
        {
          // A failure after AppendNew may leave an entry whose fields were only partly set. The
          // error is reported against this segment.
          NotificationHandler.ErrorMessage(ErrorType.Error, ErrorCode.WrongAmlDescription, memorySegment, Resources.kStrIfDataAddressUpdateError1);
        }
      }
    }

    /// <summary>
    /// Checks if a typedef is used multiple times in the database.
    /// </summary>
    internal static bool TypedefIsMultipleUsed(ITypedef typedef, IModule module)
    {
      // A null typedef counts as unused.
      if (typedef == null)
      {
        return false;
      }

      int numUsed = 0;

      // Uses are counted over the module's variables that are instances and over every component
      // of its structure typedefs. For example, one instance plus one structure component gives 2
      // and returns true.
      foreach (IInstance instance in module.Variables.OfType<IInstance>())
      {
        if ((instance as IVariable).Typedef == typedef)
        {
          numUsed++;

          // Counting stops at the second use, because only "more than one" matters.
          if (numUsed > 1)
          {
            return true;
          }
        }
      }

      foreach (IStructureTypedef structureTypedef in module.Typedefs.OfType<IStructureTypedef>())
      {
        foreach (IStructureComponent structureComponent in structureTypedef.Components)
        {
          if (structureComponent.Typedef == typedef)
          {
            numUsed++;

            if (numUsed > 1)
            {
              return true;
            }
          }
        }
      }

      // Uses in other modules are not counted, since only the given module is searched.
      return false;
    }
    #endregion
  }
}
