/*
 * Wraps a float as a component, so GMBase.GetFloat can read it from button parameters.
 */
using UnityEngine;

[AddComponentMenu("Ixrebex/Utils/Parameter/FloatParameter")]
public class FloatParameter : MonoBehaviour 
{
    public float number = 0;
}
