/*
 * Appends timestamped lines to a log file in the temp folder. A static lock makes concurrent
 * callers write one at a time, and any I/O failure is ignored.
 */
namespace CertificateHelper;

public class Logger
{
	private static object _writerLock = new();

	public static void WriteLogEntry(string entry)
	{
		try
		{
			lock (_writerLock)
			{
				var tempPath = Path.GetTempPath();
				using (StreamWriter w = File.AppendText(tempPath + "TELTATRA Security Configuration.log"))
				{
					// An empty entry produces a blank line with no timestamp.
					if (entry.Length == 0)
					{
						w.WriteLine("");
					}
					else
					{
						w.WriteLine("{0} - {1}", DateTime.Now, entry);
					}
				}
			}
		}
		catch (Exception)
		{
			//We do not care if this fails
		}
 
		
	}
}
