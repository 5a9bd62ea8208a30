/*
 * Holds the state of a shift-reduce parser built on the Gardens Point parser runtime (QUT.Gppg),
 * which uses NodeType for semantic values and LexLocation for source positions. Readonly fields
 * keep settings for the parser's lifetime. The writable fields each keep one reference to a
 * data-model object of a given interface type, so parser code can reach an object after creating
 * it.
 */
using Vector.MCD.ASAP2.DataModel;
using Vector.MCD.ASAP2.DataModel.Interface;
using System.Collections.Generic;
using System.Numerics;
using System.IO.Compression;

namespace Vector.MCD.ASAP2.Reader.Internal
{
internal partial class Parser: QUT.Gppg.ShiftReduceParser<NodeType, QUT.Gppg.LexLocation>
{
  /// <summary>
  /// The fields from here through mSignificantDigitsForDouble are readonly, so only a constructor
  /// or initializer can assign them, and they then stay fixed for this parser instance.
  /// </summary>
  private readonly IDatabase mDatabase;
  private readonly IInformation mInformationCallback;
  private readonly bool mIsDemoVersion;
  private readonly HashSet<string> mOptionalKeywords;
  private readonly HashSet<string> mOptionalSubKeywords;
  private readonly bool mParseGlobalAml;
  private readonly ushort mSignificantDigitsForDouble;
  /// <summary>
  /// Fields from here on are writable, and each holds one reference at a time, so assigning a new
  /// object replaces the one held before.
  /// </summary>
  private IAnnotation mAnnotation;
  private IAsciiTypedef mAsciiTypedef;
  private IAxisDescription mAxisDescription;
  private string mAxisName;
  private IAxisPts mAxisPts;
  private IAxisPtsTypedef mAxisPtsTypedef;
  private IBlob mBlob;
  private IBlobTypedef mBlobTypedef;
  private ICalibrationHandle mCalibrationHandle;
  private ICalibrationMethod mCalibrationMethod;
  private ICharacteristic mCharacteristic;
  private ICharacteristicTypedef mCharacteristicTypedef;
  private IConversionMethod mConversionMethod;
  private ICuboid mCuboid;
  private IAmlEnumeration mCurrentAmlEnum;
  private INamedBaseItem mCurrentItem;
  private ICurve mCurve;
  private ushort mDummyCounter;
  private int mEnumCounter;
  private IForbiddenCombination mForbiddenComb;
  private IFrame mFrame;
  private IFunction mFunction;
  /// <summary>
  /// Each of these counters is a ushort, holding 0 to 65535, and in the default unchecked context
  /// an increment past 65535 wraps to 0.
  /// </summary>
  private ushort mGlobalConversionCount;
  private ushort mGlobalLayoutCount;
  private ushort mGlobalTableCount;
  private ushort mGlobalTypedefCount;
  private ushort mGlobalVariableCount;
  private IGroup mGroup;
  private IInstance mInstance;
  private ILookupTableTypedef mLookupTableTypedef;
  private IMap mMap;
  private IMeasurement mMeasurement;
  private IMeasurementTypedef mMeasurementTypedef;
  private IMemorySegment mMemorySegment;
  private IModule mModule;
  private INumericTable mNumericTable;
  private string mObjectName;
  private ObjectType mObjectType;
  private string mObjectTypeName;
  private IInstanceOverwrite mOverwrite;
  private IRecordLayout mRecordLayout;
  private IStructureComponent mStructureComponent;
  private IStructureTypedef mStructureTypedef;
  private TokenListParser mTokenListParser;
  private ITransformer mTransformer;
  private IUnit mUnit;
  private IUserRights mUserRights;
  private IValueBlockTypedef mValueBlockTypedef;
  private IVariantCriterion mVariantCriterion;
  private IVerbalRangeTable mVerbalRangeTable;
  private IVerbalTable mVerbalTable;
}
}
