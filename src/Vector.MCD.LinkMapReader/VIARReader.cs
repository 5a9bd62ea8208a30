using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Vector.MCD.LinkMapReader;

internal class VIARReader : VFormatReader
{
	public VIARReader()
	{
	}

	private void Cleanup()
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public override bool HasTypeInfo()
	{
		return false;
	}

	private const int kResultFailed = unchecked((int)0x80004005);

	private const int kDataTypeByteBlock = 3;

	private static readonly Regex sHexNumber = new Regex("^(0x)?[0-9A-Fa-f']+$");

	/// <summary>
	/// Reads the data symbols of an IAR linker map file, from the entry list of the ILINK linker
	/// (Entry, Address, Size, Type and Object columns) or the ENTRY / ADDRESS lists of the XLINK linker's modules.
	/// Each symbol is added with its address, and with its size as a byte block where the map gives one.
	/// </summary>
	/// <returns>0, or E_FAIL if the file holds no IAR entry list or the reading was cancelled</returns>
	public override int Read(VMapFile mapFile)
	{
		string[] lines = File.ReadAllLines(mapFile.Path);
		mReaderCallbacks?.SetProgressInterval(0, lines.Length);

		bool found = false;
		for (int i = 0; i < lines.Length; i++)
		{
			if (i % 1000 == 0)
			{
				if (mReaderCallbacks != null && mReaderCallbacks.HasCancelled())
				{
					return kResultFailed;
				}
				mReaderCallbacks?.SetProgressValue(i);
			}

			string line = lines[i].Trim();
			if (line.StartsWith("*** ENTRY LIST", StringComparison.Ordinal))
			{
				found = true;
				i = ReadIlinkEntryList(mapFile, lines, i + 1);
			}
			else if (line.StartsWith("ENTRY ", StringComparison.Ordinal) && line.Contains(" ADDRESS") && i + 1 < lines.Length && lines[i + 1].Trim().StartsWith("=====", StringComparison.Ordinal))
			{
				found = true;
				i = ReadXlinkEntryList(mapFile, lines, i + 2);
			}
		}
		mReaderCallbacks?.SetProgressValue(lines.Length);
		return found ? 0 : kResultFailed;
	}

	/// <summary>
	/// Reads the ILINK entry list from below its column titles up to the next section; an entry whose name is
	/// too long for its column stands alone on a line and continues on the next.
	/// </summary>
	/// <returns>the index of the last line read</returns>
	private int ReadIlinkEntryList(VMapFile mapFile, string[] lines, int index)
	{
		string pendingName = null;
		while (index < lines.Length && !lines[index].TrimStart().StartsWith("Entry", StringComparison.Ordinal))
		{
			index++;
		}
		for (index++; index < lines.Length; index++)
		{
			string line = lines[index].Trim();
			if (line.StartsWith("***", StringComparison.Ordinal) || line.StartsWith("[", StringComparison.Ordinal))
			{
				return index - 1;
			}
			string[] tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (tokens.Length == 0 || tokens[0].StartsWith("---", StringComparison.Ordinal))
			{
				continue;
			}
			if (tokens.Length == 1 && pendingName == null)
			{
				pendingName = tokens[0];
				continue;
			}
			if (pendingName != null)
			{
				var joined = new List<string> { pendingName };
				joined.AddRange(tokens);
				tokens = joined.ToArray();
				pendingName = null;
			}
			// name, address, size (if any), type
			if (tokens.Length < 3 || !TryParseHex(tokens[1], out uint address))
			{
				continue;
			}
			int typeIndex = 2;
			bool hasSize = TryParseHex(tokens[2], out uint size);
			if (hasSize)
			{
				typeIndex = 3;
			}
			if (typeIndex < tokens.Length && tokens[typeIndex] == "Data")
			{
				AddSymbol(mapFile, tokens[0], address, hasSize, size);
			}
		}
		return index;
	}

