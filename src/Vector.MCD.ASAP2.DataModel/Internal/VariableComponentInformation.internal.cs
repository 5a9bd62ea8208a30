namespace Vector.MCD.ASAP2.DataModel.Internal
{
  /// <summary>
  /// Class info containing information about variable components
  /// </summary>
  internal class VariableComponentInformation
  {
    #region Constructor

    /// <summary>
    /// Set the parameters of the class
    /// </summary>
    /// <param name="variable">The variable, which has the described component</param>
    /// <param name="name">the name of the component</param>
    /// <param name="typedef">the typedef of the component</param>
    internal VariableComponentInformation (Variable variable, string name, Typedef typedef)
    {
      // No null checks are made here, so null arguments are stored as given.
      Name = name;
      Typedef = typedef;
      Variable = variable;
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="other">The other variable component information to copy values from</param>
    internal VariableComponentInformation (VariableComponentInformation other)
    {
      Name = other.Name;
      Typedef = other.Typedef;
      Variable = other.Variable;
    }


    /// <summary>
    /// Gets or sets the name of the component
    /// </summary>
    internal string Name { get; set; }

    /// <summary>
    /// Gets the type of the component
    /// </summary>
    internal Typedef Typedef { get; }

    /// <summary>
    /// Gets the variable containing the component
    /// </summary>
    internal Variable Variable { get; }

    #endregion
  }
}
