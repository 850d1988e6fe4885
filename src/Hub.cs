/*
 * A hub piece that shows one of two looks depending on whether its wire carries internet. It can
 * also count as a virus remover when antiVirus is set. Callers store a wire with setWire and then
 * call checkIfConnected, which shows the connected look only when that wire's internet flag is
 * true. init puts the hub back to the unconnected look.
 */
using UnityEngine;

public class Hub : MonoBehaviour, SnappableObject {
	public GameObject gObject{ get { return this.gameObject; } }
	public GameObject[] hubs;
	private bool connected;
	public  bool isSnappable = true;

	public  bool isMultiConnect = true;

	public bool antiVirus = false;


    public bool getSnappable()
    {
        return isSnappable;
    }

	public bool getMultiSnap(){
		return isMultiConnect;
	}

	private Wire wire;

	/// <summary>
	/// Expects hubs to hold at least two objects: index 0 is shown while unconnected and index 1
	/// while connected.
	/// </summary>
	public void init(){
		connected = false;
		hubs[0].SetActive(true);
        hubs[1].SetActive(false);
	}

	public void setConnected(bool con){
		connected = con;
		if(con){
			hubs[0].SetActive(false);
            hubs[1].SetActive(true);
		}else{
			hubs[0].SetActive(true);
            hubs[1].SetActive(false);	
		}
	}

	public void setWire(Wire w){
        wire = w;
    }

	public void checkIfConnected(){
		if(wire != null){
			if(wire.internet){
				setConnected(true);
			}else{
				setConnected(false);
			}
		}else{
			setConnected(false);
		}
	}

    public bool givesSheep()
    {
        return false;
    }

    public bool givesInternet()
    {
        return false;
    }

	public bool givesVirus()
	{
		return false;
	}



	public bool removesVirus()
	{
		return antiVirus;
	}
}
