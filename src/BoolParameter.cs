/*
 * Wraps a bool as a component, so GMBase.GetBool can read it from button parameters.
 */
using UnityEngine;

[AddComponentMenu("Ixrebex/Utils/Parameter/BoolParameter")]
public class BoolParameter : MonoBehaviour 
{
	public bool state = false;
}
