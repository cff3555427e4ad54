/*
 * Reads and writes plain text files under INI.FilePath through a lazily created singleton, one
 * string per line. _arrFileName keeps the last file name used.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

internal class TextReader
{
	private string _arrFileName;

	TextReader ()
	{
	}
	
	private static TextReader instance = null;
	private static readonly object padlock = new object ();
	public static TextReader GetInstance {
		get {
			lock (padlock) {
				if (instance == null) {
					instance = new TextReader ();
				}
				return instance;
			}
		}
	}
	
	/// <summary>
	/// Creates or overwrites the file and writes each non-empty string as its own line; a null
	/// entry throws.
	/// </summary>
	public void CreateText(string[] pkArray, string FileName)
	{
		_arrFileName = FileName;
		
		string _path = INI.FilePath + "/" + _arrFileName;
	
		int Size = pkArray.Length;
		
		StreamWriter sw = new StreamWriter(_path);
		for(int i = 0; i < Size; i++)
		{
				string str = pkArray[i];
				if(str.ToString() != string.Empty)
				{
					sw.WriteLine(str);
				}
		}
		sw.Flush();
		sw.Close();
	}
	
	/// <summary>
	/// Returns an empty array when the file does not exist, so callers can test Length. Otherwise
	/// it returns one entry per line, without line endings.
	/// </summary>
	public string[] LoadText(string FileName)
	{
		_arrFileName = FileName;
		
		string _path = INI.FilePath + "/" + _arrFileName;
	
		List<string> arrLoadLine = new List<string> ();
		
		if (!File.Exists(_path))
			return arrLoadLine.ToArray (); // 패스 정보가 없으면 빈 배열을 리턴한다.	

		string temp = string.Empty;
		
		StreamReader sw = File.OpenText(_path);
		
		while (true)
		{
			temp = sw.ReadLine();
			if (temp == null)
				break;
			
			arrLoadLine.Add(temp);
		}
		
		sw.Close();
		
		return arrLoadLine.ToArray ();
	}
}
