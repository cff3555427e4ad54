/*
 * Add wraps each request in a CDownManagerItem, appends it to g_listItem and creates the
 * persistent updater on first use. Each frame the updater starts a coroutine on the head item
 * unless one is already running. The coroutine reads from the cache file, POSTs or GETs, converts
 * the result by item type, removes the item through Finish and then calls back. Clear and the
 * coroutine share each item's eStatus: a status other than DOWNLOADING tells an in-flight download
 * to drop its result.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 게임의 다운로드 큐 : 추가된 순서대로 한 번에 하나씩 받고, 끝나면 target 에 callback(item) 을 보낸다.
/// 번들과 텍스쳐는 INI.FilePath 에 캐쉬한다 (FORCEDOWN, PHP 는 캐쉬 안함).
/// </summary>
public static class DownManager
{
	private const int		MAX_RETRY		= 5;		// 실패하면 다시 받는 횟수
	private const float		RETRY_WAIT		= 1.0f;		// 재시도 전 대기 시간

	/// <summary>
	/// The head item is the one being downloaded; items leave the list only through Finish or
	/// Clear.
	/// </summary>
	private static List<CDownManagerItem>	g_listItem	= new List<CDownManagerItem>();
	private static DownManagerUpdater		g_Updater;

	public static CDownManagerItem Add(EDownManagerType p_eType, string p_strURL, WWWForm p_form, bool p_bFlag, GameObject p_goTarget, string p_strCallback)
	{
		return Add(new CDownManagerItem(p_eType, p_strURL, p_form, 0, p_goTarget, p_strCallback));
	}

	public static CDownManagerItem Add(EDownManagerType p_eType, string p_strURL, bool p_bFlag, GameObject p_goTarget, string p_strCallback)
	{
		return Add(new CDownManagerItem(p_eType, p_strURL, null, 0, p_goTarget, p_strCallback));
	}

	public static CDownManagerItem Add(EDownManagerType p_eType, string p_strURL, bool p_bFlag, int p_nFileSize, GameObject p_goTarget, string p_strCallback)
	{
		return Add(new CDownManagerItem(p_eType, p_strURL, null, p_nFileSize, p_goTarget, p_strCallback));
	}

	/// <summary>
	/// 아직 끝나지 않은 요청을 모두 버린다 (콜백 없음).
	/// </summary>
	public static void Clear()
	{
		foreach (CDownManagerItem item in g_listItem)
		{
			item.eStatus = EDownManagerStatus.FAIL;
			item.Hide_LoadingCircle();
		}
		g_listItem.Clear();
	}

	/// <summary>
	/// SHA-1 의 16진수 소문자 문자열.
	/// </summary>
	public static string SHA(string p_strText)
	{
		// Twenty hash bytes become 40 hex characters.
		byte[] arrHash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(p_strText));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in arrHash)
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}

	private static CDownManagerItem Add(CDownManagerItem p_item)
	{
		// 큐를 돌리는 오브젝트는 씬이 바뀌어도 남는다.
		if (g_Updater == null)
		{
			GameObject go = new GameObject("DownManager");
			GameObject.DontDestroyOnLoad(go);
			g_Updater = go.AddComponent<DownManagerUpdater>();
		}
		g_listItem.Add(p_item);
		return p_item;
	}

	private static void Finish(CDownManagerItem p_item, EDownManagerStatus p_eStatus)
	{
		p_item.eStatus = p_eStatus;
		p_item.Hide_LoadingCircle();
		g_listItem.Remove(p_item);
	}

	private class DownManagerUpdater : MonoBehaviour
	{
		private bool _bBusy = false;

		void Update()
		{
			// StartCoroutine runs Download up to its first yield at once, so _bBusy is already
			// true before the next Update.
			if (_bBusy == false && g_listItem.Count > 0)
			{
				StartCoroutine(Download(g_listItem[0]));
			}
		}

		private IEnumerator Download(CDownManagerItem p_item)
		{
			_bBusy = true;
			p_item.eStatus = EDownManagerStatus.DOWNLOADING;
			if (p_item.ResourcePath == string.Empty)
			{
				// Failure removes the item without a callback, because only the success path
				// reaches SendMessage.
				Finish(p_item, EDownManagerStatus.FAIL);
				_bBusy = false;
				yield break;
			}

			// 캐쉬 파일이 있으면 거기서 읽는다. 크기를 알 때 다르면 다시 받는다.
			string strFile = INI.FilePath + "/" + p_item.FileName;
			bool bCache = (p_item.eType == EDownManagerType.ASSETBUNDLE || p_item.eType == EDownManagerType.TEXTURE2D) && INI.FilePath != string.Empty;
			// An nFileSize of 0 skips the size check; with nFileSize 1000 and a 900-byte file, the
			// file is ignored and the URL is fetched again.
			p_item.IsLoadFromFile = bCache && File.Exists(strFile) && (p_item.nFileSize <= 0 || new FileInfo(strFile).Length == p_item.nFileSize);

			if (p_item.IsLoadFromFile)
			{
				p_item.www = new WWW("file://" + strFile);
			}
			else if (p_item.form != null)
			{
				p_item.www = new WWW(p_item.ResourcePath, p_item.form);
			}
			else
			{
				p_item.www = new WWW(p_item.ResourcePath);
			}
			yield return p_item.www;

			WWW www = p_item.www;
			p_item.www = null;

			// Clear 된 항목
			if (p_item.eStatus != EDownManagerStatus.DOWNLOADING)
			{
				www.Dispose();
				_bBusy = false;
				yield break;
			}

			// 실패하면 잠시 뒤 다시 받는다 (큐의 맨 앞에 남는다).
			if (www.error != null)
			{
				Debug.LogWarning("DownManager : " + p_item.ResourcePath + " : " + www.error);
				www.Dispose();
				if (p_item.IsLoadFromFile)
				{
					// Removing an unreadable cache file makes the retry fetch from the URL
					// instead.
					File.Delete(strFile);
				}
				p_item.nRetry++;
				// nRetry rises once per error and the item fails when it exceeds MAX_RETRY, so the
				// sixth error ends it after six attempts.
				if (p_item.nRetry > MAX_RETRY)
				{
					Finish(p_item, EDownManagerStatus.FAIL);
				}
				else
				{
					// The item stays at index 0, and _bBusy stays true during the wait, so the
					// next Update restarts this same item.
					p_item.eStatus = EDownManagerStatus.WAITING_RETRY;
					yield return new WaitForSeconds(RETRY_WAIT);
				}
				_bBusy = false;
				yield break;
			}

			if (bCache && p_item.IsLoadFromFile == false)
			{
				if (!Directory.Exists(INI.FilePath))
				{
					Directory.CreateDirectory(INI.FilePath);
				}
				// Only fresh downloads are written to the cache; files that were read from it are
				// not rewritten.
				File.WriteAllBytes(strFile, www.bytes);
			}

			switch (p_item.eType)
			{
			case EDownManagerType.PHP:
			case EDownManagerType.STRING:
				p_item.objDownloaded = www.text.Trim();
				break;
			case EDownManagerType.TEXTURE2D:
			case EDownManagerType.TEXTURE2D_FORCEDOWN:
				p_item.objDownloaded = www.texture;
				break;
			case EDownManagerType.ASSETBUNDLE:
				p_item.objDownloaded = www.assetBundle;
				break;
			}
			www.Dispose();

			// Finish runs before the callback, so the receiver sees SUCCESS, the loading circle is
			// already gone, and the queue can move on.
			Finish(p_item, EDownManagerStatus.SUCCESS);
			_bBusy = false;

			if (p_item.goTarget != null)
			{
				p_item.goTarget.SendMessage(p_item.strCallback, p_item);
			}
		}
	}
}
