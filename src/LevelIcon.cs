/*
 * Sets up a level-select icon in one of three looks based on saved progress: locked, next to play,
 * or played with a star count. The star count is read from PlayerPrefs under the
 * continent-prefixed level name. Init's return value lets the caller decide whether the following
 * icon unlocks. A click hands the id to the tagged LevelSelectButton, which loads the level.
 */
using UnityEngine;

public class LevelIcon : MonoBehaviour 
{
	public UISprite[] likeList;
	
	public string star = "star";
	public string starDisabled = "starDisabled";
	
	public UISprite sheep;
	public UISprite nextLevel;
	public UISprite lockedLevel;

	public UISprite lvlIndxSprite;

	public UIButton button;

	private int lvlIndx;

	private int _id = -1;
	private string _levelInfoLocation;
	private string _levelName;
	private string baseURL = "http://levels.example/api.php";

	void Start () {

	}
	
	void Update () {

	}

	public void SetID(int id)
	{
		_id = id;
	}
	
	public int Init(bool unlock, int stageLevel,ref int stagesStillAvail)
	{

		string levelName = LoadLevelsEvent.continentID+"_Level" + _id;

		gameObject.name = levelName;
		_levelName = levelName;

		// The icon is shown if progress is saved, the caller unlocks it, or the shared budget of
		// open but unplayed stages is not yet spent. A missing key reads as 0 stars.
		if(PlayerPrefs.HasKey(levelName) || unlock || stagesStillAvail > 0)
		{
			int countStar = PlayerPrefs.GetInt(levelName);
			
			if(countStar == 0)
			{
				// This uses one unit of the caller's budget and returns 0, so the caller will not
				// unlock the next icon through stars.
				stagesStillAvail = stagesStillAvail -1;
				button.tweenTarget = nextLevel.gameObject;

				lvlIndxSprite.enabled = false;
				
				nextLevel.color=new Color(nextLevel.color.r,nextLevel.color.g,nextLevel.color.b,1);	
				sheep.color=new Color(sheep.color.r,sheep.color.g,sheep.color.b,0);
				lockedLevel.color=new Color(lockedLevel.color.r,lockedLevel.color.g,lockedLevel.color.b,0);
				
				for(int i = 0;i<likeList.Length;i++)
				{
					likeList[i].enabled = false;
				}
				return 0;
			}
			
			button.tweenTarget = sheep.gameObject;

			lvlIndxSprite.enabled = true;
			// Index sprite names are two digits: 7 gives "07" and 12 gives "12".
			lvlIndxSprite.spriteName = (stageLevel > 9) ? stageLevel.ToString() : "0" + stageLevel.ToString();

			nextLevel.color=new Color(nextLevel.color.r,nextLevel.color.g,nextLevel.color.b,0);	
			sheep.color=new Color(sheep.color.r,sheep.color.g,sheep.color.b,1);
			lockedLevel.color=new Color(lockedLevel.color.r,lockedLevel.color.g,lockedLevel.color.b,0);

			for(int i = countStar;i < likeList.Length;i++)
			{
				likeList[i].spriteName = starDisabled;
			}
			for(int i = 0;i < countStar;i++)
			{
				likeList[i].spriteName = star;
			}			
			return countStar;
		}
		button.tweenTarget = lockedLevel.gameObject;

		lockedLevel.color=new Color(lockedLevel.color.r,lockedLevel.color.g,lockedLevel.color.b,1);
		nextLevel.color=new Color(nextLevel.color.r,nextLevel.color.g, nextLevel.color.b,0);
		sheep.color=new Color(sheep.color.r,sheep.color.g,sheep.color.b,0);

		for(int i = 0;i<likeList.Length;i++)
		{
			likeList[i].color=new Color(likeList[i].color.r,likeList[i].color.g,likeList[i].color.b,0);
		}
		
		gameObject.GetComponent<UIButton>().isEnabled = false;
		
		return 0;
		
	}
	
	
	public void OnClick()
	{
		// Needs an active object tagged LvlBtn that carries a LevelSelectButton; if there is none,
		// the lookup is null and this line throws.
		LevelSelectButton levelSelect = GameObject.FindGameObjectWithTag("LvlBtn").GetComponent<LevelSelectButton>();
		levelSelect.levelId = _id;
		levelSelect.LoadLevel();
	}
}
