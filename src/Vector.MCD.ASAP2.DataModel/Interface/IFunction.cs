namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IFunction : IFolder
  {
    /// <summary>
    /// Gets or sets the Version
    /// </summary>
    string Version { get; set; }

    /// <summary>
    /// Gets or sets the ComponentType
    /// </summary>
    string ComponentType { get; set; }

    /// <summary>
    /// Gets or sets the ComponentProtoType
    /// </summary>
    string ComponentProtoType { get; set; }


    /// <summary>
    /// Read-only summary of the component fields above. It has no setter of its own.
    /// </summary>
    bool HasComponentInfo { get; }
  }
}
