/*
 * Defines a component whose Start and Update bodies are empty, so attaching it changes nothing.
 */
using UnityEngine;

public class SubCheckpoint : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
