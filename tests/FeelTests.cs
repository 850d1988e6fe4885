using System.Linq;
using UnityEngine;
using Xunit;

public class FeelTests
{
	static bool Seen(string sprite, float seconds)
	{
		for (int i = 0; i < seconds / Player.FrameTime; i++)
		{
			Player.Frame();
			if (Player.SceneObjects.Any(g => g.name == sprite && g.activeInHierarchy)) return true;
		}
		return false;
	}

	[Fact]
	public void Job14_ConnectedSheepBlinkAndOthersMoveTheirEars()
	{
		Play.Start();
		Play.Run("scene Game", "drag 0 1 1 1 2 1 3 1 4 1 5 1 5 0");
		Assert.True(Seen("S blink", 4));
		Assert.True(Seen("s ears", 4));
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
		string removal = Play.Run("press 2 0", "release", "press 2 0", "release", "wait 0.2");
		Assert.Contains("sound: remove wire", removal);
		Assert.DoesNotContain("disconnect", removal);
		Assert.Equal("I..s", Play.Board());
	}
}
