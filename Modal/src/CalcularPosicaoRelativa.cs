/*
 * Converts coordinates laid out for an 800 by 480 screen into current screen pixels; for example,
 * x 400 on a 1600-wide screen gives 800.
 */
using UnityEngine;

public class CalcularPosicaoRelativa : MonoBehaviour {
	
	public static float Width (float pos)
	{
		return Screen.width/ (800/pos);
	}	
	
	public static float Height (float pos)
	{
		return Screen.height/ (480/pos);
	}
	public static Rect AutoRect (Rect pos)
	{
		return new Rect (Width(pos.x), Height(pos.y), Width(pos.width), Height(pos.height));
	}	
}
