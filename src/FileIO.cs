/*
 * Reads and writes whole files as byte arrays under a fixed absolute directory, chosen once in the
 * constructor and prefixed to each relative path except in writeBinaryPathSpecify, which takes a
 * full path. Failures are logged and swallowed: the writes simply return, and readBinary returns
 * null.
 */
using UnityEngine;
using System;
using System.IO;

public class FileIO
{
	private string m_strSavePath;

	public FileIO()
	{
		// The prefix ends with a slash and is joined by plain concatenation, so callers pass
		// relative paths with no leading slash.
		m_strSavePath = savePath();

		DebugTool.Log("Application.dataPath = " + Application.dataPath);
		DebugTool.Log("m_strSavePath = " + m_strSavePath);

		return;
	}

	private string savePath()
	{
		return "/data/data/com.OBTAREL.WorldOfOtama/files/";
	}

	public void createDirectory(string strDirectory)
	{
		if (!Directory.Exists(m_strSavePath + strDirectory))
		{
			Directory.CreateDirectory(m_strSavePath + strDirectory);
		}

		return;
	}

	public void writeBinary(string strFilePath, byte[] bData)
	{
		Stream file = null;
		BinaryWriter binary = null;
		try
		{
			DebugTool.Log("otama : save path = " + m_strSavePath + strFilePath);
			// FileMode.Create truncates any existing file, so on success the file holds only
			// bData.
			file = File.Open(m_strSavePath + strFilePath, FileMode.Create, FileAccess.Write);
			binary = new BinaryWriter(file);
			binary.Write(bData);
		}
		catch (Exception e)
		{
			DebugTool.Log("otama : Error writeBinary : " + e);
		}
		finally
		{
			// The writer is closed before its stream; the finally block runs on both success and
			// failure.
			if (binary != null)
			{
				binary.Close();
			}
			if (file != null)
			{
				file.Close();
			}
		}
	}

	public void writeBinaryPathSpecify(string strFilePath, byte[] bData)
	{
		Stream file = null;
		BinaryWriter binary = null;
		try
		{
			DebugTool.Log("otama : save path = " + strFilePath);
			file = File.Open(strFilePath, FileMode.Create, FileAccess.Write);
			binary = new BinaryWriter(file);
			binary.Write(bData);
		}
		catch (Exception e)
		{
			DebugTool.Log("otama : Error writeBinary : " + e);
		}
		finally
		{
			if (binary != null)
			{
				binary.Close();
			}
			if (file != null)
			{
				file.Close();
			}
		}
	}

	public byte[] readBinary(string strFilePath)
	{
		byte[] bData = new byte[0];

		Stream file = null;
		BinaryReader binary = null;
		try
		{
			DebugTool.Log("otama : load path = " + m_strSavePath + strFilePath);
			file = File.Open(m_strSavePath + strFilePath, FileMode.Open, FileAccess.Read);
			binary = new BinaryReader(file);

			// The array is sized to the file length, so an empty file yields a zero-length array,
			// which callers can tell apart from the null returned on error.
			bData = new byte[file.Length];
			binary.Read(bData, 0, bData.Length);
		}
		catch (Exception e)
		{
			DebugTool.Log("otama : Error readBinary : " + e);
			return null;
		}
		finally
		{
			if (binary != null)
			{
				binary.Close();
			}
			if (file != null)
			{
				file.Close();
			}
		}

		return bData;
	}
}
