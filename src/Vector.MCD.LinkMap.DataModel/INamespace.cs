namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A namespace scope.
    /// </summary>
    public interface INamespace : IScope
    {
    }
}
