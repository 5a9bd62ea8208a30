/*
 * Reads command-line options from a token array or from a response file. GetValueForOption and
 * HasOption compare each upper-cased token with the option, so an option only matches when it is
 * passed in upper case. ReadCommandLineParametersFromFile builds such an array from a text file,
 * using ResizeArray to grow it and then trim it.
 */
using System;
using System.IO;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2ToolSet.Common
{
    internal class CommandLine
    {
        public static string GetValueForOption(string[] args, string option)
        {
            for (int i = 0; i < args.Length; i++)
            {
                // Spaced form: for option "-O", the tokens "-o" "out.exe" yield "out.exe". If the
                // option is the last token, the scan goes on and may end with "".
                if (args[i].ToUpper().Equals(option))
                {
                    // value surrounded by whitespace's (i.e. -o output.exe)
                    if ((i + 1) < args.Length)
                        return args[i + 1];
                }
                else
                {
                    // value appended to option (i.e. -ooutput.exe)
                    if ((args[i].Length > 2) && (args[i].ToUpper().Substring(0, 2).Equals(option)))
                        return args[i].Substring(2, args[i].Length-2);
                }
            }
            return "";
        }

        public static bool HasOption(string[] args, string option)
        {
            return args.Any(t => t.ToUpper().Equals(option));
        }

        internal static bool ReadCommandLineParametersFromFile(string fileName, ref string[] args)
        {
            args = new string[0];
            var lArgCount = 0;
            try
            {
                using (var sr = new StreamReader(fileName))
                {

                    string line;
                    // Read lines from the file until the end of
                    // the file is reached.
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.Length != 0 && line[0] != ';')
                        {
                            var lLineArgs = line.Split(' ', '\t');
                            // The array grows by every token of the line but stores only non-empty
                            // ones, and is trimmed at the end. For example, "a  b" splits into
                            // three tokens but adds two.
                            var lArraySize = lArgCount + lLineArgs.Count();
                            args = ResizeArray(args, lArraySize);
                            foreach (var arg in lLineArgs)
                            {
                                if (arg.Length > 0)
                                {
                                    args[lArgCount] = arg;
                                    lArgCount++;
                                }
                            }
                        }
                    }
                    args = ResizeArray(args, lArgCount);
                    return true;
                }

            }
            catch (Exception)
            {
                // On any read failure, args keeps whatever had been stored before the failure,
                // which may be the empty array.
                return false;
            }
        }

        private static string[] ResizeArray(string[] oldArray, int newSize)
        {
            int oldSize = oldArray.Length;
            var newArray = new string[newSize];
            // Keeps the first min(old, new) entries: shrinking from 5 to 3 keeps three, and
            // growing from 3 to 5 leaves two nulls.
            int preserveLength = Math.Min(oldSize, newSize);
            if (preserveLength > 0)
                Array.Copy(oldArray, newArray, preserveLength);
            return newArray;
        }
    }
}
