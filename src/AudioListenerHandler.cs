/*
 * Gives the game manager one AudioListener. If the manager has none, this object's existing
 * listener is registered. A new listener is added here only when neither exists.
 */
using UnityEngine;

[AddComponentMenu("Ixrebex/Utils/Other/AudioListenerHandler")]
public class AudioListenerHandler : MonoBehaviour 
{
	private AudioListener listener;

    void Start()
    {		
		listener = this.gameObject.GetComponent<AudioListener>();
		if(listener != null && Singleton<GMBase>.Instance.listener == null)
			Singleton<GMBase>.Instance.listener = listener;

		if(Singleton<GMBase>.Instance.listener == null && listener == null)
		{
			listener = this.gameObject.AddComponent<AudioListener>();
			Singleton<GMBase>.Instance.listener = listener;
		}
	}
}
