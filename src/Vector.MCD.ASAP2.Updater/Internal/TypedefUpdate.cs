/*
 * Brings structure typedefs in line with the map file by updating the structure size, each
 * component's address offset and each component's dimensions from the linked map symbols.
 * UpdateTypedef drives the work and calls UpdateComponentDimension for each component that has a
 * map symbol. Every change is recorded on the NotificationHandler and reported as an Information
 * message.
 */
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Updater.Interface;
using ErrorCode = Vector.MCD.ASAP2.Updater.Interface.ErrorCode;
using Vector.MCD.ASAP2.Updater.Properties;

namespace Vector.MCD.ASAP2.Updater.Internal
{
    internal class TypedefUpdate
    {
        private readonly IMapFileProvider mMapFileProvider;
        private readonly NotificationHandler mNotificationHandler;

        internal TypedefUpdate(NotificationHandler notificationHandler, IMapFileProvider mapFileProvider)
        {
            mNotificationHandler = notificationHandler;
            mMapFileProvider = mapFileProvider;
        }

        /// <summary>
        /// Structure size and component data are updated independently: a missing structure symbol
        /// does not stop the component loop. The method returns true in every case.
        /// </summary>
        internal bool UpdateTypedef(IStructureTypedef structure)
        {
            var mapSymbol = mMapFileProvider.FindMapSymbol(structure.SymbolLink);
            if (mapSymbol != null) {
                var newSize = mapSymbol.GetSize();
                if (newSize != structure.Size) {
                    mNotificationHandler.AddModifiedItem(structure, ItemModificationType.Edit);
                    var message = string.Format(Resources.kStrStructureSizeAdapted, structure.Name, structure.Size, newSize);
                    mNotificationHandler.ErrorMessage(ErrorType.Information, ErrorCode.ChangedSize, structure, message);
                    structure.Size = newSize;
                }
            }
            foreach (var component in structure.Components) {
                mapSymbol = mMapFileProvider.FindMapSymbol(component.SymbolLink);
                if (mapSymbol != null) {
                    UpdateComponentDimension(structure.Module, structure, component, mapSymbol);

                    // The map symbol's offset within its parent overwrites the component's address
                    // offset.
                    if (mapSymbol.OffsetInParent != component.AddressOffset) {
                        mNotificationHandler.AddModifiedItem(structure, ItemModificationType.Edit);
                        var message = string.Format(Resources.kStrStructureComponentOffsetAdapted, new object[] { structure.Name, component.Name, component.AddressOffset, mapSymbol.OffsetInParent });
                        mNotificationHandler.ErrorMessage(ErrorType.Information, ErrorCode.ChangedSize, structure, message);
                        component.AddressOffset = mapSymbol.OffsetInParent;
                    }
                }
            }
            return true; 
        }

        /// <summary>
        /// Combines the component's own dimensions with those of a multi-dimensional array typedef,
        /// in that order; for example, component [2] with typedef [3] gives [2, 3].
        /// </summary>
        private List<ushort> GetComponentDimension(IStructureComponent component)
        {
            var dimensions = new List<ushort>();
            dimensions.AddRange(component.Dimensions);
            var mdA = component.Typedef as IMultiDimensionalArray;
            if (mdA != null) {
                dimensions.AddRange(mdA.Dimensions);
            }
            return dimensions;
        }

        private void UpdateComponentDimension(IModule module, IStructureTypedef structure, IStructureComponent component, IMapSymbolProvider mapSymbol)
        {
            // A null Dimensions from the map is treated as scalar, so a component that currently
            // has dimensions gets them cleared.
            var newDimension = mapSymbol.Dimensions != null ? new List<ushort>(mapSymbol.Dimensions) : new List<ushort>();
            var oldDimension = GetComponentDimension(component);
            if (newDimension.SequenceEqual(oldDimension))
                return;
            if (component.Typedef is IMultiDimensionalArray) {
                // A typedef used elsewhere is copied under a unique name before its dimensions are
                // cleared, so the other users keep theirs.
                if (DatabaseHelper.TypedefIsMultipleUsed(component.Typedef, module)) {
                    // Create new typedef 
                    var oldName = component.Typedef.Name;
                    var newName = module.GetUniqueObjectName(oldName, ObjectType.Typedef);
                    var newTypedef = component.Typedef.CreateCopy(newName) as ITypedef;
                    module.AddTypedef(newTypedef);
                    component.Typedef = newTypedef;
                    mNotificationHandler.AddModifiedItem(module, ItemModificationType.AddTypedef);
                    var message = string.Format(Resources.kStrCreatedDuplicateTypedef, newName, oldName);
                    mNotificationHandler.ErrorMessage(ErrorType.Information, ErrorCode.CreatedTypedef, newTypedef, message);
                }
                var typedef = component.Typedef as IMultiDimensionalArray;
                if (typedef != null) {
                    // All dimensions move onto the component: the typedef's own are cleared. For
                    // example, with old [2, 3] and map [4, 3], the typedef loses [3] and the
                    // component ends with [4, 3].
                    typedef.ResetDimensions();
                    var valueBlock = component.Typedef as IValueBlockTypedef;
                    // A value block typedef is replaced by a parameter typedef with the same name,
                    // copied from it. The block is then deleted from the database, and the
                    // component points to the replacement.
                    if (valueBlock != null) {
                        var valueTypedef = DatabaseFactory.CreateParameterTypedef(valueBlock.Name, "", 0, valueBlock.Module);
                        valueTypedef.Copy(valueBlock);
                        valueBlock.DeleteFromDatabase(true, true);
                        component.Typedef = valueTypedef;
                        mNotificationHandler.AddModifiedItem(module, ItemModificationType.AddTypedef);
                        var message = string.Format(Resources.kStrCreatedScalarTypedef, valueTypedef.Name);
                        mNotificationHandler.ErrorMessage(ErrorType.Information, ErrorCode.CreatedTypedef, valueTypedef, message);
                    }
                    else {
                        mNotificationHandler.AddModifiedItem(component.Typedef, ItemModificationType.Edit);
                    }
                }
            }
            // The component's dimensions are replaced by the map's list in order.
            component.ResetDimensions();
            foreach (var dim in newDimension) {
                component.AddDimension(dim);
            }
            mNotificationHandler.AddModifiedItem(structure, ItemModificationType.Edit);
            var message2 = string.Format(Resources.kStrUpdatedDimension, structure.ObjectTypeName, structure.Name);
            mNotificationHandler.ErrorMessage(ErrorType.Information, ErrorCode.ChangedDimension, structure, message2);
        }
    }
}
