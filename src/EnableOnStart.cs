/*
 * Activates every GameObject in targetArr when the component starts.
 */
using UnityEngine;

public class EnableOnStart : MonoBehaviour {

	public GameObject[] targetArr;
	void Start () {
		
		foreach (GameObject item in targetArr) {
			item.SetActive (true);
		}
	}
	

}
