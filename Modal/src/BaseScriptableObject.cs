/*
 * Empty observable ScriptableObject base that other data assets can derive from.
 */
using Foundation.Databinding;
using UnityEngine;

public abstract class BaseScriptableObject : ObservableScriptableObject
{
}
