/*
 * Drives the menu scene. It covers level icons and progress percent, the web level list, opening
 * levels, share totals, the queued score upload, and the music and rate settings kept in
 * PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Takes the icon lines that follow the "Web levels" line in the show output and joins them,
	/// trimmed, with single spaces.
	/// </summary>
	static string Icons(string screen) { return string.Join(" ", screen.Split('\n').SkipWhile(l => l != "Web levels").Skip(1).Select(l => l.Trim())).Trim(); }

	[Fact]
	public void Job1_WithoutProgressTheFirstIconsAreNextToPlayAndTheRestLocked()
	{
		Play.Start();
		string screen = Play.Run("wait 0.1", "show");
		// With nothing saved, the first three levels offer next and the fourth is locked.
		Assert.Equal("[next] [next] [next] [locked]", Icons(screen));
		Assert.StartsWith(" 0%", screen);
	}

	[Fact]
	public void Job1_SavedStarsShowOnTheirIconAndOpenTheNextWithThePercentOfStars()
	{
		// Two saved stars on level 1 show as two stars and one disabled star. Show then starts
		// with 17%.
		Play.Start(beforeStart: () => PlayerPrefs.SetInt("_Level1", 2));
		string screen = Play.Run("wait 0.1", "show");
		Assert.Equal("[star] [star] [starDisabled] [sheep] [01] [next] [next] [next]", Icons(screen));
		Assert.StartsWith(" 17%", screen);
	}

	[Fact]
	public void Job1_ASecondVisitUsesTheStoredListAndNoNetworkShowsTheError()
	{
		Play.Start();
		Play.Run("wait 0.1");
		// The first run has already stored the level list, so a later menu visit with the server
		// offline still builds the same icons.
		StandInServer.Offline();
		Assert.Equal("[next] [next] [next] [locked]", Icons(Play.Run("scene Menu", "wait 0.1", "show")));
		// A first start with no network and no stored list shows the error text instead.
		Play.Start(online: false);
		Assert.Contains("No internet connectivity or bad JSON file", Play.Run("wait 0.1", "show"));
	}

	[Fact]
	public void Job1_EveryPageOfTheTableHoldsAtMostItsPageSize()
	{
		Play.Start();
		Play.Run("wait 0.1");
		LevelTableCreator creator = Player.SceneObjects.First(g => g.name == "levelTable").GetComponent<LevelTableCreator>();
		// After the page size is set to 1, rootMeniu holds five children. The first holds four
		// entries and each of the other four holds one.
		creator.maxLevelsInPage = 1;
		creator.SendMessage("OnLevelsLoadedEnded", "{\"data\": {\"levels\": [\"1\", \"2\", \"3\", \"4\"]}}");
		Transform pages = creator.rootMeniu.transform;
		Assert.Equal(new[] { 4, 1, 1, 1, 1 }, Enumerable.Range(0, pages.childCount).Select(i => pages.GetChild(i).childCount));
	}

	[Fact]
	public void Job2_TheWebLevelListShowsTheServersLevelsByIdWithSavedStars()
	{
		Play.Start(beforeStart: () => PlayerPrefs.SetInt("_Level2", 3));
		string screen = Play.Run("press webLevels", "release", "wait 0.1", "show");
		// Each server level prints as "Name:" and its name, in the server's order. The three saved
		// stars for id 2 show as *** after "Around the wall".
		Assert.Equal("Name: First steps \nName: Around the wall ***\nName: Wireless \nName: Virus ", screen.TrimEnd('\n'));
		Play.Start(online: false);
		Assert.DoesNotContain("First steps", Play.Run("press webLevels", "release", "wait 0.1", "show"));
	}

	[Fact]
	public void Job3_ALevelOpensThroughLoadFromResourcesOrFromTheServerElseTheDefault()
	{
		Play.Start();
		// Clicking a level first switches to the Load scene, and the board appears after a further
		// wait.
		Play.Run("wait 0.1", "click _Level1", "wait 0.1");
		Assert.Equal("Load", Player.SceneName);
		Play.Run("wait 0.5");
		Assert.Equal("......\n.s.#.s\n...#..\nI.....\n.....s", Play.Board());
		Play.Run("scene Menu", "wait 0.1", "click _Level3", "wait 0.5");
		Assert.Equal("s.....s\n.......\nI......\n.......\n......s", Play.Board());
		// The Virus level is fetched from the server. Its grid has a fourth empty row that the
		// other levels lack.
		Play.Run("scene Menu", "press webLevels", "release", "wait 0.1", "click Name: Virus", "wait 0.5");
		Assert.Equal("I...v.\n......\n....s.\n......", Play.Board());
		Play.Run("scene Menu", "wait 0.1");
		LevelSelectButton button = Player.SceneObjects.Select(g => g.GetComponent<LevelSelectButton>()).First(b => b != null);
		// Id 99 matches no level, so the shipped default board opens.
		button.levelId = 99;
		button.LoadLevel();
		Play.Run("wait 0.5");
		Assert.Equal("......\n.s.#.s\n...#..\nI.....\n.....s", Play.Board());
	}

	[Fact]
	public void Job15_TotalsShowTheSharePictureIsFetchedAndSharingOpensTheWebPages()
	{
		// The share picture is fetched during start, and with TotalSheep set to 7 the log reports
		// the download.
		Assert.Contains("log: sucess downloading image", Play.Start(beforeStart: () => PlayerPrefs.SetInt("TotalSheep", 7)));
		string start = Play.Run("wait 0.1", "show");
		Assert.Contains("Your sheep:\n7\n0 sheep\nSheep connected in the world:", start);
		string shared = Play.Run("click facebook", "click twitter");
		Assert.Contains("open URL: https://www.facebook.com/dialog/feed?", shared);
		// The share text is URL-escaped, so spaces read as '+'. The world total reads 0 here.
		Assert.Contains("&description=I+have+connected+to+the+internet+7+sheep.The+total+number+of+sheep+connected+in+the+world+is+0+", shared);
		Assert.Contains("open URL: http://twitter.com/intent/tweet?text=I+have+connected+to+the+internet+7+sheep.", shared);
		Play.Start(online: false);
		Assert.Contains("You are offline", Play.Run("wait 0.1", "show"));
	}

	[Fact]
	public void Job16_QueuedScoresAreSentOnceThePingAnswersAndAFailedSendIsQueuedAgain()
	{
		// The queued entries are sent once the ping succeeds. The key is then left as an empty
		// string, and the menu's world count reads 12.
		Play.Start(beforeStart: () => PlayerPrefs.SetString("notSentSheeps", "&1&3&5&2&4&7"));
		Play.Run("wait 0.5");
		Assert.Equal("", PlayerPrefs.GetString("notSentSheeps"));
		Assert.Contains("12 sheep", Play.Run("scene Menu", "wait 0.1", "show"));
		// With no network the send fails and the same queue string is written back.
		Play.Start(online: false, beforeStart: () => PlayerPrefs.SetString("notSentSheeps", "&1&3&5"));
		Play.Run("wait 0.5");
		Assert.Equal("&1&3&5", PlayerPrefs.GetString("notSentSheeps"));
	}

	[Fact]
	public void Job16_AMalformedQueueIsDropped()
	{
		// A non-number entry makes the whole key be deleted, not just emptied.
		Play.Start(beforeStart: () => PlayerPrefs.SetString("notSentSheeps", "&x&3&5"));
		Play.Run("wait 0.5");
		Assert.False(PlayerPrefs.HasKey("notSentSheeps"));
	}

	[Fact]
	public void Job17_MusicIsTurnedOffAndStaysOffOnTheNextStart()
	{
		Play.Start();
		Play.Run("click music");
		Assert.Contains("[soundOff]", Play.Run("show"));
		// Music set to 1 means off. It is saved and restored on a start with sameData, and sounds
		// then play at volume 0 until the button is clicked again.
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		PlayerPrefs.Save();
		Play.Start(sameData: true);
		Assert.Contains("[soundOff]", Play.Run("show"));
		Assert.Contains("sound: wire drag (volume 0)", Play.Run("scene Game", "drag 0 1 1 1"));
		Play.Run("scene Menu", "click music");
		Assert.Contains("sound: wire drag (volume 1)", Play.Run("scene Game", "drag 0 1 1 1"));
	}

	[Fact]
	public void Job17_FreshStartRateAndLinks()
	{
		Play.Start(beforeStart: () => PlayerPrefs.SetInt("_Level1", 2));
		string screen = Play.Run("wait 0.1", "show");
		Assert.DoesNotContain("[appStore]", screen);
		Assert.Contains("[rate]", screen);
		// Clicking rate opens the store page and hides the rate button.
		Assert.Contains("open URL: market://details?id=example.sheep", Play.Run("click rate"));
		Assert.Contains("open URL: http://www.gamesite.example/", Play.Run("click website"));
		Assert.DoesNotContain("[rate]", Play.Run("show"));
		// Fresh start clears progress, so the icons reset and the rate button returns.
		Play.Run("click freshStart", "wait 0.1");
		Assert.Equal("[next] [next] [next] [locked]", Icons(Play.Run("show")));
		Assert.Contains("[rate]", Play.Run("show"));
		Play.Run("click rate");
		PlayerPrefs.Save();
		// The rate click is saved before the restart, so the button stays hidden.
		Play.Start(sameData: true);
		Assert.DoesNotContain("[rate]", Play.Run("wait 0.1", "show"));
	}
}
