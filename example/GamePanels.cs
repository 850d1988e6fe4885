// The Game scene's buttons and panels: the count button, the win screen, the menu button and the
// tutorial panel, built in code with their inspector values and click wiring.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Fills in a press effect for a board-area button: normal scale 1, pressed scale 1.2, a
	/// pressed colour of 70% grey, a clip by name and a new Uni2DSprite on the same object as its
	/// sprite.
	/// </summary>
	static TouchFeedback Feedback(GameObject go, string clip)
	{
		TouchFeedback feedback = go.AddComponent<TouchFeedback>();
		feedback.scaleNormal = 1;
		feedback.scalePressed = 1.2f;
		feedback.aClip = Clip(clip);
		feedback.sprite = go.AddComponent<Uni2DSprite>();
		feedback.normalColor = Color.white;
		feedback.pressedColor = new Color(0.7f, 0.7f, 0.7f);
		return feedback;
	}

	/// <summary>
	/// Button gives the box collider and OnClick adds the UIButton delegate, so the command click
	/// with a prefix of text finds this label, stops at the collider on the same object and runs
	/// method on target.
	/// </summary>
	static GameObject PanelButton(string name, string text, Transform parent, float x, float y, MonoBehaviour target, string method)
	{
		GameObject go = Button(name, x, y, parent);
		Label(go, text);
		OnClick(go, target, method);
		return go;
	}

	static void GamePanels(InputControl input, LevelManager level)
	{
		// Same row as the toolbar items, which sit at 0, 2 and 4 cells: count is at 6 cells and
		// menu at 8, both two cells below the board, so count is at (30.72, -10.24).
		GameObject count = Obj("count", null, 6 * Cell, -2 * Cell, -1);
		Box(count, Cell);
		Feedback(count, "button");
		CountButton countButton = count.AddComponent<CountButton>();
		Label(count, "Count");

		// Starts at y 1200, past ScreenHalfHeight, so Screen skips its widgets and prints only
		// "tutorialPanel at 1200" until the tween moves it.
		GameObject tutorial = Obj("tutorialPanel", null, 0, 1200, -2);
		TweenPosition tutorialTween = tutorial.AddComponent<TweenPosition>();
		tutorialTween.from = new Vector3(0, 1200, -2);
		tutorialTween.to = new Vector3(0, 0, -2);
		tutorialTween.duration = 0.5f;
		// Off until PlayForward enables it; each Update then adds deltaTime / 0.5 to the factor,
		// and after half a second the Once style clamps it at 1, leaves the panel at y 0 and
		// stops.
		tutorialTween.enabled = false;
		TutorialControl help = tutorial.AddComponent<TutorialControl>();
		help.tuts = new[] { "tut1", "tut2", "tut3", "tut4" };
		help.tutInfo = new[] { new TutorialControl.TutorialInfo { tutIndex = 0, chapter = "", stage = 1, nextIndex = new[] { 1, 3 } } };
		help.tutImg = UiSprite("tut1", tutorial.transform, "tutImage");
		help.helpTweenPos = tutorialTween;
		help.prev = PanelButton("tutPrev", "<", tutorial.transform, -100, -200, help, "Prev");
		help.next = PanelButton("tutNext", ">", tutorial.transform, 100, -200, help, "Next");
		foreach (GameObject b in new[] { help.prev, help.next })
		{
			FeedBackOnClick flash = b.AddComponent<FeedBackOnClick>();
			flash.normalColor = Color.white;
			flash.clickedColor = new Color(1, 0.8f, 0);
		}
		PanelButton("tutOK", "OK", tutorial.transform, 0, -300, help, "ShowNext");
		// Each toggle sets InputControl.instance.isGameActive to its own flag: pauseGame keeps the
		// default false and resumeGame is set to true below.
		help.disableGameToggle = Obj("pauseGame").AddComponent<ToggleGamePlay>();
		help.enableGameToggle = Obj("resumeGame").AddComponent<ToggleGamePlay>();
		help.enableGameToggle.isGameActive = true;

		GameObject win = Obj("winPanel", null, 0, 1200, -3);
		Box(win, 60);
		Label(Obj("winTitle", win.transform), "Well done!");
		WinButton winButton = win.AddComponent<WinButton>();
		winButton.onClick = new EventDelegate[0];
		winButton.winTut = tutorialTween;
		winButton.tweenPos = win.AddComponent<TweenPosition>();
		winButton.tweenPos.from = new Vector3(0, 1200, -3);
		winButton.tweenPos.to = new Vector3(0, winButton.endPos, -3);
		winButton.tweenPos.enabled = false;
		// When the win panel's tween finishes, it runs disableOnDone on the win button.
		winButton.tweenPos.onFinished.Add(new EventDelegate(winButton, "disableOnDone"));
		winButton.onNext = new EventDelegate(Obj("nextStep").AddComponent<TMPLoadLevel>(), "OnMouseDown");
		countButton.targets = new[] { win };
		countButton.message = new[] { "OnMouseDown" };

		GameObject menu = Obj("menu", null, 8 * Cell, -2 * Cell, -1);
		Box(menu, Cell);
		Label(menu, "Menu");
		MenuButton menuButton = menu.AddComponent<MenuButton>();
		menuButton.targets = new[] { tutorial, help.disableGameToggle.gameObject, tutorial };
		menuButton.messages = new[] { "PlayForward", "ToggleGame", "Open" };
		menuButton.inputController = input;
		menuButton.aClip = Clip("menu");
		menuButton.winButton = winButton;
		menuButton.normalColor = Color.white;
		menuButton.clickColor = new Color(0.7f, 0.7f, 0.7f);
		menuButton.sprite = menu.AddComponent<Uni2DSprite>();
	}
}
