using System;
using System.IO;

namespace Logger
{
    /// <summary>
    /// Appends the errors that the grid catches to ExceptionLog.txt in the program's folder.
    /// </summary>
    public class ExceptionLogger
    {
        private static readonly object m_objLock = new object();
        private readonly string m_Name;

        public ExceptionLogger(string p_Name)
        {
            m_Name = p_Name;
        }

        private static string LogFilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExceptionLog.txt"); }
        }

        /// <summary>Writes the error; a failure to write the log is swallowed.</summary>
        public void LogError(string p_ClassName, string p_MethodName, Exception p_Exception)
        {
            try
            {
                lock (m_objLock)
                {
                    File.AppendAllText(LogFilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}.{3}: {4}{5}{6}{5}",
                        DateTime.Now, m_Name, p_ClassName, p_MethodName, p_Exception.Message, Environment.NewLine, p_Exception.StackTrace));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
