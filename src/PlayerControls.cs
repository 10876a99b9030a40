/*
 * Adds nothing to PlayerControlsBase beyond an Add Component menu entry.
 */
using UnityEngine;
using InControl;

[AddComponentMenu("Ixrebex/Input/PlayerControls")]
public class PlayerControls : PlayerControlsBase {
    
}
