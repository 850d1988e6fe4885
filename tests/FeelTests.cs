/*
 * Checks the sheep poses and the sounds played while wiring, by stepping frames and scanning the
 * Run output for "sound:" lines.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FeelTests
{
	/// <summary>Runs frames until some sheep shows that pose's sprite.</summary>
	static bool Seen(Func<Sheep, Uni2DSprite> pose, float seconds)
	{
		// The loop runs seconds divided by Player.FrameTime frames. It returns true on the first
		// frame in which any sheep's chosen sprite is active in the hierarchy.
		for (int i = 0; i < seconds / Player.FrameTime; i++)
		{
			Player.Frame();
			if (Player.SceneObjects.Select(g => g.GetComponent<Sheep>()).Any(s => s != null && pose(s).gameObject.activeInHierarchy)) return true;
		}
		return false;
	}

	[Fact]
	public void Job14_ConnectedSheepBlinkAndOthersMoveTheirEars()
	{
		Play.Start();
		Play.Run("scene Game", "drag 0 1 1 1 2 1 3 1 4 1 5 1 5 0");
		string board = "......\n.s.#.s\n...#..\nI━━━━┓\n.....S";
		// Index 1 of sheepActive and of sheepInactive is the pose that must show, one on the lit
		// sheep at (5,0) and one on the unlit sheep. The board is checked after each wait to prove
		// that the animation leaves the wires alone.
		Assert.True(Seen(s => s.sheepActive[1], 4));
		Assert.Equal(board, Play.Board());
		Assert.True(Seen(s => s.sheepInactive[1], 4));
		Assert.Equal(board, Play.Board());
	}

	[Fact]
	public void Job14_PlugSoundsAndTheDragSoundButADoubleTapRemovalPlaysItsOwn()
	{
		Play.Start();
		Play.Game(Play.Level(0, 0, 0, "I..s"));
		string plug = Play.Run("drag 0 0 1 0 2 0 3 0", "wait 0.2");
		Assert.Contains("sound: wire drag", plug);
		Assert.Contains("sound: connect", plug);
		Assert.Contains("sound: disconnect", Play.Run("drag 3 0 2 0 1 0", "wait 0.2"));
		Play.Run("drag 1 0 2 0 3 0", "wait 0.2");
		// Two press and release pairs on (2,0) count as a double tap. They take off the whole wire
		// with its own sound instead of the disconnect sound, leaving the original row.
		string removal = Play.Run("press 2 0", "release", "press 2 0", "release", "wait 0.2");
		Assert.Contains("sound: remove wire", removal);
		Assert.DoesNotContain("disconnect", removal);
		Assert.Equal("I..s", Play.Board());
	}
}
