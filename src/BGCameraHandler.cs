/*
 * Registers this Camera as the manager's background camera only if it is named BG_Camera and none
 * is registered yet. If no background camera is registered afterwards, this camera clears to a
 * solid backgroundColour instead.
 */
using UnityEngine;

[AddComponentMenu("Ixrebex/Utils/Other/BGCameraHandler")]
public class BGCameraHandler : MonoBehaviour 
{
    public Color backgroundColour = Color.black;

	private Camera bgCamera;

    void Start()
    {	
		bgCamera = this.gameObject.GetComponent<Camera>();
		if(bgCamera != null && Singleton<GMBase>.Instance.bgCamera == null && bgCamera.gameObject.name == "BG_Camera")
			Singleton<GMBase>.Instance.bgCamera = bgCamera;
		if(Singleton<GMBase>.Instance.bgCamera == null && bgCamera != null)
        {
			bgCamera.clearFlags = CameraClearFlags.SolidColor;
			bgCamera.backgroundColor = backgroundColour;
		}
	}
}
