/*
 * Pressing Escape hides all three assigned menus at once, since each check sees the same key-down
 * frame.
 */
using UnityEngine;

public class ui : MonoBehaviour {
	public GameObject menu1;
	public GameObject menu2;
	public GameObject menu3;
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			menu1.SetActive (false);
		}
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			menu2.SetActive (false);
		}
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			menu3.SetActive (false);
		}
	}
}
