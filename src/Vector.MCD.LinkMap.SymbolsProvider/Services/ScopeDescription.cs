/*
 * A value object that names one level of a scope chain by its runtime type and name. Chains built
 * from the data model and chains parsed from unique-name text can then be compared element by
 * element.
 */
using System;
using Vector.MCD.LinkMap.DataModel;

namespace Vector.MCD.LinkMap.SymbolsProvider.Services
{
    public class ScopeDescription 
    {
        public ScopeDescription(Type type, String name)
        {
            TypeOfScope = type;
            Name = name;
        }
        public String Name { get; }

        public Type TypeOfScope { get; }

        public bool Equals(ScopeDescription other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Both parts must match. The type comparison is exact, so a subclass of a scope type
            // does not equal its base.
            return Equals(TypeOfScope, other.TypeOfScope) &&
                   String.Equals(Name, other.Name);
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;

            var other = obj as ScopeDescription;
            if(other != null)
                return Equals(other);

            return false;
        }

        public override int GetHashCode()
        {
            // Requires a non-null Name and TypeOfScope; equal objects hash equally because both
            // parts feed the XOR.
            return Name.GetHashCode() ^ TypeOfScope.GetHashCode();
        }

        public static bool operator ==(ScopeDescription left, ScopeDescription right)
        {
            // The static Object.Equals handles null operands before it calls the override, so two
            // nulls compare equal.
            return Equals(left, right);
        }

        public static bool operator !=(ScopeDescription left, ScopeDescription right)
        {
            return !Equals(left, right);
        }
    }
}
