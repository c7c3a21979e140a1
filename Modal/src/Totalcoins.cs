using UnityEngine;

/// <summary>
/// The type of InGameUI0.Static; it holds nothing of its own.
/// </summary>
public class Totalcoins : MonoBehaviour
{
}
