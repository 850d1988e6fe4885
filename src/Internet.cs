/*
 * An internet source piece that can be snapped and, by default, joined to several wires; it always
 * reports giving internet and never sheep, a virus or virus removal.
 */
using UnityEngine;

public class Internet : MonoBehaviour, SnappableObject {
	public GameObject gObject{ get { return this.gameObject; } }
	public  bool isSnappable = true;

	public  bool isMultiConnect = true;


    public bool getSnappable()
    {
        return isSnappable;
    }

	public bool getMultiSnap(){
		return isMultiConnect;
	}


    public bool givesSheep()
    {
        return false;
    }

    public bool givesInternet()
    {
        return true;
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
