/*
 * Reads and rewrites the address, symbol link and display data stored in a parsed IF_DATA tree,
 * and renders that tree back to AML text. All state lives in the wrapped instance, and the setters
 * change it in place. Most methods first test which protocol tag is present: CANAPE/CANAPE_EXT,
 * ASAP1B_CCP, the ETK group, ASAP1B_MCMESS or ASAP1B_ADDRESS. They then find a child by name with
 * FindChild and reach its fields by position with ElementAt, casting to IfDataValue or
 * IfDataString. A missing element or a wrong cast throws. The address and symbol methods catch
 * this and report it only when both module and variable are given. GetBlobText catches it and
 * falls back to generic rendering.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Threading;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
	/// <summary>
	/// class that implements IIfDataObject for parsed file format
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Bug in FxCop, fixed with version 1.36.")]
	internal class IfDataParsedObject : IfDataObject
	{
		/// <summary>
		/// Shared by all instances and built lazily by the first constructor call that finds it
		/// null.
		/// </summary>
		private static CultureInfo sCultureInfo;
        /// <summary>
        /// The wrapped tree; every query and update below goes through it.
        /// </summary>
        private readonly IfDataInstance mIfDataInstance;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="instance">initial instance</param>
		/// <param name="typeName">name of structure type</param>
        public IfDataParsedObject(IIfDataInstance instance, string typeName)
            : base(typeName)
		{
			// The as cast yields null for any IIfDataInstance that is not an IfDataInstance, so
			// the concrete type is a precondition for the methods below.
			mIfDataInstance = (instance as IfDataInstance);

			if (null == sCultureInfo)
			{
				// The current culture may be read-only; Clone gives a writable copy, so the
				// decimal separator can be set to '.' without touching the thread's own culture.
				sCultureInfo = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
				sCultureInfo.NumberFormat.NumberDecimalSeparator = ".";
			}
		}

		#region IIfDataObject implementation
		/// <summary>
		/// IIfDataInstance object
		/// </summary>
        public override IIfDataInstance IfDataInstance
		{
			get { return mIfDataInstance; }
		}

		/// <summary>
		/// Convert the IF_DATA to its AML text
		/// </summary>
		/// <param name="prefix">initial line indent</param>
		/// <param name="significantDigitsForDouble">significant digits for double values</param>
		/// <param name="indent">additional indent increment</param>
		/// <returns>AML text</returns>
		public override string GetBlobText(string prefix, uint significantDigitsForDouble, int indent)
		{
            // Only the CANAPE_EXT type gets a hand-built layout; every other type name goes
            // straight to the generic rendering at the end.
            if (Comparison.AreEqual(TypeName, "CANAPE_EXT"))
            {
                StringBuilder text = new StringBuilder();

                // Fields are read by fixed position and cast to fixed types, so a shorter struct
                // or a different element type throws here and lands in the catch below.
                try
                {
                    var canape = mIfDataInstance.FindChild("CANAPE_EXT");
                    // If no CANAPE_EXT child is found, nothing is appended and the method returns
                    // an empty string rather than the generic rendering.
                    if (canape != null)
                    {
                        // print all necessary elements
                        text.Append("      /begin IF_DATA CANAPE_EXT\n        100");

                        // LINK_MAP is optional and is written with eight positional fields: a
                        // quoted symbol name, the address in hex, four values in their default
                        // formatting, an extension in hex and a last value.
                        IfDataStruct linkMap = canape.FindChild("LINK_MAP") as IfDataStruct;
                        if (linkMap != null)
                        {
                            text.Append("\n        LINK_MAP \"");
                            IfDataString arrayName = (IfDataString)linkMap.ElementAt(0);
                            text.Append(arrayName.Text);
                            text.Append("\" 0x");
                            // Converted to int before hex formatting, so 4660 prints as 1234 and a
                            // negative value prints as eight hex digits in two's complement, e.g.
                            // -1 as FFFFFFFF.
                            int address = (int)((IfDataValue)linkMap.ElementAt(1)).Value;
                            text.Append(address.ToString("X"));
                            text.Append(" ");
                            text.Append(((IfDataValue)linkMap.ElementAt(2)).Value);
                            text.Append(" ");
                            text.Append(((IfDataValue)linkMap.ElementAt(3)).Value);
                            text.Append(" ");
                            text.Append(((IfDataValue)linkMap.ElementAt(4)).Value);
                            text.Append(" ");
                            text.Append(((IfDataValue)linkMap.ElementAt(5)).Value);
                            text.Append(" 0x");
                            // The extension is narrowed to UInt16 before hex formatting, so 16
                            // prints as 10.
                            UInt16 extension = (UInt16)((IfDataValue)linkMap.ElementAt(6)).Value;
                            text.Append(extension.ToString("X"));
                            text.Append(" ");
                            text.Append(((IfDataValue)linkMap.ElementAt(7)).Value);
                        }

                        // DISPLAY is optional: the color is written in hex, then the minimum and
                        // maximum as doubles.
                        IfDataStruct display = canape.FindChild("DISPLAY") as IfDataStruct;
                        if (display != null)
                        {
                            text.Append("\n        DISPLAY 0x");
                            int color = (int)((IfDataValue)display.ElementAt(0)).Value;
                            text.Append(color.ToString("X"));
                            text.Append(" ");

                            // With significantDigitsForDouble 4, the format is G4 and 3.14159
                            // prints as 3.142. With 0, the G format uses the type's default
                            // precision.
                            string numberFormat = string.Format("G{0}", significantDigitsForDouble);

                            double displayMin = (double)((IfDataValue)display.ElementAt(1)).Value;
                            // The invariant culture keeps '.' as the decimal separator whatever
                            // the thread culture is.
                            text.Append(displayMin.ToString(numberFormat, CultureInfo.InvariantCulture));
                            text.Append(" ");
                            double displayMax = (double)((IfDataValue)display.ElementAt(2)).Value;
                            text.Append(displayMax.ToString(numberFormat, CultureInfo.InvariantCulture));
                        }

                        IfDataStruct virtualConversion = canape.FindChild("VIRTUAL_CONVERSION") as IfDataStruct;
                        if (virtualConversion != null)
                        {
                            // The conversion text is copied as stored between the quotes.
                            text.Append("\n        VIRTUAL_CONVERSION \"");
                            string conversionText = ((IfDataString)virtualConversion.ElementAt(0)).Text;
                            text.Append(conversionText);
                            text.Append("\"");
                        }
 
                        // The closing line is written only when CANAPE_EXT was found, matching the
                        // opening line.
                        text.Append("\n      /end IF_DATA");
                    }
                }
                catch (Exception)
                {
                    // Any failure while building the custom layout discards the partial text. Note
                    // the argument order here is prefix, indent, digits, unlike this method's
                    // prefix, digits, indent.
                    return mIfDataInstance.ToString(prefix, indent, significantDigitsForDouble);
                }

                return text.ToString();
            }

		    return mIfDataInstance.ToString(prefix, indent, significantDigitsForDouble);
		}

        /// <summary>
        /// Clone ifdata object
        /// </summary>
        /// <returns>cloned object</returns>
        public override IIfDataObject Clone()
        {
            // A new wrapper over a clone of the instance with the same type name; the static
            // culture is already set, so the constructor leaves it alone.
            return new IfDataParsedObject(mIfDataInstance.Clone(), TypeName);
        }
		#endregion

		#region Internal functions
		/// <summary>
		/// Get the address, if available
		/// </summary>
		/// <param name="address">the address</param>
		/// <returns>whether the address is stored</returns>
		public override bool GetAddress(ref uint address)
		{
			// Placeholder ref targets for the full overload. Only the address reaches the caller,
			// and passing null module and variable means failures return false without a report.
			int offset = 0;
			string symbolName = String.Empty;
			return GetAddress(ref address, ref offset, ref symbolName, null, null);
		}

		/// <summary>
		/// Get the address, if available
		/// </summary>
		/// <param name="address">the address</param>
		/// <param name="offset">the optional offset</param>
		/// <param name="symbolName">the possibly available symbol name</param>
		/// <param name="module">the module</param>
		/// <param name="variable">the variable</param>
		/// <returns>whether the address is stored</returns>
		internal override bool GetAddress(ref uint address, ref int offset, ref string symbolName, Module module, IVariable variable)
		{
            // The tag groups are tried in else-if order, so the first matching group decides the
            // result. An instance with both CANAPE and ASAP1B_CCP but no LINK_MAP returns false
            // without trying the CCP blobs.
            try
            {
                // CANAPE?
                if (mIfDataInstance.HasElement("CANAPE_EXT")
                    || mIfDataInstance.HasElement("CANAPE"))
                {
                    // LINK_MAP is looked up on the instance directly, not under the CANAPE_EXT
                    // child as GetBlobText does.
                    IfDataStruct linkMap = mIfDataInstance.FindChild("LINK_MAP") as IfDataStruct;
                    if (linkMap != null)
                    {
                        // symbolName is assigned before the numeric casts, so if a later cast
                        // throws, the caller still sees the new name while the method returns
                        // false.
                        symbolName = ((IfDataString)linkMap.ElementAt(0)).Text;
                        int addr = (int)((IfDataValue)linkMap.ElementAt(1)).Value;
                        offset = (int)((IfDataValue)linkMap.ElementAt(4)).Value;
                        // The stored address is field 1 plus the offset in field 4, e.g. 0x1000 +
                        // 0x20 gives 0x1020. SetAddress subtracts the offset again, so the two
                        // round-trip.
                        address = (uint)(addr + offset);

                        return true;
                    }
                }
                // CCP?
                else if (mIfDataInstance.HasElement("ASAP1B_CCP"))
                {
                    // CCP checks KP_BLOB before DP_BLOB and keeps the address at position 1,
                    // unlike the ETK group which uses position 0.
                    IfDataStruct kpBlob = mIfDataInstance.FindChild("KP_BLOB") as IfDataStruct;
                    if (kpBlob != null)
                    {
                        address = (uint)((IfDataValue)kpBlob.ElementAt(1)).Value;
                        return true;
                    }
                    IfDataStruct dpBlob = mIfDataInstance.FindChild("DP_BLOB") as IfDataStruct;
                    if (dpBlob != null)
                    {
                        address = (uint)((IfDataValue)dpBlob.ElementAt(1)).Value;
                        return true;
                    }
                }
                // ETK?
                else if (mIfDataInstance.HasElement("ETK")
                    || mIfDataInstance.HasElement("ASAP1B_ETK")
                    || mIfDataInstance.HasElement("ASAP1B_DIAGNOSTIC_SERVICES")
                    || mIfDataInstance.HasElement("ASAP1B_KWP2000"))
                {
                    // ETK, ASAP1B_ETK, diagnostic services and KWP2000 share one layout: the
                    // address is the first field of KP_BLOB, else of DP_BLOB.
                    IfDataStruct kpBlob = mIfDataInstance.FindChild("KP_BLOB") as IfDataStruct;
                    if (kpBlob != null)
                    {
                        address = (uint)((IfDataValue)kpBlob.ElementAt(0)).Value;
                        return true;
                    }
                    IfDataStruct dpBlob = mIfDataInstance.FindChild("DP_BLOB") as IfDataStruct;
                    if (dpBlob != null)
                    {
                        address = (uint)((IfDataValue)dpBlob.ElementAt(0)).Value;
                        return true;
                    }
                }
                // MCMess?
                else if (mIfDataInstance.HasElement("ASAP1B_MCMESS"))
                {
                    IfDataStruct kpBlob = mIfDataInstance.FindChild("KP_BLOB") as IfDataStruct;
                    if (kpBlob != null)
                    {
                        // Read as int and then reinterpreted as uint, matching SetAddress, which
                        // writes an int here; e.g. -16 becomes 0xFFFFFFF0.
                        address = (uint)(int)((IfDataValue)kpBlob.ElementAt(0)).Value;
                        return true;
                    }
                    IfDataStruct dpBlob = mIfDataInstance.FindChild("DP_BLOB") as IfDataStruct;
                    if (dpBlob != null)
                    {
                        address = (uint)((IfDataValue)dpBlob.ElementAt(0)).Value;
                        return true;
                    }
                }
                else if (mIfDataInstance.HasElement("ASAP1B_ADDRESS"))
                {
                    // Under ASAP1B_ADDRESS the blobs are plain values, not structs. If they are
                    // structs, the as cast gives null and the method falls through to false.
                    IfDataValue kpBlob = mIfDataInstance.FindChild("KP_BLOB") as IfDataValue;
                    if (kpBlob != null)
                    {
                        address = (uint)kpBlob.Value;
                        return true;
                    }

                    IfDataValue dpBlob = mIfDataInstance.FindChild("DP_BLOB") as IfDataValue;
                    if (dpBlob != null)
                    {
                        address = (uint)dpBlob.Value;
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // Errors are reported only when the caller supplies both module and variable;
                // otherwise the failure just yields false.
                if (module != null && variable != null)
                {
                    string message = String.Format(
                        Properties.Resources.kStrIfDataAddressUpdateError3,
                        variable.ObjectTypeName, variable.Name, TypeName);

                    module.NotificationHandler.ErrorMessage(
                        ErrorCode.UnresolvedReference, variable, message, null);
                }
            }

		    // Reached when no known tag is present, when the matching group has none of its blobs,
		    // or after a caught failure.
		    return false;
		}

		/// <summary>
		/// Get a possibly available symbollink
		/// </summary>
		/// <param name="symbolName">the possibly available symbol name</param>
		/// <param name="offset">the offset to the symbol</param>
		/// <param name="module">the module</param>
		/// <param name="variable">the variable</param>
		internal override void GetSymbolLink(ref string symbolName, ref int offset, Module module, Variable variable)
		{
            // Only CANAPE and CANAPE_EXT carry a symbol link. For other tags, or without a
            // LINK_MAP, both ref arguments keep the caller's values.
            try
            {
                // CANAPE?
                if (mIfDataInstance.HasElement("CANAPE_EXT")
                    || mIfDataInstance.HasElement("CANAPE"))
                {
                    IfDataStruct linkMap = mIfDataInstance.FindChild("LINK_MAP") as IfDataStruct;
                    if (linkMap != null)
                    {
                        symbolName = ((IfDataString)linkMap.ElementAt(0)).Text;
                        // Field 4 is the same offset that GetAddress adds to the base address.
                        offset = (int)((IfDataValue)linkMap.ElementAt(4)).Value;
                    }
                }
            }
            catch (Exception)
            {
                // Failures are reported with a different message resource from the address
                // methods, and again only when module and variable are given.
                if (module != null && variable != null)
                {
                    string message = String.Format(
                        Properties.Resources.kStrIfDataAddressUpdateError2,
                        variable.ObjectTypeName, variable.Name, TypeName);

                    module.NotificationHandler.ErrorMessage(
                        ErrorCode.UnresolvedReference, variable, message, null);
                }
            }
		}

		/// <summary>
		/// Is an element with the specified tag available
		/// </summary>
		/// <param name="tag">the tag to search for</param>
		/// <returns>whether the tag is present</returns>
		internal override bool HasElement(string tag)
		{
			return mIfDataInstance.HasElement(tag);
		}

		/// <summary>
		/// Set the IF_DATA address (DP_BLOB, KP_BLOB)
		/// </summary>
		/// <param name="address">the new address</param>
		/// <param name="module">the module</param>
		/// <param name="variable">the variable</param>
		internal override void SetAddress(uint address, Module module, Variable variable)
		{
            // Writes the same positions GetAddress reads, but within a group both KP_BLOB and
            // DP_BLOB are updated when present, whereas GetAddress returns the first one found.
            try
            {
                // CANAPE?
                if (mIfDataInstance.HasElement("CANAPE_EXT")
                    || mIfDataInstance.HasElement("CANAPE"))
                {
                    IfDataStruct linkMap = mIfDataInstance.FindChild("LINK_MAP") as IfDataStruct;
                    if (linkMap != null)
                    {
                        // Stores address minus offset so GetAddress returns the requested value:
                        // address 0x1020 with offset 0x20 stores 0x1000. Addresses above
                        // int.MaxValue become negative ints here.
                        int offset = (int)((IfDataValue)linkMap.ElementAt(4)).Value;
                        ((IfDataValue)linkMap.ElementAt(1)).Value = (int)address - offset;
                    }
                }
                // CCP?
                else if (mIfDataInstance.HasElement("ASAP1B_CCP"))
                {
                    // CCP blobs take the address at position 1, as GetAddress reads it.
                    IfDataStruct kpBlob = mIfDataInstance.FindChild("KP_BLOB") as IfDataStruct;
                    if (kpBlob != null)
                    {
                        ((IfDataValue)kpBlob.ElementAt(1)).Value = address;
                    }
                    IfDataStruct dpBlob = mIfDataInstance.FindChild("DP_BLOB") as IfDataStruct;
                    if (dpBlob != null)
                    {
                        ((IfDataValue)dpBlob.ElementAt(1)).Value = address;
                    }
                }
                // ETK?
                else if (mIfDataInstance.HasElement("ETK")
                    || mIfDataInstance.HasElement("ASAP1B_ETK")
                    || mIfDataInstance.HasElement("ASAP1B_DIAGNOSTIC_SERVICES")
                    || mIfDataInstance.HasElement("ASAP1B_KWP2000"))
                {
                    // The ETK group writes position 0 of each blob that exists.
                    IfDataStruct kpBlob = mIfDataInstance.FindChild("KP_BLOB") as IfDataStruct;
                    if (kpBlob != null)
                    {
                        ((IfDataValue)kpBlob.ElementAt(0)).Value = address;
                    }
                    IfDataStruct dpBlob = mIfDataInstance.FindChild("DP_BLOB") as IfDataStruct;
                    if (dpBlob != null)
                    {
                        ((IfDataValue)dpBlob.ElementAt(0)).Value = address;
                    }
                }
                else if (mIfDataInstance.HasElement("ASAP1B_MCMESS"))
                {
                    // For MCMESS, KP_BLOB is written as int and DP_BLOB as uint, which the casts
                    // in GetAddress expect.
                    IfDataStruct kpBlob = mIfDataInstance.FindChild("KP_BLOB") as IfDataStruct;
                    if (kpBlob != null)
                    {
                        ((IfDataValue)kpBlob.ElementAt(0)).Value = (int)address;
                    }
                    IfDataStruct dpBlob = mIfDataInstance.FindChild("DP_BLOB") as IfDataStruct;
                    if (dpBlob != null)
                    {
                        ((IfDataValue)dpBlob.ElementAt(0)).Value = address;
                    }
                }
                else if (mIfDataInstance.HasElement("ASAP1B_ADDRESS"))
                {
                    // Plain-value blobs are assigned directly; the as casts skip any blob stored
                    // as a struct.
                    IfDataValue kpBlob = mIfDataInstance.FindChild("KP_BLOB") as IfDataValue;
                    if (kpBlob != null)
                    {
                        kpBlob.Value = address;
                    }

                    IfDataValue dpBlob = mIfDataInstance.FindChild("DP_BLOB") as IfDataValue;
                    if (dpBlob != null)
                    {
                        dpBlob.Value = address;
                    }
                }
            }
            catch (Exception)
            {
                if (module != null && variable != null)
                {
                    string message = String.Format(
                        Properties.Resources.kStrIfDataAddressUpdateError3,
                        variable.ObjectTypeName, variable.Name, TypeName);

                    module.NotificationHandler.ErrorMessage(
                        ErrorCode.UnresolvedReference, variable, message, null);
                }
            }
		}

		/// <summary>
		/// Set the IF_DATA CANAPE in a certain case
		/// </summary>
		/// <param name="color">the new color</param>
		/// <param name="displayMin">the new minimum display value</param>
		/// <param name="displayMax">the new maximum display value</param>
		/// <param name="module">the module</param>
		/// <param name="variable">the variable</param>
		/// <returns>whether the operation was successful</returns>
		internal override bool SetDefaultDisplayProperties(uint color, double displayMin,
			double displayMax, Module module, Variable variable)
		{
			// Stays false unless the three DISPLAY values are written; only CANAPE_EXT is handled
			// here, not CANAPE.
			bool modified = false;
            try
            {
                // CANAPE?
                if (mIfDataInstance.HasElement("CANAPE_EXT"))
                {
                    // insert the element if it's not available - it must be inserted after the LINK_MAP, if available
                    IfDataStruct display = mIfDataInstance.FindChild("DISPLAY") as IfDataStruct;
                    // A missing DISPLAY is inserted into the tagged struct at position 1 of the
                    // CANAPE_EXT child. If that child or position is absent or of another type,
                    // the chained access throws and the catch reports it.
                    if (display == null)
                    {
                        display = (((IfDataStruct)mIfDataInstance.FindChild("CANAPE_EXT")).ElementAt(1) as IfDataTaggedStruct).InsertElement("DISPLAY") as IfDataStruct;
                    }

                    // Still null if the inserted element is not an IfDataStruct. The color is
                    // stored as int, so 0xFF0000 becomes 16711680, and values above int.MaxValue
                    // turn negative.
                    if (display != null)
                    {
                        // set the values
                        ((IfDataValue)display.ElementAt(0)).Value = (int)color;
                        ((IfDataValue)display.ElementAt(1)).Value = displayMin;
                        ((IfDataValue)display.ElementAt(2)).Value = displayMax;
                        modified = true;
                    }
                }
            }
            catch (Exception)
            {
                // Unlike the other catch blocks, this one uses module and variable without a null
                // test, so both must be non-null when the IF_DATA can fail.
                string message = String.Format(
                    Properties.Resources.kStrCannotSetColorInIfData, variable.ObjectTypeName, variable.Name);
                module.NotificationHandler.ErrorMessage(ErrorCode.WrongAmlDescription, variable, message, null);
            }

			return modified;
		}

		/// <summary>
		/// Set a new symbol link (LINK_MAP)
		/// </summary>
		/// <param name="symbolName">the new symbol name</param>
		/// <param name="offset">the offset to the symbol</param>
		/// <param name="module">the module</param>
		/// <param name="variable">the variable</param>
		/// <returns>whether the operation was successful</returns>
		internal override bool SetSymbolLink(string symbolName, int offset, Module module, Variable variable)
		{
            // Returns true only when a LINK_MAP was updated or inserted; removal, unsupported tags
            // and failures all return false.
            try
            {
                // CANAPE?
                if (mIfDataInstance.HasElement("CANAPE_EXT")
                    || mIfDataInstance.HasElement("CANAPE"))
                {
                    // if symbol name is empty remove LINK_MAP info (if available)
                    if (String.IsNullOrEmpty(symbolName?.Trim()))
                    {
                        // A null, empty or whitespace name removes LINK_MAP under CANAPE_EXT. With
                        // only a CANAPE tag this lookup yields null, and the resulting exception
                        // is caught and reported.
                        IfDataStruct canape = (IfDataStruct)mIfDataInstance.FindChild("CANAPE_EXT");
                        IfDataTaggedStruct canapeChild = canape.ElementAt(1) as IfDataTaggedStruct;
                        canapeChild?.RemoveElement("LINK_MAP");
                    }
                    else
                    {
                        // Only the name and the offset are replaced. The base address in field 1
                        // is kept, so GetAddress afterwards returns the old base plus the new
                        // offset.
                        IfDataStruct linkMap = mIfDataInstance.FindChild("LINK_MAP") as IfDataStruct;
                        if (linkMap != null)
                        {
                            ((IfDataString)linkMap.ElementAt(0)).Text = symbolName;               // symbolname
                            ((IfDataValue)linkMap.ElementAt(4)).Value = offset;                   // offset
                            return true;
                        }

                        // no linkmap - insert it
                        if (mIfDataInstance.HasElement("CANAPE_EXT"))
                        {
                            IfDataStruct canape = (IfDataStruct)mIfDataInstance.FindChild("CANAPE_EXT");
                            IfDataTaggedStruct canapeChild = canape.ElementAt(1) as IfDataTaggedStruct;
                            if (canapeChild != null)
                            {
                                // The new LINK_MAP comes from InsertElement, and only its name and
                                // offset are set here.
                                linkMap = (IfDataStruct)canapeChild.InsertElement("LINK_MAP");
                                ((IfDataString)linkMap.ElementAt(0)).Text = symbolName;           // symbolname
                                ((IfDataValue)linkMap.ElementAt(4)).Value = offset;               // offset
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                if (module != null && variable != null)
                {
                    string message = String.Format(
                        Properties.Resources.kStrIfDataAddressUpdateError3,
                        variable.ObjectTypeName, variable.Name, TypeName);

                    module.NotificationHandler.ErrorMessage(
                        ErrorCode.UnresolvedReference, variable, message, null);
                }
            }

            return false;
		}
		#endregion
	}
}
