namespace Vector.MCD.ASAP2.DataModel.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Vector.MCD.ASAP2.DataModel.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string kMissingVariantNameInVerbalConversion {
            get {
                return ResourceManager.GetString("kMissingVariantNameInVerbalConversion", resourceCulture);
            }
        }
        
        internal static string kStrAxisPoints {
            get {
                return ResourceManager.GetString("kStrAxisPoints", resourceCulture);
            }
        }
        
        internal static string kStrBlob {
            get {
                return ResourceManager.GetString("kStrBlob", resourceCulture);
            }
        }
        
        internal static string kStrBothCommonAndRescalAxis {
            get {
                return ResourceManager.GetString("kStrBothCommonAndRescalAxis", resourceCulture);
            }
        }
        
        internal static string kStrCalibrationObject {
            get {
                return ResourceManager.GetString("kStrCalibrationObject", resourceCulture);
            }
        }
        
        internal static string kStrCannotSetColorInIfData {
            get {
                return ResourceManager.GetString("kStrCannotSetColorInIfData", resourceCulture);
            }
        }
        
        internal static string kStrCharacteristic {
            get {
                return ResourceManager.GetString("kStrCharacteristic", resourceCulture);
            }
        }
        
        internal static string kStrConversionMethod {
            get {
                return ResourceManager.GetString("kStrConversionMethod", resourceCulture);
            }
        }
        
        internal static string kStrConversionTable {
            get {
                return ResourceManager.GetString("kStrConversionTable", resourceCulture);
            }
        }
        
        internal static string kStrFrame {
            get {
                return ResourceManager.GetString("kStrFrame", resourceCulture);
            }
        }
        
        internal static string kStrFunction {
            get {
                return ResourceManager.GetString("kStrFunction", resourceCulture);
            }
        }
        
        internal static string kStrGroup {
            get {
                return ResourceManager.GetString("kStrGroup", resourceCulture);
            }
        }

        internal static string kStrIfDataAddressUpdateError2 {
            get {
                return ResourceManager.GetString("kStrIfDataAddressUpdateError2", resourceCulture);
            }
        }
        
        internal static string kStrIfDataAddressUpdateError3 {
            get {
                return ResourceManager.GetString("kStrIfDataAddressUpdateError3", resourceCulture);
            }
        }
        
        internal static string kStrIfDataFormatErrorRecordLayoutStepSize {
            get {
                return ResourceManager.GetString("kStrIfDataFormatErrorRecordLayoutStepSize", resourceCulture);
            }
        }
        
        internal static string kStrInstance {
            get {
                return ResourceManager.GetString("kStrInstance", resourceCulture);
            }
        }
        
        internal static string kStrMeasurement {
            get {
                return ResourceManager.GetString("kStrMeasurement", resourceCulture);
            }
        }
        
        internal static string kStrMemorySegment {
            get {
                return ResourceManager.GetString("kStrMemorySegment", resourceCulture);
            }
        }
        
        internal static string kStrMissingAddressInformation {
            get {
                return ResourceManager.GetString("kStrMissingAddressInformation", resourceCulture);
            }
        }
        
        internal static string kStrMissingAxisPointsInLayout {
            get {
                return ResourceManager.GetString("kStrMissingAxisPointsInLayout", resourceCulture);
            }
        }
        
        internal static string kStrMissingAxisPointsInLayoutAxis {
            get {
                return ResourceManager.GetString("kStrMissingAxisPointsInLayoutAxis", resourceCulture);
            }
        }
        
        internal static string kStrMissingCharAtVarChar {
            get {
                return ResourceManager.GetString("kStrMissingCharAtVarChar", resourceCulture);
            }
        }
        
        internal static string kStrMissingCommonAxisRef {
            get {
                return ResourceManager.GetString("kStrMissingCommonAxisRef", resourceCulture);
            }
        }

        internal static string kStrMissingComparisonQuantity {
            get {
                return ResourceManager.GetString("kStrMissingComparisonQuantity", resourceCulture);
            }
        }
        
        internal static string kStrMissingCriterionAtForbidden {
            get {
                return ResourceManager.GetString("kStrMissingCriterionAtForbidden", resourceCulture);
            }
        }
        
        internal static string kStrMissingCriterionAtVarChar {
            get {
                return ResourceManager.GetString("kStrMissingCriterionAtVarChar", resourceCulture);
            }
        }
        
        internal static string kStrMissingCurveAxisRef {
            get {
                return ResourceManager.GetString("kStrMissingCurveAxisRef", resourceCulture);
            }
        }
        
        internal static string kStrMissingDataTypeInLayoutAxis {
            get {
                return ResourceManager.GetString("kStrMissingDataTypeInLayoutAxis", resourceCulture);
            }
        }
        
        internal static string kStrMissingFncValuesInLayout {
            get {
                return ResourceManager.GetString("kStrMissingFncValuesInLayout", resourceCulture);
            }
        }
        
        internal static string kStrMissingInputParameter {
            get {
                return ResourceManager.GetString("kStrMissingInputParameter", resourceCulture);
            }
        }

        internal static string kStrMissingInputQuantity {
            get {
                return ResourceManager.GetString("kStrMissingInputQuantity", resourceCulture);
            }
        }
        
        internal static string kStrMissingInputSignal {
            get {
                return ResourceManager.GetString("kStrMissingInputSignal", resourceCulture);
            }
        }
        
        internal static string kStrMissingLayout {
            get {
                return ResourceManager.GetString("kStrMissingLayout", resourceCulture);
            }
        }
        
        internal static string kStrMissingReferencedMap {
            get {
                return ResourceManager.GetString("kStrMissingReferencedMap", resourceCulture);
            }
        }
        
        internal static string kStrMissingReferencedUnitAtConv {
            get {
                return ResourceManager.GetString("kStrMissingReferencedUnitAtConv", resourceCulture);
            }
        }
        
        internal static string kStrMissingReferencedUnitAtUnit {
            get {
                return ResourceManager.GetString("kStrMissingReferencedUnitAtUnit", resourceCulture);
            }
        }
        
        internal static string kStrMissingRefGroupAtUserRights {
            get {
                return ResourceManager.GetString("kStrMissingRefGroupAtUserRights", resourceCulture);
            }
        }
        
        internal static string kStrMissingRescaleAxis {
            get {
                return ResourceManager.GetString("kStrMissingRescaleAxis", resourceCulture);
            }
        }
        
        internal static string kStrMissingRescaleInLayout {
            get {
                return ResourceManager.GetString("kStrMissingRescaleInLayout", resourceCulture);
            }
        }
        
        internal static string kStrMissingSelectorVariable {
            get {
                return ResourceManager.GetString("kStrMissingSelectorVariable", resourceCulture);
            }
        }
        
        internal static string kStrMissingTableAtConversion {
            get {
                return ResourceManager.GetString("kStrMissingTableAtConversion", resourceCulture);
            }
        }
        
        internal static string kStrMissingTypeDefinition {
            get {
                return ResourceManager.GetString("kStrMissingTypeDefinition", resourceCulture);
            }
        }
        
        internal static string kStrMissingVariantAtForbidden {
            get {
                return ResourceManager.GetString("kStrMissingVariantAtForbidden", resourceCulture);
            }
        }
        
        internal static string kStrMixedStructure {
            get {
                return ResourceManager.GetString("kStrMixedStructure", resourceCulture);
            }
        }
        
        internal static string kStrModule {
            get {
                return ResourceManager.GetString("kStrModule", resourceCulture);
            }
        }
        
        internal static string kStrRecordLayout {
            get {
                return ResourceManager.GetString("kStrRecordLayout", resourceCulture);
            }
        }
        
        internal static string kStrSelectorHasNoVerbalConversionTable {
            get {
                return ResourceManager.GetString("kStrSelectorHasNoVerbalConversionTable", resourceCulture);
            }
        }
        
        internal static string kStrSolveReferences {
            get {
                return ResourceManager.GetString("kStrSolveReferences", resourceCulture);
            }
        }
        
        internal static string kStrSystemConstant {
            get {
                return ResourceManager.GetString("kStrSystemConstant", resourceCulture);
            }
        }
        
        internal static string kStrTransformer {
            get {
                return ResourceManager.GetString("kStrTransformer", resourceCulture);
            }
        }
        
        internal static string kStrTypedef {
            get {
                return ResourceManager.GetString("kStrTypedef", resourceCulture);
            }
        }
        
        internal static string kStrUndefinedConversionMethod {
            get {
                return ResourceManager.GetString("kStrUndefinedConversionMethod", resourceCulture);
            }
        }
        
        internal static string kStrUndefinedFunction {
            get {
                return ResourceManager.GetString("kStrUndefinedFunction", resourceCulture);
            }
        }
        
        internal static string kStrUndefinedInverseTransformer {
            get {
                return ResourceManager.GetString("kStrUndefinedInverseTransformer", resourceCulture);
            }
        }
        
        internal static string kStrUndefinedMemorySegment {
            get {
                return ResourceManager.GetString("kStrUndefinedMemorySegment", resourceCulture);
            }
        }
        
        internal static string kStrUndefinedReference {
            get {
                return ResourceManager.GetString("kStrUndefinedReference", resourceCulture);
            }
        }
        
        internal static string kStrUnit {
            get {
                return ResourceManager.GetString("kStrUnit", resourceCulture);
            }
        }
        
        internal static string kStrUserRights {
            get {
                return ResourceManager.GetString("kStrUserRights", resourceCulture);
            }
        }
        
        internal static string kStrVariantCriterion {
            get {
                return ResourceManager.GetString("kStrVariantCriterion", resourceCulture);
            }
        }
        
        internal static string kStrWrongTableType {
            get {
                return ResourceManager.GetString("kStrWrongTableType", resourceCulture);
            }
        }
    }
}
