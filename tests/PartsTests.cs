/*
 * Tests single components in scenes that Play.Scene builds. These are the image cache, long touch
 * and follow, the level list reader, the mouse tile pickers and the sample progress writer. Cells
 * map to world positions 5.12 apart.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests
{
	/// <summary>
	/// The picture the server serves. Its file under the server folder is compared with the cached
	/// copy.
	/// </summary>
	const string Picture = "http://www.sharegame.example/images/share_icon.png";

	static T Part<T>(string name) where T : Component { return Player.SceneObjects.First(g => g.name == name).GetComponent<T>(); }

	/// <summary>
	/// Starts the cache coroutine for the key "icon" and runs 0.1 seconds of frames, which the
	/// tests treat as enough to finish. It returns whatever the coroutine put in the Result.
	/// </summary>
	static Result<Texture2D> Get(ImageCache cache, string url)
	{
		Result<Texture2D> result = new Result<Texture2D>();
		cache.StartCoroutine(cache.Get("icon", url, result));
		Player.Run(0.1f);
		return result;
	}

	[Fact]
	public void Job18_AnImageIsDownloadedOnceKeptOnDiskAndReadFromThereUntilReplaced()
	{
		Play.Scene(() => new GameObject("cache").AddComponent<ImageCache>());
		ImageCache cache = Part<ImageCache>("cache");
		string file = System.IO.Path.Combine(Application.persistentDataPath, "Thumbs", "icon.jpg");
		// A URL the server lacks gives a null texture and writes no file.
		Assert.Null(Get(cache, "http://www.sharegame.example/missing.png").val);
		Assert.False(File.Exists(file));
		// A request started before the next one finishes still gets its texture.
		Result<Texture2D> other = new Result<Texture2D>();
		cache.StartCoroutine(cache.Get("icon", Picture, other));
		Assert.NotNull(Get(cache, Picture).val);
		Assert.NotNull(other.val);
		Assert.Equal(File.ReadAllBytes(System.IO.Path.Combine(StandInServer.Folder, "www/www.sharegame.example/images/share_icon.png")), File.ReadAllBytes(file));
		// Once loaded, the same texture instance is returned as GetCached holds.
		Assert.Same(cache.GetCached("icon"), Get(cache, Picture).val);
		cache.Remove("icon");
		Player.Out = new StringWriter();
		Assert.NotNull(Get(cache, Picture).val);
		Assert.Contains("Loading thumb: file://" + file, Player.Out.ToString());
		// UpdateImage overwrites the stored file with the given bytes.
		cache.UpdateImage("icon", new byte[] { 1, 2, 3 });
		Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(file));
	}

	[Fact]
	public void Job19_ALongTouchStartsTheFollowAndTheObjectFollowsThePointer()
	{
		Play.Scene(() =>
		{
			new GameObject("camera").AddComponent<UnityEngine.Camera>().transform.position = new Vector3(0, 0, -10);
			GameObject sender = new GameObject("sender");
			sender.AddComponent<OnLongTouchStartFollow>().behaviour = new GameObject("follower").AddComponent<FollowMouse>();
			new GameObject("touch").AddComponent<LongTouch>().message = "OnLongTouch";
		});
		GameObject touch = Part<LongTouch>("touch").gameObject, sender = Part<OnLongTouchStartFollow>("sender").gameObject;
		Transform follower = Part<FollowMouse>("follower").transform;
		// A one-second touch is too short, so the later pointer move leaves the follower at the
		// origin.
		touch.SendMessage("TouchStarted", sender);
		Play.Run("wait 1");
		touch.SendMessage("TouchEnded");
		Play.Run("move 3 3");
		Assert.Equal(Vector3.zero, follower.position);
		touch.SendMessage("TouchStarted", sender);
		// A 2.1-second touch starts the follow. Cell (2,1) then maps the follower to x 2×5.12 and
		// y 5.12, at z -9.5.
		Play.Run("wait 2.1");
		touch.SendMessage("TouchEnded");
		Play.Run("move 2 1");
		Assert.Equal(new Vector3(2 * 5.12f, 5.12f, -9.5f), follower.position);
	}

	[Fact]
	public void Job19_TheLevelListReaderReadsTheIds()
	{
		Play.Scene(() => new GameObject("reader").AddComponent<LevelListReader>());
		LevelListReader reader = Part<LevelListReader>("reader");
		// The ids are read from data.levels as strings, in order.
		reader.SendMessage("GetList", "{\"data\": {\"levels\": [\"4\", \"9\"]}}");
		Assert.Equal(new[] { "4", "9" }, reader.list);
	}

	/// <summary>
	/// Makes a camera at z -10 and four tiles on one row, 5.12 apart, each with a collider of that
	/// width. Each tile's x and id equal its index.
	/// </summary>
	static TileControl[] Tiles()
	{
		new GameObject("camera").AddComponent<UnityEngine.Camera>().transform.position = new Vector3(0, 0, -10);
		return Enumerable.Range(0, 4).Select(i =>
		{
			GameObject go = new GameObject("tile" + i);
			go.transform.position = new Vector3(i * 5.12f, 0, 0);
			go.AddComponent<Collider>().size = new Vector3(5.12f, 5.12f, 1);
			TileControl tile = go.AddComponent<TileControl>();
			tile.x = i;
			tile.id = i;
			return tile;
		}).ToArray();
	}

	[Fact]
	public void Job19_MouseMainSelectsTheTilesADragCrossesAndMouseArrayMarksItsEnd()
	{
		TileControl[] tiles = null;
		Play.Scene(() => { tiles = Tiles(); new GameObject("main").AddComponent<MouseMain>(); });
		// Every tile the drag crosses becomes selected. Tile 3 is never reached.
		Play.Run("drag 0 0 1 0 2 0");
		Assert.Equal(new[] { true, true, true, false }, tiles.Select(t => t.selected));
		Play.Scene(() => { tiles = Tiles(); new GameObject("array").AddComponent<MouseArray>(); });
		// A press and release away from every tile must not raise an exception.
		Assert.DoesNotContain("exception", Play.Run("press 10 10", "release"));
		// The log line is for tile 2, the last one reached, so it is marked End and not First.
		Assert.Contains("ID: 1  2 0 is First: False is End :True", Play.Run("drag 0 0 1 0 2 0"));
		Assert.True(tiles[2].end);
		Assert.Equal(new[] { true, true, true, false }, tiles.Select(t => t.selected));
		// A drag starting on tile 3 marks tile 3 as First.
		Assert.Contains("ID: 2  3 0 is First: True is End :False", Play.Run("drag 3 0 2 0"));
	}

	[Fact]
	public void Job19_MouseListStartsDrawingOffTheFirstTileAndMouseColsMarkerFollowsWhilePressed()
	{
		TileControl[] tiles = null;
		Play.Scene(() => { tiles = Tiles(); new GameObject("list").AddComponent<MouseList>(); });
		Assert.DoesNotContain("exception", Play.Run("press 10 10", "release"));
		// Ends are marked on tiles 0 and 3. Of the tiles between, tile 1 stays unselected while
		// tile 2 is selected.
		Play.Run("drag 0 0 1 0 2 0 3 0");
		Assert.True(tiles[0].end && tiles[0].selected && tiles[3].end);
		Assert.Equal(new[] { true, false, true, true }, tiles.Select(t => t.selected));
		// The marker is shown while the pointer is pressed and moves with it to x 2×5.12. It is
		// hidden on release.
		Play.Scene(() => { Tiles(); new GameObject("col").AddComponent<MouseCol>().tra = new GameObject("marker").transform; });
		GameObject marker = Player.SceneObjects.First(g => g.name == "marker");
		Play.Run("press 1 0", "move 2 0");
		Assert.True(marker.activeSelf);
		Assert.Equal(2 * 5.12f, marker.transform.position.x);
		Play.Run("release");
		Assert.False(marker.activeSelf);
	}

	[Fact]
	public void Job19_FakeLevelUnlockWritesItsSampleProgressOnAwake()
	{
		Play.Scene(() => new GameObject("fake").AddComponent<FakeLevelUnlock>());
		// Reading _Level2 with a default of 5 returns 0, which proves that Awake wrote that key as
		// 0 too.
		Assert.Equal((2, 0, -1), (PlayerPrefs.GetInt("_Level1"), PlayerPrefs.GetInt("_Level2", 5), PlayerPrefs.GetInt("_Level3")));
	}
}
