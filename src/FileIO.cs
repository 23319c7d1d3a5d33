using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// A text file under Application.persistentDataPath (the Babel translation cache), opened for
/// reading or for writing (replacing the old content); UTF-8.
/// </summary>
public class FileIO
{
	private StreamReader reader;
	private StreamWriter writer;

	/// <summary>
	/// Returns false when the file cannot be opened (for reading: when it does not exist).
	/// </summary>
	public bool open(string strName, bool bWrite)
	{
		close();
		string strPath = Path.Combine(Application.persistentDataPath, strName);
		try
		{
			if (bWrite)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(strPath));
				writer = new StreamWriter(strPath, false, new UTF8Encoding(false));
			}
			else
			{
				if (!File.Exists(strPath))
					return false;
				reader = new StreamReader(strPath, Encoding.UTF8);
			}
		}
		catch (IOException)				{ return false; }
		catch (System.UnauthorizedAccessException)	{ return false; }
		return true;
	}

	public string readAll()
	{
		return reader != null ? reader.ReadToEnd() : string.Empty;
	}

	public void write(string str)
	{
		if (writer != null)
			writer.Write(str);
	}

	/// <summary>
	/// Safe to call when nothing is open.
	/// </summary>
	public void close()
	{
		if (reader != null)	reader.Dispose();
		if (writer != null)	writer.Dispose();
		reader = null;
		writer = null;
	}
}
