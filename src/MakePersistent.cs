using UnityEngine;

[AddComponentMenu("Ixrebex/Utils/Other/MakePersistent")]
public class MakePersistent : MonoBehaviour 
{
	/// <summary>
	/// Called every frame, though one call is enough to keep the object across loads.
	/// </summary>
	void Update () 
	{
		// Don't destroy this object any scene it is in
		DontDestroyOnLoad (this.gameObject);
	}
}
