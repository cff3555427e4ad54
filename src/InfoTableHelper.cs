/*
 * Static string helpers that split table text and server replies into fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class InfoTableHelper
{
	/// <summary>
	/// Needs at least three '_' parts: "a_b_c_d" gives "a/b/c/a_b_c_d/", and fewer parts throw.
	/// </summary>
	public static string ParseResourcePath (string t )
	{
		string temp = t;

		string[] arr = temp.Split('_');

		string path = arr[0] + "/" + arr[1] + "/" + arr[2] + "/" + temp + "/";

		return path;
	}
	/// <summary>
	/// Keeps the trimmed text after the first '=' on each line and drops lines without one: "k =
	/// v=1" gives "v=1".
	/// </summary>
	public static string[] SplitInfo (string t)
	{
		string[] tmpLine = t.Split ('\n');
		
		List<string> listTmpLine = new List<string> ();
		
		foreach (string e in tmpLine) {
			string[] tmpRow = e.Split (new char[] { '=' }, 2);
			if (tmpRow.Length == 2) {
				listTmpLine.Add (tmpRow [1].Trim ());
			}
		}
		
		return listTmpLine.ToArray ();
	}
	
	/// <summary>
	/// Keeps every line, empty ones included; a '\r' before each '\n' stays on its line.
	/// </summary>
	public static string[] CSVSplitInfo (string t)
	{
		string[] tmpLine = t.Split ('\n');
		
		List<string> listTmpLine = new List<string> ();
		
		foreach (string e in tmpLine) {
			listTmpLine.Add (e);
		}
		
		return listTmpLine.ToArray ();
	}
	
	/// <summary>
	/// Drops empty pieces, so "a;;b;" gives two entries.
	/// </summary>
	public static string[] PHPSplitInfo (string t)
	{
		string[] tmpLine = t.Split (';');
		
		List<string> listTmpLine = new List<string> ();

		foreach (string e in tmpLine) {
			if( e == string.Empty ) continue;
			listTmpLine.Add (e);
		}
		
		return listTmpLine.ToArray ();
	}
}
