/*
 * Holds the options that control how the writer produces ASAP2 output. The parameterless
 * constructor sets the defaults, and the copy constructor takes every option from another
 * instance. The settings can be loaded from a string dictionary and stored to one under fixed
 * upper-case keys. ToDictionary writes each key that FromDictionary reads, so a round trip carries
 * every value across. FromDictionary changes only the settings whose keys are present, so it can
 * be applied on top of the defaults or of an earlier state. The encoding lives in a private field
 * and is mirrored as its web name in EncodingId through SetEncoding.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.Writer.Interface
{
   public class WriterSettings
   {
      /// <summary>
      /// Levels of SuppressVersionWarnings: none reports every object and keyword that the ASAP2 version
      /// cannot hold, all reports nothing; a level between them reports only the objects that are left out.
      /// </summary>
      public static class Suppression
      {
         public const int none = 0;
         public const int all = 2;
      }

      /// <summary>
      /// Sets the defaults: ASAP2Version 170, no suppression of version warnings, 12 significant
      /// digits for doubles and UTF-8 encoding. Every flag starts false except
      /// OmitRefMemorySegment, which starts true.
      /// </summary>
      public WriterSettings()
      {
         ASAP2Version = 170;
         SuppressVersionWarnings = 0;
         CreateInvalidCalibrationHandles = false;
         OmitModPar = false;
         OmitModCommon = false;
         OmitAml = false;
         ExportOnlyReferenced = false;
         OmitEmptyGroups = false;
         AddAmlCanapeExt = false;
         OmitInvalidReferencesInFolders = false;
         OmitSymbolLink = false;
         SignificantDigitsForDouble = 12;
         OptimizeEcuAddrExt = false;
         OptimizeByteOrder = false;
         OptimizeBitMask = false;
         OptimizeDeposit = false;
         OptimizeFormat = false;
         OptimizePhysUnit = false;
         OptimizeDisplayIdentifier = false;
         OptimizeAlignment = false;
         OptimizeExtendedLimits = false;
         // Goes through SetEncoding rather than the field, so EncodingId starts out as the
         // matching web name.
         SetEncoding(Encoding.UTF8);
         OmitRefMemorySegment = true;
         OmitSystemConstants = false;
         OmitGlobalIfData = false;
      }

      /// <summary>
      /// Copies every setting from other and throws if other is null. The encoding is passed
      /// through SetEncoding, so both instances refer to the same Encoding object and EncodingId is
      /// recomputed from it. An EncodingId assigned directly on other that does not match its
      /// encoding is therefore not carried over.
      /// </summary>
      public WriterSettings(WriterSettings other)
      {
         ASAP2Version = other.ASAP2Version;
         SuppressVersionWarnings = other.SuppressVersionWarnings;
         CreateInvalidCalibrationHandles = other.CreateInvalidCalibrationHandles;
         OmitModPar = other.OmitModPar;
         OmitModCommon = other.OmitModCommon;
         OmitAml = other.OmitAml;
         ExportOnlyReferenced = other.ExportOnlyReferenced;
         OmitEmptyGroups = other.OmitEmptyGroups;
         AddAmlCanapeExt = other.AddAmlCanapeExt;
         OmitInvalidReferencesInFolders = other.OmitInvalidReferencesInFolders;
         OmitSymbolLink = other.OmitSymbolLink;
         SignificantDigitsForDouble = other.SignificantDigitsForDouble;
         OptimizeEcuAddrExt = other.OptimizeEcuAddrExt;
         OptimizeByteOrder = other.OptimizeByteOrder;
         OptimizeBitMask = other.OptimizeBitMask;
         OptimizeDeposit = other.OptimizeDeposit;
         OptimizeFormat = other.OptimizeFormat;
         OptimizePhysUnit = other.OptimizePhysUnit;
         OptimizeDisplayIdentifier = other.OptimizeDisplayIdentifier;
         OptimizeAlignment = other.OptimizeAlignment;
         OptimizeExtendedLimits = other.OptimizeExtendedLimits;
         SetEncoding(other.GetEncoding());
         OmitRefMemorySegment = other.OmitRefMemorySegment;
         OmitSystemConstants = other.OmitSystemConstants;
         OmitGlobalIfData = other.OmitGlobalIfData;
      }

      public bool OmitRefMemorySegment { get; set; }
      public bool OptimizeEcuAddrExt {get; set;}
      public bool OptimizeByteOrder {get; set;}
      public bool OptimizeBitMask {get; set;}
      public bool OptimizeDeposit {get; set;}
      public bool OptimizeFormat {get; set;}
      public bool OptimizePhysUnit {get; set;}
      public bool OptimizeDisplayIdentifier {get; set;}
      public bool OptimizeAlignment {get; set;}
      public bool OptimizeExtendedLimits {get; set;}
      public bool OmitModPar { get; set; }
      public bool OmitModCommon { get; set; }
      public bool OmitAml { get; set; }
      public UInt16 ASAP2Version { get; set; }
      /// <summary>
      /// FromDictionary stores any integer it parses here, without limiting it to the Suppression
      /// constants.
      /// </summary>
      public int SuppressVersionWarnings { get; set; }
      public bool CreateInvalidCalibrationHandles { get; set; }
      public bool ExportOnlyReferenced { get; set; }
      public bool OmitEmptyGroups { get; set; }
      public bool AddAmlCanapeExt { get; set; }
      public bool OmitInvalidReferencesInFolders { get; set; }
      public bool OmitSymbolLink { get; set; }
      /// <summary>
      /// The default is 12, and FromDictionary accepts 0 to 65535, as UInt16 allows.
      /// </summary>
      public UInt16 SignificantDigitsForDouble { get; set; }

      /// <summary>
      /// Web name of the current encoding, kept in step by SetEncoding. Assigning it directly does
      /// not change what GetEncoding returns, and ToDictionary writes the encoding's own name, not
      /// this property.
      /// </summary>
      public string EncodingId { get; set; }
      /// <summary>
      /// Backing store read by GetEncoding. Only SetEncoding writes it, which is where it and
      /// EncodingId change together.
      /// </summary>
      Encoding mEncoding;
      public Encoding GetEncoding()
      {
         return mEncoding;
      }
      
      /// <summary>
      /// Passing null stores null and clears EncodingId.
      /// </summary>
      public void SetEncoding(Encoding encoding) 
      {
         mEncoding = encoding;
         EncodingId = encoding != null ? encoding.WebName : null;
      }

      public bool OmitSystemConstants { get; set; }
      public bool OmitGlobalIfData { get; set; }

      /// <summary>
      /// Applies only the keys that are present and leaves every other setting as it was. Boolean
      /// keys go through IsBool, so a present key with an unrecognised value such as "no" or
      /// "false" sets the flag to false rather than leaving it alone.
      /// </summary>
      public void FromDictionary(IDictionary<string, string> dictionary)
      {
         string value; 
         int i;

         // A value that does not parse is ignored here, unlike the numeric keys further down,
         // which use Parse and throw.
         if (dictionary.TryGetValue("SUPPRESS_VERSION_WARNINGS", out value) && Int32.TryParse(value, out i))
         {
            SuppressVersionWarnings = i;
         }

         if (dictionary.TryGetValue("EXPORT_ONLY_REFERENCED", out value))
         {
            ExportOnlyReferenced = IsBool(value);
         }

         if (dictionary.TryGetValue("CREATE_INVALID_CALIBRATION_HANDLES", out value))
         {
            CreateInvalidCalibrationHandles = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_AML", out value))
         {
            OmitAml = IsBool(value);
         }

         if (dictionary.TryGetValue("ADD_AML_CANAPE_EXR", out value))
         {
            AddAmlCanapeExt = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_REF_MEMORY_SEGMENT", out value))
         {
            OmitRefMemorySegment = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_EMPTY_GROUPS", out value))
         {
            OmitEmptyGroups = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_INVALID_REFERENCES_IN_FOLDERS", out value))
         {
            OmitInvalidReferencesInFolders = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_ECU_ADDRESS_EXTENSION", out value))
         {
            OptimizeEcuAddrExt = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_LOCAL_BYTE_ORDER", out value))
         {
            OptimizeByteOrder = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_EMPTY_BIT_MASK", out value))
         {
            OptimizeBitMask = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_LOCAL_DEPOSIT", out value))
         {
            OptimizeDeposit = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_LOCAL_FORMAT", out value))
         {
            OptimizeFormat = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_LOCAL_UNIT", out value))
         {
            OptimizePhysUnit = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_DISPLAY_IDENTIFIER", out value))
         {
            OptimizeDisplayIdentifier = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_LOCAL_ALIGNMENT", out value))
         {
            OptimizeAlignment = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_EXTENDED_LIMITS", out value))
         {
            OptimizeExtendedLimits = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_MOD_PAR", out value))
         {
            OmitModPar = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_MOD_COMMON", out value))
         {
            OmitModCommon = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_SYMBOL_LINK", out value))
         {
            OmitSymbolLink = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_SYSTEM_CONSTANTS", out value))
         {
            OmitSystemConstants = IsBool(value);
         }

         if (dictionary.TryGetValue("REMOVE_GLOBAL_IF_DATA", out value))
         {
            OmitGlobalIfData = IsBool(value);
         }

         // Empty text is skipped. Non-numeric text throws FormatException and values above 65535
         // throw OverflowException, and the settings read before this point stay applied.
         if (dictionary.TryGetValue("SIGNIFICANT_DIGITS_FOR_DOUBLE", out value) && !String.IsNullOrEmpty(value))
         {
            SignificantDigitsForDouble = UInt16.Parse(value);
         }

         if (dictionary.TryGetValue("ENCODING", out value))
         {
            // Takes the name as ToDictionary writes it, for example "utf-8". An unknown name
            // throws ArgumentException before ASAP2_VERSION is read.
            SetEncoding(Encoding.GetEncoding(value));
         }

         // Follows the same parse rules as SIGNIFICANT_DIGITS_FOR_DOUBLE.
         if (dictionary.TryGetValue("ASAP2_VERSION", out value) && !String.IsNullOrEmpty(value))
         {
            ASAP2Version = UInt16.Parse(value);
         }

      }

      /// <summary>
      /// Writes every setting through the indexer, which adds missing keys and overwrites existing
      /// ones while leaving unrelated keys in place. Flags come out as "True" or "False", which
      /// IsBool reads back correctly because it upper-cases them to "TRUE" or "FALSE". Numbers use
      /// their ToString form and the encoding uses its web name, so the output can be fed straight
      /// back into FromDictionary.
      /// </summary>
      public void ToDictionary(IDictionary<string, string> dictionary)
      {
         dictionary["SUPPRESS_VERSION_WARNINGS"] = SuppressVersionWarnings.ToString();
         dictionary["EXPORT_ONLY_REFERENCED"] = ExportOnlyReferenced.ToString();
         dictionary["CREATE_INVALID_CALIBRATION_HANDLES"] = CreateInvalidCalibrationHandles.ToString();
         dictionary["REMOVE_AML"] = OmitAml.ToString();
         dictionary["ADD_AML_CANAPE_EXR"] = AddAmlCanapeExt.ToString(); 
         dictionary["REMOVE_REF_MEMORY_SEGMENT"] = OmitRefMemorySegment.ToString();
         dictionary["REMOVE_EMPTY_GROUPS"] = OmitEmptyGroups.ToString();
         dictionary["REMOVE_INVALID_REFERENCES_IN_FOLDERS"] = OmitInvalidReferencesInFolders.ToString();
         dictionary["REMOVE_ECU_ADDRESS_EXTENSION"] = OptimizeEcuAddrExt.ToString();
         dictionary["REMOVE_LOCAL_BYTE_ORDER"] = OptimizeByteOrder.ToString();
         dictionary["REMOVE_EMPTY_BIT_MASK"] = OptimizeBitMask.ToString();
         dictionary["REMOVE_LOCAL_DEPOSIT"] = OptimizeDeposit.ToString();
         dictionary["REMOVE_LOCAL_FORMAT"] = OptimizeFormat.ToString();
         dictionary["REMOVE_LOCAL_UNIT"] = OptimizePhysUnit.ToString();
         dictionary["REMOVE_DISPLAY_IDENTIFIER"] = OptimizeDisplayIdentifier.ToString();
         dictionary["REMOVE_LOCAL_ALIGNMENT"] = OptimizeAlignment.ToString();
         dictionary["REMOVE_EXTENDED_LIMITS"] = OptimizeExtendedLimits.ToString();
         dictionary["REMOVE_MOD_PAR"] = OmitModPar.ToString();
         dictionary["REMOVE_MOD_COMMON"] = OmitModCommon.ToString();
         dictionary["REMOVE_SYMBOL_LINK"] = OmitSymbolLink.ToString();
         dictionary["SIGNIFICANT_DIGITS_FOR_DOUBLE"] = SignificantDigitsForDouble.ToString();
         dictionary["ENCODING"] = GetEncoding().WebName;
         dictionary["ASAP2_VERSION"] = ASAP2Version.ToString();
         dictionary["REMOVE_SYSTEM_CONSTANTS"] = OmitSystemConstants.ToString();
         dictionary["REMOVE_GLOBAL_IF_DATA"] = OmitGlobalIfData.ToString();
      }

      /// <summary>
      /// Upper-cases the text and then matches it against TRUE, YES, Y and 1. For example, "yes"
      /// becomes "YES" and returns true, while "0", "off" or an empty string returns false.
      /// </summary>
      bool IsBool(string value)
      {
         value = value.ToUpperInvariant();
         return value == "TRUE" || value == "YES" || value == "Y" || value == "1";
      }
   }
}
