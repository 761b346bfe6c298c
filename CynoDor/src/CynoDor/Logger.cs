/*
 * Wraps a COM log writer activated from the CLogWriter class ID and falls back to console output
 * when activation or Initialize throws; Dispose releases the COM reference.
 */
using System;
using BridaRoDataFeedInterop;

namespace CynoDor
{
	class Logger : System.IDisposable
	{
		ILogWriter m_logger;

		public Logger(string _name)
		{
			try
			{
				// system logging
				m_logger = (ILogWriter)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(IxteTo.GuidsDefinitions.GUIDS.CLSID_DEFINE_CLogWriter)));
				m_logger.Initialize("TSSupplier", _name);
			}
			catch (Exception)
			{
				m_logger = null;
			}
		}

		public void LogText(string _str)
		{
			// A null writer, left by any failure in the constructor, sends every LogText call to
			// the console.
			if (ReferenceEquals(null, m_logger))
			{
				System.Console.WriteLine(_str);
			}
			else
			{
				m_logger.LogText(_str);
			}
		}

		public void Dispose() 
		{
			if (!ReferenceEquals(null, m_logger))
			{
				IxteTo.Utils.ReleaseComRef<ILogWriter>(ref m_logger);
			}
		}
	}
}
