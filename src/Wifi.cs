/*
 * A wifi router piece that turns a wire's internet into a circular area of coverage for nearby
 * sheep. setWire with a wire runs checkIfConnected, which sets netSource and the router look from
 * wire.internet. It then runs setConnectionsToSheep, which hands this router to every sheep within
 * range cells so each sheep rechecks its wifi state. givesInternet reports netSource, so sheep see
 * internet only after a wired check has succeeded.
 */
using UnityEngine;

public class Wifi : MonoBehaviour, SnappableObject {
	public GameObject gObject{ get { return this.gameObject; } }
	public GameObject[] routers;
	public GameObject[] wifiRange;
	private bool connected;
	public bool isMultiConnect = false;

	public float range = 3f;
	private Wire wire;
	private GameObjectManager objectManager;

	private bool netSource;

	public float x;
	public float y;

    public bool isSnappable = true;

    public bool getSnappable()
    {
        return isSnappable;
    }

	public bool getMultiSnap(){
		return isMultiConnect;
	}

	void Start(){
		objectManager = GameObjectManager.objectManager;
	}

	/// <summary>
	/// x and y are the router's grid cell, used as the centre of the coverage search.
	/// </summary>
	public void init(int x,int y){
		connected = false;
		routers[0].SetActive(true);
		routers [1].SetActive (false);
		for (int i=0;i<wifiRange.Length;i++) {
				wifiRange[i].SetActive(false);
		}
		this.x = x;
		this.y = y;
	}

	public void setConnected(bool con){
		connected = con;
		if(con){
			routers[0].SetActive(false);
			routers [1].SetActive (true);
			for (int i=0;i<wifiRange.Length;i++) {
				wifiRange[i].SetActive(true);
			}
		}else{
			routers[0].SetActive(true);
			routers [1].SetActive (false);
			for (int i=0;i<wifiRange.Length;i++) {
				wifiRange[i].SetActive(false);
			}
		}
	}

	public void setWire(Wire w){
		wire = w;
		// Passing null only stores it; the router keeps its last look and netSource until
		// checkIfConnected runs again.
		if(w != null){
			checkIfConnected();
			setConnectionsToSheep();
		}
	}

	public void checkIfConnected(){
		if(wire != null){
			if(wire.internet){
				netSource = true;
				setConnected(true);
			}else{
				netSource = false;
				setConnected(false);
			}
		}else{
			netSource = false;
			setConnected(false);
		}
	}

	public bool givesSheep()
	{
		return false;
	}
	
	public bool givesInternet()
	{
		return netSource;
	}
	
	public void setConnectionsToSheep(){
		// Scans the 7 by 7 cells around the router and keeps those within range by straight-line
		// distance. With range 3, offset (2,2) at about 2.83 counts and (3,1) at about 3.16 does
		// not. A range above about 4.24 adds nothing, because the scan stops at three cells.
		for(int i=-3; i<=3; i++){
			for(int j=-3; j<=3; j++){
				if((distance(0, 0, i, j) <= range)){
					Sheep sh  = GameObjectManager.objectManager.getObjectAt(new Vector2(x+i, j+y)) as Sheep;
					if(sh!=null){
						sh.setWifi(this);
					}
				}
			}
		}
	}


	private float distance(int x0, int y0, int x1, int y1){
		return Mathf.Sqrt(Mathf.Pow((x0 - x1), 2) + Mathf.Pow((y0 - y1), 2));
	}

	public bool givesVirus()
	{
		return false;
	}

	public bool removesVirus()
	{
		return false;
	}
}
