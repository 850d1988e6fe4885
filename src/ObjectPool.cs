/*
 * Keeps reusable copies of poolObject, all created inactive in Start, and hands out an inactive
 * copy on request, growing the pool when every copy is in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {
	public GameObject poolObject;
	public int initialSize = 10;
	private List<GameObject> poolList;
	public Transform attachTo;

	void Start () {
		poolList = new List<GameObject>();
		for(int i=0;i<initialSize;i++){
			GameObject ob = (GameObject)Instantiate(poolObject);
			// When attachTo is set, each copy is parented to it and placed at its local origin.
			if(attachTo){
				ob.transform.parent = attachTo;
				ob.transform.localPosition = Vector3.zero;
			}

			ob.SetActive(false);
			poolList.Add(ob);
		}		
	}

	/// <summary>
	/// Returns the first copy that is not active in the hierarchy. The returned object is still
	/// inactive, so the caller must activate it, or the next call will hand out the same copy.
	/// </summary>
	public GameObject getObject(){
		for (int i=0;i<poolList.Count;i++){
			if(!poolList[i].activeInHierarchy){
				return poolList[i];
			}
		}

		GameObject ob = (GameObject)Instantiate(poolObject);
		if(attachTo){
			ob.transform.parent = attachTo;
			ob.transform.localPosition = Vector3.zero;
		}
		ob.SetActive(false);
		poolList.Add(ob);
		return ob;
	}

}
