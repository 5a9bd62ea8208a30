using System;
using System.IO;

namespace Vector.MCD.ASAP2.Reader.Internal
{
    internal class InputFile
    {
        #region constructor...

        /// <summary>
        /// Creates a new <see cref="InputFile">InputFile</see> instance.
        /// </summary>
        internal InputFile()
        {
            // First lets blank out reader for next read.
            Reader = null;

            InputString = null;
            StringLength = 0;
            // Init below overwrites this with 0. It also sets LineNumber to 1 and
            // UngetBufferPointer to 0.
            StringPosition = -1;

            // Holds pushed-back characters. Copy reads indices 0 through UngetBufferPointer
            // inclusive, so the pointer must stay at or below 63 for this size.
            _UngetBuffer = new int[64];
            TotalNumberOfBytesToRead = 0;

            // initialize 
            Init();
        }

        /// <summary>
        /// Creates a new <see cref="InputFile">InputFile</see> instance.
        /// </summary>
        internal InputFile(InputFile data)
        {
            // With no reader yet, Copy has nothing to close. This constructor never calls Init, so
            // all state comes from data.
            Reader = null;
            _UngetBuffer = new int[64];
            Copy(data, false);
        }

        #endregion

        #region properties...

        /// <summary>
        /// Gets or sets Reader
        /// </summary>
        TextReader _Reader;
        internal TextReader Reader
        {
            get { return _Reader; }
            set { _Reader = value; }
        }

        ///<summary>
        /// Gets or sets StringLength
        /// </summary>
        int _StringLength;
        internal int StringLength
        {
            get { return _StringLength; }
            set { _StringLength = value; }
        }


        /// <summary>
        /// ShortFileName
        /// </summary>
        string _ShortFileName;
        internal string ShortFileName
        {
            get { return _ShortFileName; }
            set { _ShortFileName = value; }
        }

        /// <summary>
        /// Map filename
        /// </summary>
        internal string FileName
        {
            get;
            set;
        }


        /// <summary>
        /// Path string based on filename.
        /// </summary>
        internal string PathName
        {
            get;
            set;
        }


        

        ///<summary>
        /// Gets or sets UngetBufferPointer
        /// </summary>
        int _UngetBufferPointer;
        internal int UngetBufferPointer
        {
            get { return _UngetBufferPointer; }
            set { _UngetBufferPointer = value; }
        }


        ///<summary>
        /// Gets UngetBuffer
        /// </summary>
        int[] _UngetBuffer;
        internal int[] UngetBuffer
        {
            get { return _UngetBuffer; }
        }


        /// <summary>
        /// InputString
        /// </summary>
        string _InputString;
        internal string InputString
        {
            get { return _InputString; }
            set { _InputString = value; }
        }

        /// <summary>
        /// Gets or sets StringPosition
        /// </summary>
        int _StringPosition;
        internal int StringPosition
        {
            get { return _StringPosition; }
            set { _StringPosition = value; }
        }


        ///<summary>
        /// Gets or sets LineNumber
        /// </summary>
        Int32 _LineNumber;
        /// <summary>
        /// The value is stored as Int32 and cast both ways, so unchecked it round-trips: setting
        /// 3000000000 stores -1294967296 and reads back 3000000000.
        /// </summary>
        internal UInt32 LineNumber
        {
            get { return (UInt32)_LineNumber; }
            set { _LineNumber = (Int32)value; }
        }

        ///<summary>
        /// TotalNumberOfBytesToRead
        /// </summary>
        long _TotalNumberOfBytesToRead;
        internal long TotalNumberOfBytesToRead
        {
            get
            {
                return _TotalNumberOfBytesToRead;
            }
            set
            {
                 _TotalNumberOfBytesToRead = value;
            }
        }
        #endregion

        #region methods...
        /// <summary>
        /// Copy input file data structure
        /// </summary>
        internal void Copy(InputFile data, bool setZero)
        {
            // Double check if Reader has already been open?
            // if so close it before we open another one.

            if (Reader != null)
            {
                // This closes the reader before taking data's. If two instances share one reader,
                // the other instance loses it too.
                Reader.Close();
                Reader = null;  // Just in case...
            }

            Reader = data.Reader;
            FileName = data.FileName;
            PathName = data.PathName;

            LineNumber = data.LineNumber;
            UngetBufferPointer = data.UngetBufferPointer;
            // The bound is inclusive: a pointer of 3 copies four entries, 0 to 3.
            for (int i = 0; i <= UngetBufferPointer; i++)
            {
                UngetBuffer[i] = data.UngetBuffer[i];
            }

            // Added for handling string parsing...
            InputString = data.InputString;
            StringLength = data.StringLength;
            StringPosition = data.StringPosition;

            // This hands the reader and string over so only this instance keeps them. Without it,
            // both instances refer to the same reader.
            if (setZero)
            {
                data.InputString = null;
                data.Reader = null;
            }

            TotalNumberOfBytesToRead = data.TotalNumberOfBytesToRead;

        }


        /// <summary>
        /// Resets line number, unget buffer pointer and string position.
        /// </summary>
        internal void Init()
        {
            LineNumber = 1;
            UngetBufferPointer = 0;
            StringPosition = 0;

        }

        #endregion


    }
}
