/*
 * Wraps an int as a component, so GMBase.GetInt can read it from button parameters.
 */
using UnityEngine;

[AddComponentMenu("Ixrebex/Utils/Parameter/IntParameter")]
public class IntParameter : MonoBehaviour 
{
	public int number = 0;
}
