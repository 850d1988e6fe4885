/*
 * Drives the game scene's count and menu buttons, the win panel and the tutorial panel. It checks
 * panel positions, button tint and scale, and whether play input is accepted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests
{
	/// <summary>
	/// Returns the first scene object with that name, and throws if there is none.
	/// </summary>
	static GameObject Find(string name) { return Player.SceneObjects.First(g => g.name == name); }

	[Fact]
	public void Job12_TheCountButtonPausesAndStartsTheWinScreenWhichASecondPressSkipsToItsNextStep()
	{
		Play.Start();
		Play.Run("scene Game", "drag 0 1 1 1 2 1 3 1 4 1 5 1 5 0", "wait 0.2");
		// While held down, the count button plays its sound, grows to 1.2 and is tinted grey.
		Assert.Contains("sound: button", Play.Run("press count"));
		Assert.Equal((1.2f, new Color(0.7f, 0.7f, 0.7f)), (Find("count").transform.localScale.x, Find("count").GetComponent<Uni2DSprite>().VertexColor));
		Play.Run("release", "wait 3");
		Assert.Equal(1f, Find("count").transform.localScale.x);
		// After release the scale is back to 1, and three seconds later the win panel sits at 395.
		Assert.Contains("winPanel at 395\nWell done!", Play.Run("show"));
		// While the win panel is up a drag changes nothing, so the earlier wire stays.
		Play.Run("drag 0 2 1 2", "wait 0.1");
		Assert.Equal("......\n.s.#.s\n...#..\nI━━━━┓\n.....S", Play.Board());
		// A second press skips ahead without a sound. Pressing the panel itself then moves on to
		// the APILevels scene.
		Assert.DoesNotContain("sound: button", Play.Run("press count", "release"));
		Play.Run("press winPanel", "release", "wait 0.6");
		Assert.Equal("APILevels", Player.SceneName);
	}

	[Fact]
	public void Job12_TheMenuButtonClosesTheWinScreenFirstThenOpensTheHelpAndNextFlashes()
	{
		Play.Start();
		Play.Run("scene Game", "press count", "release", "wait 1");
		// The menu button first closes the win panel with its own sound. It then shows the
		// tutorial at 0 on page 1 and stops play input.
		Assert.Contains("sound: menu", Play.Run("press menu", "release", "wait 0.6"));
		Assert.False(Find("winPanel").activeSelf);
		Assert.Contains("tutorialPanel at 0\n[tut1]\n>\nOK", Play.Run("show"));
		Assert.False(InputControl.instance.isGameActive);
		Play.Run("click tutNext");
		// The next arrow flashes in the (1, 0.8, 0) tint when clicked and is white again 0.2
		// seconds later.
		Assert.Equal(new Color(1, 0.8f, 0), Find("tutNext").GetComponent<UILabel>().color);
		Assert.Contains("[tut2]\n<\n>", Play.Run("show"));
		Play.Run("wait 0.2");
		Assert.Equal(Color.white, Find("tutNext").GetComponent<UILabel>().color);
	}

	[Fact]
	public void Job13_TheFirstLevelForcesTheTutorialWhichPagesThroughAndResumesPlay()
	{
		Play.Start();
		// Opening level 1 shows the tutorial by itself.
		Play.Run("wait 0.1", "click _Level1", "wait 1");
		Assert.Contains("tutorialPanel at 0\n[tut1]\n>\nOK", Play.Run("show"));
		// The drag is made while the tutorial is up, and the board shows that it was ignored.
		Play.Run("drag 0 1 1 1", "click tutOK", "wait 0.1");
		Assert.Equal("......\n.s.#.s\n...#..\nI.....\n.....s", Play.Board());
		Assert.Contains("[tut2]\n<\n>\nOK", Play.Run("show"));
		// OK pages forward. Page 4 shows only the back arrow and OK.
		Assert.Contains("[tut4]\n<\nOK", Play.Run("click tutOK", "show"));
		Play.Run("click tutOK", "wait 0.6", "drag 0 1 1 1", "wait 0.1");
		// After the last OK the panel moves to 1200 and input resumes, so the same drag now lays a
		// wire.
		Assert.Contains("tutorialPanel at 1200", Play.Run("show"));
		Assert.Equal("......\n.s.#.s\n...#..\nI╸....\n.....s", Play.Board());
	}

	[Fact]
	public void Job13_WithoutAStoredListNothingIsForced()
	{
		// Offline with no stored list, the tutorial stays at 1200 and play input stays on.
		Play.Start(online: false);
		Play.Run("scene Game", "wait 0.6");
		Assert.Contains("tutorialPanel at 1200", Play.Run("show"));
		Assert.True(InputControl.instance.isGameActive);
	}
}
