namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// This enumeration defines the type of error that occured
  /// </summary>
  public enum ErrorCode:int
  {
    /// <summary>
    /// Internal error of ASAP2 Library 
    /// </summary>
    InternalError = 0,
    /// <summary>
    /// Unable to resolve a reference
    /// </summary>
    UnresolvedReference,
    /// <summary>
    /// The referenced object in the A2L file is of wrong type.
    /// </summary>
    ReferenceToWrongObjectType,
    /// <summary>
    /// Mixed structures of fix and standard axis can cause errors in the
    /// reference page (RAM/ROM) calculation as well as in the measurement memory usage calculation
    /// </summary>
    MixedStructures,
    /// <summary>
    /// The record layout does not contain either the required index or data layout information
    /// </summary>
    MissingInformationInLayout,
    /// <summary>
    /// Rescale axis usage can reduce the number or measurements during measurement
    /// </summary>
    RescaleAxisUsage,
    /// <summary>
    /// There is not starting address specified for this component
    /// </summary>
    MissingAddressInformation,
    /// <summary>
    /// You AML definition is not well formed.
    /// </summary>
    WrongAmlDescription,
    /// <summary>
    /// A verbal selector conversion is specified where no verbal conversion exists.
    /// </summary>
    MissingVerbalConversionForSelector,
    /// <summary>
    /// A verbal conversion lacks a variant name.
    /// </summary>
    MissingVariantNameInVerbalConversion
  }
}
