/*
 * Both Start and Main have empty bodies, so this component adds no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class disableExitForIOS : MonoBehaviour
{

	public virtual void Start()
	{
	}
	public virtual void Main()
	{
	}
}
