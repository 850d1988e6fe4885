// The example's Menu, APILevels and Load scenes, built in code: widgets, prefabs, inspector values
// and the click wiring (UIButton.onClick) the UI toolkit's editor would have saved.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>A widget that takes the pointer and clicks: a one-unit box at its own place on the menu.</summary>
	static GameObject Button(string name, float x, float y, Transform parent = null)
	{
		// Commands.Find climbs from a label to the nearest object with a Collider, and Click sends
		// OnClick to that object, so this box lets a widget be found and pressed by its text;
		// Point also uses its position.
		GameObject go = Obj(name, parent, x, y);
		Box(go, 1);
		return go;
	}

	/// <summary>
	/// The label goes on the object itself, not on a child. Screen prints the text only while the
	/// label is enabled, opaque and not empty, so a label made with "" stays silent until it is
	/// filled.
	/// </summary>
	static UILabel Label(GameObject go, string text)
	{
		UILabel label = go.AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Makes a new child named name, or spriteName when name is null; Screen prints it as
	/// "[spriteName]".
	/// </summary>
	static UISprite UiSprite(string spriteName, Transform parent, string name = null)
	{
		UISprite sprite = Obj(name ?? spriteName, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>
	/// Reuses a UIButton already on the object, so repeated calls add delegates to one list;
	/// UIButton.OnClick runs that list in order, and only while isEnabled is true.
	/// </summary>
	static void OnClick(GameObject go, MonoBehaviour target, string method)
	{
		UIButton button = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(target, method));
	}

	static void Menu()
	{
		Camera();
		GameObject table = Obj("levelTable");
		LevelTableCreator creator = table.AddComponent<LevelTableCreator>();
		LoadLevelsEvent loader = Obj("levelLoader").AddComponent<LoadLevelsEvent>();
		loader.levelJSONLocation = "http://levels.example/api.php?list=1";
		loader.receiver = table;
		loader.message = "OnLevelsLoadedEnded";
		loader.badMessage = "OnLevelsLoadedEndedError";
		creator.conPrc = Obj("percent").AddComponent<ContinentNameAndPercent>();
		creator.conPrc.label = Label(creator.conPrc.gameObject, "");
		creator.textMesh = Obj("error").AddComponent<TextMesh>();
		creator.textMesh.text = "";
		// UIGrid lays out active children horizontally by default, so with cellWidth 1000 the
		// third active page sits at local x 2000.
		GameObject pages = Obj("pages", null, 0, 100);
		creator.rootMeniu = pages.AddComponent<UIGrid>();
		creator.rootMeniu.cellWidth = 1000;
		pages.AddComponent<UICenterOnChild>();
		GameObject group = Obj("levelGroup");
		UIGrid groupGrid = group.AddComponent<UIGrid>();
		// Icons in a group sit 10 units apart, so the second active icon is at local x 10.
		groupGrid.cellWidth = 10;
		group.AddComponent<LevelGroup>().levelGroupGrid = groupGrid;
		creator.levelGroupPrefab = Player.MakePrefab(group);
		creator.levelButtonPrefab = Player.MakePrefab(LevelIconPrefab());
		GameObject levelButton = Obj("levelButton");
		levelButton.tag = "LvlBtn";
		levelButton.AddComponent<LevelSelectButton>();

		Label(Obj("mySheepTitle"), "Your sheep:");
		GetMySheep mine = Obj("mySheep").AddComponent<GetMySheep>();
		mine.label = Label(mine.gameObject, "");
		mine.getOnEnable = true;
		GetConnectionData world = Obj("worldSheep").AddComponent<GetConnectionData>();
		world.title = Obj("worldTitle");
		Label(world.title, "Sheep connected in the world:");
		world.connectedLabel = Label(world.gameObject, "");
		world.offlineMessage = Obj("offline");
		Label(world.offlineMessage, "You are offline");
		// The share buttons sit at y -60 and the other menu buttons at y -50; both are within
		// ScreenHalfHeight, so Screen prints them.
		world.fbShare = ShareButton("facebook", true, -50);
		world.twShare = ShareButton("twitter", false, -52);
		world.getOnEnable = true;
		Obj("social").AddComponent<SocialController>();
		Obj("uploader").AddComponent<SheepOffline>().ip = "127.0.0.1";

		GameObject music = Button("music", -54, -50);
		music.AddComponent<UISprite>().spriteName = "soundOn";
		// The delegate targets the MusicEnable added to the same object, so a click on music calls
		// its Click.
		OnClick(music, music.AddComponent<MusicEnable>(), "Click");
		GameObject fresh = Button("freshStart", -56, -50);
		fresh.AddComponent<FreshStart>();
		Label(fresh, "Fresh start");
		GameObject ratePanel = Obj("ratePanel");
		UWinControl rate = ratePanel.AddComponent<UWinControl>();
		rate.grid = ratePanel.AddComponent<UIGrid>();
		rate.ANDROID_MARKET_ID = "example.sheep";
		rate.IOS_MARKET_ID = "100000001";
		// This is a child of the rate panel's grid at (0, 0), which is also where Reposition puts
		// the first active child.
		rate.rateButton = Button("rate", 0, 0, ratePanel.transform);
		rate.rateButton.AddComponent<UISprite>().spriteName = "rate";
		OnClick(rate.rateButton, rate, "Rate");
		GameObject website = Button("website", -58, -50);
		website.AddComponent<OpenURL>().url = "http://www.gamesite.example/";
		Label(website, "www.gamesite.example");
		GameObject ios = Obj("iosOnly");
		ios.AddComponent<OnlyOnIOS>();
		UiSprite("appStore", ios.transform);
		GameObject web = Button("webLevels", -60, -50);
		web.AddComponent<TMPLoadLevel>();
		Label(web, "Web levels");
	}

	/// <summary>
	/// Returns the FBShare so GetConnectionData can hold it; the flag picks the label text, and a
	/// click runs share on it.
	/// </summary>
	static FBShare ShareButton(string name, bool facebook, float x)
	{
		GameObject go = Button(name, x, -60);
		FBShare share = go.AddComponent<FBShare>();
		share.facebook = facebook;
		Label(go, facebook ? "Share on Facebook" : "Share on Twitter");
		OnClick(go, share, "share");
		return share;
	}

	/// <summary>The level icon: three stars, the sheep (played), next-to-play and locked sprites and the level number.</summary>
	static GameObject LevelIconPrefab()
	{
		GameObject go = Obj("levelIcon");
		Box(go, 5);
		LevelIcon icon = go.AddComponent<LevelIcon>();
		icon.button = go.AddComponent<UIButton>();
		// All three stars are named starDisabled, so a Find by that name returns the first active
		// one in scene order.
		icon.likeList = new[] { UiSprite("starDisabled", go.transform), UiSprite("starDisabled", go.transform), UiSprite("starDisabled", go.transform) };
		icon.sheep = UiSprite("sheep", go.transform);
		icon.nextLevel = UiSprite("next", go.transform);
		icon.lockedLevel = UiSprite("locked", go.transform);
		icon.lvlIndxSprite = UiSprite("00", go.transform, "number");
		// Disabled, so Screen prints nothing for it; the object is named number, not 00.
		icon.lvlIndxSprite.enabled = false;
		return go;
	}

	static void APILevels()
	{
		Camera();
		GameObject list = Obj("levelList");
		LevelSelect select = list.AddComponent<LevelSelect>();
		select.ScrollView = Obj("scrollView").AddComponent<UIScrollView>();
		select.grid = Obj("grid", select.ScrollView.transform).AddComponent<UIGrid>();
		// Tracing "click Name:": no object has that name, so Find takes the label whose text
		// starts with it, climbs from the label's own object to levelButton, which has the box,
		// and Click sends OnClick to the UIButton, which calls LoadLevel.
		GameObject template = Button("levelButton", 0, 0, select.grid.transform);
		LevelSelectButton button = template.AddComponent<LevelSelectButton>();
		button.buttonText = Label(Obj("label", template.transform), "Name:");
		OnClick(template, button, "LoadLevel");
		select.levelButton = template;
	}

	static void Load()
	{
		Camera();
		Obj("loading").AddComponent<LoadGameDelayed>();
		Label(Obj("loadingLabel"), "Loading...");
	}
}
