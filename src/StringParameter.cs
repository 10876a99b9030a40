/*
 * Wraps a string as a component, so GMBase.GetString can read it from button parameters.
 */
using UnityEngine;

[AddComponentMenu("Ixrebex/Utils/Parameter/StringParameter")]
public class StringParameter : MonoBehaviour 
{
	public string text = string.Empty;
}
