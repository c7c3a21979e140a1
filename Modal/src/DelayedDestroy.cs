/*
 * Destroys the GameObject this component is on, waitTime seconds after its Start runs.
 */
using System;
using UnityEngine;

[Serializable]
public class DelayedDestroy : MonoBehaviour
{

	public float waitTime = 10;

	public virtual void Start()
	{
		UnityEngine.Object.Destroy(gameObject, waitTime);
	}
	public virtual void Main()
	{
	}
}