	/// <summary>
	/// Reads an XLINK ENTRY / ADDRESS list of a segment part up to its end. The part's line
	/// "Relative segment, address: first - last" above the list bounds the last entry's size; the symbols
	/// of code segments are left out. An entry's further REF BY lines are passed over, and a name too long for
	/// the ENTRY column has its address on the next line.
	/// </summary>
	/// <returns>the index of the last line read</returns>
	private int ReadXlinkEntryList(VMapFile mapFile, string[] lines, int index)
	{
		string segment = null;
		bool hasPartEnd = false;
		uint partEnd = 0;
		for (int back = index - 1; back >= 0 && segment == null; back--)
		{
			string header = lines[back];
			Match range = Regex.Match(header, @"address:\s*([0-9A-Fa-f']+)\s*-\s*([0-9A-Fa-f']+)");
			if (range.Success && !hasPartEnd)
			{
				hasPartEnd = TryParseHex(range.Groups[2].Value, out partEnd);
			}
			if (header.Length > 0 && !char.IsWhiteSpace(header[0]) && !header.StartsWith("-", StringComparison.Ordinal))
			{
				segment = header.Trim();
			}
		}
		bool isCode = segment != null && segment.IndexOf("CODE", StringComparison.OrdinalIgnoreCase) >= 0;

		var names = new List<string>();
		var addresses = new List<uint>();
		int entryColumn = lines[index - 2].IndexOf("ENTRY", StringComparison.Ordinal);
		string pendingName = null;
		for (; index < lines.Length; index++)
		{
			string[] tokens = lines[index].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			int column = lines[index].Length - lines[index].TrimStart().Length;
			if (tokens.Length == 0 || column < entryColumn || tokens[0].StartsWith("-", StringComparison.Ordinal) || tokens[0].StartsWith("*", StringComparison.Ordinal))
			{
				break;
			}
			if (column > entryColumn)
			{
				// the address of a name too long for the ENTRY column, or a further REF BY line
				if (pendingName != null && TryParseHex(tokens[0], out uint pendingAddress))
				{
					names.Add(pendingName);
					addresses.Add(pendingAddress);
				}
				pendingName = null;
				continue;
			}
			if (tokens.Length == 1)
			{
				pendingName = tokens[0];
				continue;
			}
			if (!TryParseHex(tokens[1], out uint address))
			{
				break;
			}
			names.Add(tokens[0]);
			addresses.Add(address);
		}

		if (!isCode)
		{
			for (int i = 0; i < names.Count; i++)
			{
				// the size reaches to the next entry of the part, or to the part's end
				bool hasSize = i + 1 < names.Count ? addresses[i + 1] > addresses[i] : hasPartEnd && partEnd >= addresses[i];
				uint size = !hasSize ? 0 : i + 1 < names.Count ? addresses[i + 1] - addresses[i] : partEnd - addresses[i] + 1;
				AddSymbol(mapFile, names[i], addresses[i], hasSize, size);
			}
		}
		return index - 1;
	}

	private static void AddSymbol(VMapFile mapFile, string name, uint address, bool hasSize, uint size)
	{
		var dataType = new VDatatype(hasSize ? (int)(kDataTypeByteBlock | (size << 8)) : 0);
		mapFile.AddEntry(name, address, hasSize, dataType, 0, name, null, 0, MapEntryType.MapEntryTypeNone, out bool added);
	}

	/// <summary>
	/// Parses a hexadecimal number as the IAR linkers write it: 0x2000'0000, 0x20000000 or 20000000.
	/// </summary>
	private static bool TryParseHex(string text, out uint value)
	{
		value = 0;
		if (!sHexNumber.IsMatch(text))
		{
			return false;
		}
		string digits = text.Replace("'", "");
		if (digits.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
		{
			digits = digits.Substring(2);
		}
		return uint.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
	}

	[HandleProcessCorruptedStateExceptions]
	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				return;
			}
			finally
			{
				base.Dispose(true);
			}
		}
		base.Dispose(false);
	}
}
