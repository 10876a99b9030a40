/*
 * Plays a named clip through SoundManager.PlayFX, either from Awake using this component's fields
 * or from the static Play call without a component.
 */
using UnityEngine;


[AddComponentMenu("Ixrebex/Utils/Sound/PlaySound")]
public class PlaySound : MonoBehaviour 
{
	public bool loop = false;
	public string clip = string.Empty;
	public float volume = 1f;
	
	void Awake ()
	{
		SoundManager.Instance.PlayFX( clip , volume , loop );
	}
	
	public static void Play( string clip , float volume , bool loop )
	{
		SoundManager.Instance.PlayFX( clip , volume , loop );
	}
}
