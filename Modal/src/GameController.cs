/*
 * Spawns a random house prefab every 3 seconds and a random enemy every 8, starting at once. Each
 * frame it copies TimeScale into Time.timeScale, and other scripts pause the game by writing
 * TimeScale.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public float TimeScale;
    public GameObject[] Houses;
    public GameObject[] Enemies;
	void Start ()
    {
       
        InvokeRepeating("CreateNewHouse", 0f,3f);
        InvokeRepeating("CreateNewEnemy", 0f,8f);
    }
    void CreateNewHouse()
    {
        Instantiate(Houses[Random.Range(0,Houses.Length)]);
    }
    void CreateNewEnemy()
    {
        Instantiate(Enemies[Random.Range(0, Enemies.Length)]);
    }
	void Update ()
    {
        Time.timeScale = TimeScale;
	}
}
