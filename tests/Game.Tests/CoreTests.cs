using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The shared pieces the jobs rest on: the table reader, the info-table splitters and the download queue.</summary>
public class CoreTests
{
	[Fact]
	public void TableReaderKeepsOnlyRowsShapedLikeTheHeader()
	{
		// Only rows 1 and 3 are expected to survive: the blank line and the lines "2" and
		// "\tcommented" are all dropped. This is why row index 1, column 0 is "3".
		ClassCSVReader reader = new ClassCSVReader("id\tname\r\n1\tone\r\n\r\n2\n\tcommented\r\n3\tthree");
		Assert.Equal(2, reader.GetRowLength());
		Assert.Equal("one", reader.GetCell(0, 1));
		Assert.Equal("3", reader.GetCell(1, 0));
	}

	[Fact]
	public void InfoTableHelperSplitsKeyValueLinesAndResourceNames()
	{
		// A line with no '=' yields nothing, and only the first '=' splits a line, so "key = a=b"
		// gives "a=b". Values come back trimmed.
		Assert.Equal(new[] { "3", "a=b" }, InfoTableHelper.SplitInfo("count = 3\nno value\nkey = a=b"));
		Assert.Equal("Char/Item/m/Char_Item_m_face/", InfoTableHelper.ParseResourcePath("Char_Item_m_face"));
	}

	public class Receiver : MonoBehaviour
	{
		public readonly List<CDownManagerItem> Items = new List<CDownManagerItem>();

		/// <summary>
		/// Private and never called directly; the download queue reaches it by the name "Got"
		/// passed with the receiver's object.
		/// </summary>
		void Got(CDownManagerItem p_item) { Items.Add(p_item); }
	}

	/// <summary>One at a time in the order added, a failed request retried, the item handed back, a bundle read back from the cache.</summary>
	[Fact]
	public void DownloadQueueRetriesCallsBackInOrderAndReadsTheCacheBack()
	{
		// Binding port 0 lets the system pick a free port, which is read and released so that
		// HttpListener can take it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		Dictionary<string, int> hits = new Dictionary<string, int>();
		using (HttpListener listener = new HttpListener())
		{
			listener.Prefixes.Add(root);
			listener.Start();
			new Thread(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext ctx;
					// GetContext throws HttpListenerException once the listener stops, which ends
					// this thread.
					try { ctx = listener.GetContext(); } catch (HttpListenerException) { return; }
					string path = ctx.Request.Url.AbsolutePath;
					lock (hits) { hits[path] = hits.TryGetValue(path, out int n) ? n + 1 : 1; }
					// Only the first request to /flaky.php gets a 500 with body "busy". Every
					// other path gets a padded " reply <path> " line, and the bundle path gets
					// "Map".
					bool fail = path == "/flaky.php" && hits[path] == 1;
					byte[] body = Encoding.UTF8.GetBytes(path == "/map.unity3d" ? "Map\n" : fail ? "busy" : " reply " + path + " \n");
					ctx.Response.StatusCode = fail ? 500 : 200;
					ctx.Response.OutputStream.Write(body, 0, body.Length);
					ctx.Response.Close();
				}
			}) { IsBackground = true }.Start();

			// Cleared so that the stub's shared HttpClient, which reads http_proxy only when first
			// created, connects directly.
			Environment.SetEnvironmentVariable("http_proxy", null);
			// A fresh cache folder, so the bundle must first come from the server.
			INI.FilePath = Path.Combine(Path.GetTempPath(), "downmanager-" + Guid.NewGuid().ToString("N"));
			Receiver receiver = new GameObject("receiver").AddComponent<Receiver>();
			DownManager.Add(EDownManagerType.PHP, root + "flaky.php", new WWWForm(), false, receiver.gameObject, "Got");
			DownManager.Add(EDownManagerType.PHP, root + "second.php", false, receiver.gameObject, "Got");
			DownManager.Add(EDownManagerType.ASSETBUNDLE, root + "map.unity3d", false, 4, receiver.gameObject, "Got");
			// Up to 300 frames for the three callbacks; the queue runs one request at a time.
			for (int i = 0; i < 300 && receiver.Items.Count < 3; i++)
			{
				Engine.Frame();
			}
			// The replies are expected trimmed and in the order added. flaky.php's first, failed
			// answer is never handed back, because the retry's reply replaces it.
			Assert.Equal(new[] { "reply /flaky.php", "reply /second.php" }, receiver.Items.Take(2).Select(x => (string)x.objDownloaded));
			Assert.Equal(2, hits["/flaky.php"]);
			// The bundle body "Map\n" yields a main asset named "Map".
			Assert.Equal("Map", ((AssetBundle)receiver.Items[2].objDownloaded).mainAsset.name);

