namespace PelteRia.Utility.FormulaParser.Properties {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Ruft die zwischengespeicherte ResourceManager-Instanz ab, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PelteRia.Utility.FormulaParser.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcensuchvorgänge, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Different axis values ähnelt.
        /// </summary>
        internal static string kStrDifferentAxisValues {
            get {
                return ResourceManager.GetString("kStrDifferentAxisValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Different dimensions ähnelt.
        /// </summary>
        internal static string kStrDifferentDimensions {
            get {
                return ResourceManager.GetString("kStrDifferentDimensions", resourceCulture);
            }
        }
        
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Different number of axes points ähnelt.
        /// </summary>
        internal static string kStrDifferentNumberOfAxesPoints {
            get {
                return ResourceManager.GetString("kStrDifferentNumberOfAxesPoints", resourceCulture);
            }
        }
        
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Different type of input parameters ähnelt.
        /// </summary>
        internal static string kStrDifferentTypeOfInputParameters {
            get {
                return ResourceManager.GetString("kStrDifferentTypeOfInputParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error in [%s]: Division by zero. ähnelt.
        /// </summary>
        internal static string kStrDivisionByZero {
            get {
                return ResourceManager.GetString("kStrDivisionByZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error in calculation ähnelt.
        /// </summary>
        internal static string kStrErrorInCalculation {
            get {
                return ResourceManager.GetString("kStrErrorInCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error in conversion ähnelt.
        /// </summary>
        internal static string kStrErrorInConversion {
            get {
                return ResourceManager.GetString("kStrErrorInConversion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Input provider error for parameter %d ähnelt.
        /// </summary>
        internal static string kStrInputProviderError {
            get {
                return ResourceManager.GetString("kStrInputProviderError", resourceCulture);
            }
        }
        
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invalid operator for CalculatedParameter: %s ähnelt.
        /// </summary>
        internal static string kStrInvalidOperatorForCalculation {
            get {
                return ResourceManager.GetString("kStrInvalidOperatorForCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invalid operator for raw-phys conversion: %s ähnelt.
        /// </summary>
        internal static string kStrInvalidOperatorForRawPhysConversion {
            get {
                return ResourceManager.GetString("kStrInvalidOperatorForRawPhysConversion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Logarithm of zero ähnelt.
        /// </summary>
        internal static string kStrLogarithmZero {
            get {
                return ResourceManager.GetString("kStrLogarithmZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Monotony error in interpolation ähnelt.
        /// </summary>
        internal static string kStrMonotonyErrorInInterpolation {
            get {
                return ResourceManager.GetString("kStrMonotonyErrorInInterpolation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Index number has to be equal greater or zero ähnelt.
        /// </summary>
        internal static string kStrNegativeIndexExpected {
            get {
                return ResourceManager.GetString("kStrNegativeIndexExpected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Value is not compiled ähnelt.
        /// </summary>
        internal static string kStrNotCompiled {
            get {
                return ResourceManager.GetString("kStrNotCompiled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Operation %s is only allowed for scalar input values ähnelt.
        /// </summary>
        internal static string kStrOperationOnlyForScalar {
            get {
                return ResourceManager.GetString("kStrOperationOnlyForScalar", resourceCulture);
            }
        }
        
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stack underflow ähnelt.
        /// </summary>
        internal static string kStrStackUnderflow {
            get {
                return ResourceManager.GetString("kStrStackUnderflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Syntax error in [%s]: %s ähnelt.
        /// </summary>
        internal static string kStrSyntaxErrorInFormula {
            get {
                return ResourceManager.GetString("kStrSyntaxErrorInFormula", resourceCulture);
            }
        }
        
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Target value dimension inconsistent with specified dimension ähnelt.
        /// </summary>
        internal static string kStrTargetDimensionDoesNotMatch {
            get {
                return ResourceManager.GetString("kStrTargetDimensionDoesNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error in [%s]: Too much recursions. ähnelt.
        /// </summary>
        internal static string kStrTooMuchRecursions {
            get {
                return ResourceManager.GetString("kStrTooMuchRecursions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unknown function ähnelt.
        /// </summary>
        internal static string kStrUnknownFunction {
            get {
                return ResourceManager.GetString("kStrUnknownFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unknown symbol in formula: %s ähnelt.
        /// </summary>
        internal static string kStrUnknownSymbol {
            get {
                return ResourceManager.GetString("kStrUnknownSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wrong number of input values in interpolation: %d found, %d expected ähnelt.
        /// </summary>
        internal static string kStrWrongInputNumberInInterpolation {
            get {
                return ResourceManager.GetString("kStrWrongInputNumberInInterpolation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wrong type of target object: %s, only CCP, Double or Integer are allowed ähnelt.
        /// </summary>
        internal static string kStrWrongTargetObjectType {
            get {
                return ResourceManager.GetString("kStrWrongTargetObjectType", resourceCulture);
            }
        }
    }
}
