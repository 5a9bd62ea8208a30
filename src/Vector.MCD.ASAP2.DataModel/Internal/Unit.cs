/*
 * Abstract base for module units: it holds the display text, defaults the unit type to Unknown and
 * gives dependency and reference replacement hooks that derived units override. Equality,
 * deletion, moving between modules and the minimal ASAP2 version are shared here, and each works
 * together with the base item and the owning module in mModule.
 */
using System;
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal abstract class Unit : NamedBaseItem, IUnit
    {
        internal Unit(string name, string comment, UInt16 partialDatabaseIndex, IModule module) : base(name, comment, partialDatabaseIndex, module)
        {
            DisplayText = String.Empty;
        }

        /// <summary>
        /// Does nothing in the base; units that refer to another unit override it.
        /// </summary>
        internal virtual void ReplaceRefUnit(Unit oldUnit, Unit newUnit, bool keepReferenceName) { }

        #region IUnit members

        public virtual UnitType UnitType => UnitType.Unknown;

        public String DisplayText { get; set; }


        #endregion

        #region INamedBaseItem overrides
        public override ObjectType ObjectType
        {
            get { return ObjectType.Unit; }
        }

        public override string ObjectTypeName
        {
            get { return DataModel.Properties.Resources.kStrUnit; }
        }
        #endregion

        internal virtual void Copy(Unit source)
        {
            Comment = source.Comment;
            DisplayText = source.DisplayText;
        }

        /// <summary>
        /// A new visited set for each top-level call lets overrides stop on cyclic unit references;
        /// the base overload always answers false.
        /// </summary>
        public bool IsDependentOn(IUnit unit)
        {
            HashSet<IUnit> alreadyCheckedUnits = new HashSet<IUnit>();
            return IsDependentOn(unit, alreadyCheckedUnits);
        }

        /// <summary>
        /// A display text longer than 255 characters raises the result to VersionNumberAsap171; a
        /// null text leaves the base result unchanged.
        /// </summary>
        public override UInt16 GetMinimalASAP2Version()
        {
            var minimalVersion = base.GetMinimalASAP2Version();

            if (minimalVersion < Defines.VersionNumberAsap171)
            {
                if (DisplayText?.Length > 255)
                {
                    minimalVersion = Defines.VersionNumberAsap171;
                }
            }

            return minimalVersion;
        }

        /// <summary>
        /// Adds the display text to the base comparison; the unit type is not compared here.
        /// </summary>
        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName)) return false;

            if (!(item is Unit unit)) return false;

            if (!Comparison.AreEqual(DisplayText, unit.DisplayText)) return false;

            return true;
        }

        /// <summary>
        /// Unlike Typedef, keepReferenceName is passed on, so referrers can keep the unit's name
        /// after it is deleted.
        /// </summary>
        public override void DeleteFromDatabase(bool keepReferenceName, bool keepReferencesUntouched)
        {
            if (!keepReferencesUntouched)
            {
                mModule.ReplaceUnitReferences(this, null, keepReferenceName);
            }
            mModule.DeleteNamedItem(this);
        }

        /// <summary>
        /// The move runs on the current module before mModule is switched to the target.
        /// </summary>
        public override void MoveToModule(IModule module, string newName)
        {
            mModule.MoveNamedItem(this, module as Module, newName);
            mModule = module as Module;
        }

        internal virtual bool IsDependentOn(IUnit unit, HashSet<IUnit> alreadyCheckedUnits)
        {
            return false;
        }

        internal virtual void GetReferencingItemsForUnits(Dictionary<IUnit, ICollection<INamedBaseItem>> referencingItems)
        { }
    }

}