			// The same address again should be served from the cache: the returned item is the one
			// passed to Got, it is marked IsLoadFromFile, and the server still counts one hit.
			CDownManagerItem again = DownManager.Add(EDownManagerType.ASSETBUNDLE, root + "map.unity3d", false, 4, receiver.gameObject, "Got");
			for (int i = 0; i < 30 && receiver.Items.Count < 4; i++)
			{
				Engine.Frame();
			}
			Assert.Same(again, receiver.Items[3]);
			Assert.True(again.IsLoadFromFile);
			Assert.Equal(1, hits["/map.unity3d"]);
			listener.Stop();
		}
	}

	public class Named : MonoBehaviour
	{
		public readonly List<string> Names = new List<string>();

		void Got(string p_name) { Names.Add(p_name); }
	}

	/// <summary>DownloadFile's queue fetches a forced friend picture from its whole address and passes over a type it
	/// has no address for; a map or animation bundle that fails to download is not cached, so it is fetched again.</summary>
	[Fact]
	public void DownloadFileQueueMovesOnAndFailedBundlesAreNotCached()
	{
		string dir = Path.Combine(Path.GetTempPath(), "downloadfile-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// A minimal 24-byte file that begins with the PNG signature's first four bytes stands in
		// as the friend picture.
		byte[] png = new byte[24];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(png, 0);
		png[19] = png[23] = 16;
		File.WriteAllBytes(Path.Combine(dir, "friend.png"), png);
		INI.FilePath = Path.Combine(dir, "cache");
		// The server folder is never created, so every download through ConnectFTPPath fails.
		INI.ConnectFTPPath = "file://" + dir + "/server/";
		GameObject go = new GameObject("download");
		DownloadFile file = go.AddComponent<DownloadFile>();
		Named receiver = go.AddComponent<Named>();
		file.Init();
		file.Download(false, "song.unity3d", "Got", EDownloadType.eAssetBundle, "song");
		file.Download(true, "file://" + dir + "/friend.png", "Got", EDownloadType.eTexture_BribeVel, "friend");
		for (int i = 0; i < 10; i++)
		{
			// The queue advances only while UpdateDownload runs, so it is restarted on each of the
			// ten frames.
			file.StartCoroutine(file.UpdateDownload());
			Engine.Frame();
		}
		Assert.Equal(new[] { "friend" }, receiver.Names);
		Assert.Empty(file.g_DownloadList);

		// The map and animation bundles fail against the missing server folder. The flag is still
		// expected set, and the cache folder must stay empty, so a later start fetches them again.
		file.CheckDownloadAnim_Map(false);
		for (int i = 0; i < 10; i++)
		{
			Engine.Frame();
		}
		Assert.True(InfoPlayer.g_bDidDownloadAni);
		Assert.Empty(Directory.GetFiles(INI.FilePath));
		Directory.Delete(dir, true);
	}

	/// <summary>The music table's tempo reads the same under a comma-decimal locale; friends' best scores are indexed up
	/// to the last song; a second browser list replaces the tabs; a completed event leaves the event list.</summary>
	[Fact]
	public void ServerListsReadAlikeEverywhereIndexEverySongAndReplaceWhatTheyHeld()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The rows are inserted under a comma-decimal culture, and the tempo must still read
		// 127.5. The culture is restored before the assertion.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		InfoMusicTable table = InfoMusicTable.GetInstance;
		table.InsertMusic("1,120,song01,1,1,0,1,OK,7498,First Step,Band,1001,2001,3001");
		table.InsertMusic("2,127.5,song02,1,0,0,2,OK,7498,Second,Band,1002,2002,3002");
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(127.5f, table.g_DataList[1].Bpm);

		// The type is looked up by name in the game's assembly and driven through reflection.
		Type friends = typeof(InfoMusicTable).Assembly.GetType("InfoFriendsList");
		object list = friends.GetProperty("GetInstance").GetValue(null);
		friends.GetMethod("Init").Invoke(list, null);
		// There are two friends' records for song 2. The one with 900 beats the one with 500, so
		// PPID 12 is expected as the best.
		friends.GetMethod("SetPlayList").Invoke(list, new object[] { "11,2,500,1,0,5,0,0,0,0,5;12,2,900,1,0,9,0,0,0,0,9;" });
		SPlayData best = (SPlayData)friends.GetMethod("GetFriendHighScore").Invoke(list, new object[] { 2 });
		Assert.Equal(12, best?.PPID);

		table.DownBrowserMusic("1,1,DANCE,1;2,2,BALLAD,1");
		// The same browser list is sent twice; two entries rather than four show that the second
		// list replaced the first.
		table.DownBrowserMusic("1,1,DANCE,1;2,2,BALLAD,1");
		Assert.Equal(new[] { 0, 1 }, table.g_listBrowserInfo.Select(b => b.nBaseID));

		InfoPlayer.g_EventList = new List<SEventData>();
		InfoPlayer.EnterEvent("1,0,FREE_PLAY,a;2,0,REVIEW_WRITE,b");
		// Of the two events entered, only ID 2 is deleted, leaving ID 1.
		InfoPlayer.DeleteEvent(2);
		Assert.Equal(new[] { 1 }, InfoPlayer.g_EventList.Select(e => e.iEventID));
	}
}
