/*
 * Starts the game manager if needed, then registers this object as a loaded scene root.
 */
using UnityEngine;

[AddComponentMenu("Ixrebex/Utils/Other/AddSceneOnLoad")]
public class AddSceneOnLoad : MonoBehaviour 
{
    void Start()
    {	
        GMBase.Begin(); 	
		Singleton<GMBase>.Instance.AddScene(this.gameObject);		
	}
}
