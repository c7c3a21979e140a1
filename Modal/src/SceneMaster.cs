/*
 * Holds the scene's checkpoint list, and GameManager treats its first entry as the start and its
 * last as the end. Reset fills it with every loaded Checkpoint, including inactive ones.
 */
using UnityEngine;

public class SceneMaster : SceneSingleton<SceneMaster>
{
    [HideInInspector]
    public Checkpoint[] Checkpoints = new Checkpoint[0];

    void Reset()
    {
        Checkpoints = Resources.FindObjectsOfTypeAll<Checkpoint>();
    }
}
