using System;
using System.Collections.Generic;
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
		ClassCSVReader reader = new ClassCSVReader("id\tname\r\n1\tone\r\n\r\n2\n\tcommented\r\n3\tthree");
		Assert.Equal(2, reader.GetRowLength());
		Assert.Equal("one", reader.GetCell(0, 1));
		Assert.Equal("3", reader.GetCell(1, 0));
	}

	[Fact]
	public void InfoTableHelperSplitsKeyValueLinesAndResourceNames()
	{
		Assert.Equal(new[] { "3", "a=b" }, InfoTableHelper.SplitInfo("count = 3\nno value\nkey = a=b"));
		Assert.Equal("Char/Item/m/Char_Item_m_face/", InfoTableHelper.ParseResourcePath("Char_Item_m_face"));
	}

	public class Receiver : MonoBehaviour
	{
		public readonly List<CDownManagerItem> Items = new List<CDownManagerItem>();

		void Got(CDownManagerItem p_item) { Items.Add(p_item); }
	}

	/// <summary>One at a time in the order added, a failed request retried, the item handed back, a bundle read back from the cache.</summary>
	[Fact]
	public void DownloadQueueRetriesCallsBackInOrderAndReadsTheCacheBack()
	{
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
					try { ctx = listener.GetContext(); } catch (HttpListenerException) { return; }
					string path = ctx.Request.Url.AbsolutePath;
					lock (hits) { hits[path] = hits.TryGetValue(path, out int n) ? n + 1 : 1; }
					bool fail = path == "/flaky.php" && hits[path] == 1;
					byte[] body = Encoding.UTF8.GetBytes(path == "/map.unity3d" ? "Map\n" : fail ? "busy" : " reply " + path + " \n");
					ctx.Response.StatusCode = fail ? 500 : 200;
					ctx.Response.OutputStream.Write(body, 0, body.Length);
					ctx.Response.Close();
				}
			}) { IsBackground = true }.Start();

			Environment.SetEnvironmentVariable("http_proxy", null);
			INI.FilePath = Path.Combine(Path.GetTempPath(), "downmanager-" + Guid.NewGuid().ToString("N"));
			Receiver receiver = new GameObject("receiver").AddComponent<Receiver>();
			DownManager.Add(EDownManagerType.PHP, root + "flaky.php", new WWWForm(), false, receiver.gameObject, "Got");
			DownManager.Add(EDownManagerType.PHP, root + "second.php", false, receiver.gameObject, "Got");
			DownManager.Add(EDownManagerType.ASSETBUNDLE, root + "map.unity3d", false, 4, receiver.gameObject, "Got");
			for (int i = 0; i < 300 && receiver.Items.Count < 3; i++)
			{
				Engine.Frame();
			}
			Assert.Equal(new[] { "reply /flaky.php", "reply /second.php" }, receiver.Items.Take(2).Select(x => (string)x.objDownloaded));
			Assert.Equal(2, hits["/flaky.php"]);
			Assert.Equal("Map", ((AssetBundle)receiver.Items[2].objDownloaded).mainAsset.name);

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
}
