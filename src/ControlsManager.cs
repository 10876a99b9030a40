/*
 * Typed accessor whose Instance calls Begin, then casts the shared ControlsBase singleton to
 * ControlsManager.
 */
using UnityEngine;
using InControl;

[AddComponentMenu("Ixrebex/Input/ControlsManager")]
public class ControlsManager : ControlsBase {
    public static new ControlsManager Instance {
        get {
            Begin ();
            return (ControlsManager) Singleton<ControlsBase>.Instance;
        }
    }
}
