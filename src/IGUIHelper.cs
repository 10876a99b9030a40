/*
 * Declares one labelled input field per value kind: enum, color, Vector3, float, string and Unity
 * object. Each takes a label and the current value and returns the edited value, so GUI code can
 * draw against any implementation.
 */
using UnityEngine;
using System;

public interface IGUIHelper
{
    // Enums
    Enum EnumField(string label, Enum selected);
    
    // Colors
    Color ColorField(string label, Color color);
    
    // Vector3
    Vector3 Vector3Field(string label, Vector3 val);
    
    // Floats
    float FloatField(string label, float val);
    
    // Strings
    string TextField(string label, string val);
    
    // Components / GameObjects / Objects
    UnityEngine.Object ObjectField(string label, Type type, UnityEngine.Object obj);
}
