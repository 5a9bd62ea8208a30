/*
 * Writes one partial database to a temporary file and moves that file onto the database's target
 * path only when the result is kept. OpenFileForWrite creates the temporary file and the
 * StreamWriter that callers write into. CloseFile then flushes and closes that writer and, when
 * save is true, replaces any existing target. An IOException during the replacement is reported as
 * a CannotOpenFile error instead of being thrown.
 */
using System;
using System.IO;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Writer.Interface;
using Vector.MCD.ASAP2.Writer.Properties;
using ErrorCode = Vector.MCD.ASAP2.Writer.Interface.ErrorCode;

namespace Vector.MCD.ASAP2.Writer.Internal
{
    /// <summary>
    /// Mapping of <see cref="IPartialDatabase"/> to a <see cref="StreamWriter"/>
    /// </summary>
    internal class PartialDatabase
    {
        internal PartialDatabase(IPartialDatabase partialDatabase, NotificationHandler notificationHandler, WriterSettings settings)
        {
            mPartialDatabase = partialDatabase;
            StreamWriter = null;
            mTempFileName = string.Empty;
            mNotificationHandler = notificationHandler;
            mSettings = settings;
        }

        internal string FileName => mPartialDatabase.FullPath;

        internal ushort Index => mPartialDatabase.Index;

        internal StreamWriter StreamWriter { get; private set; }

        public bool OpenFileForWrite()
        {
            // GetTempFileName creates an empty file with a unique name. The writer below
            // overwrites it because append is false.
            mTempFileName = Path.GetTempFileName();
            StreamWriter = new StreamWriter(mTempFileName, false, mSettings.GetEncoding());
            return StreamWriter != null;
        }

        internal void CloseFile(bool save)
        {
            if (StreamWriter != null)
            {
                // The writer is flushed and closed before the move because the temporary file
                // cannot be moved while it is open. Setting the property to null lets a repeated
                // call skip this block.
                StreamWriter.Flush();
                StreamWriter.Close();
                StreamWriter = null;
            }

            try
            {
                if (save)
                {
                    // Replace the target file if it exists
                    if (File.Exists(mPartialDatabase.FullPath))
                    {
                        // File.Move fails when the destination exists, so any existing target is
                        // deleted first.
                        File.Delete(mPartialDatabase.FullPath);
                    }
                    File.Move(mTempFileName, mPartialDatabase.FullPath);
                }
            }
            catch (IOException ex)
            {
                var message = String.Format(Resources.kStrCannotOpenFile, mPartialDatabase.FullPath);
                mNotificationHandler.ErrorMessage(ErrorCode.CannotOpenFile, null, message, ex);
            }
        }

        private readonly NotificationHandler mNotificationHandler;
        private readonly WriterSettings mSettings;
        private readonly IPartialDatabase mPartialDatabase;
        private string mTempFileName = string.Empty;
    }
}
