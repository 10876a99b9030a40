using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Ixrebex/Utils/UI/UIPanelManager")]
public class UIPanelManager : MonoBehaviour 
{
	public List<GameObject> panels = new List<GameObject>();
	/// <summary>
	/// Seconds between hiding the old panel and showing the new one in BringIn.
	/// </summary>
	public float transitionTime = 0.25f;

	/// <summary>
	/// Hides every panel at once and shows the named one after transitionTime; a later call
	/// replaces a transition still running.
	/// </summary>
	public void BringIn(string name)
	{
		StopAllCoroutines();
		ShowOnly(string.Empty);
		StartCoroutine(Transition(name));
	}

	public void BringInImmediate(string name)
	{
		StopAllCoroutines();
		ShowOnly(name);
	}

	IEnumerator Transition(string name)
	{
		yield return new WaitForSeconds(transitionTime);
		ShowOnly(name);
	}

	private void ShowOnly(string name)
	{
		for(int i = 0; i < panels.Count; i++)
		{
			ObjectManager.Set_Active(panels[i], panels[i] != null && panels[i].name == name);
		}
	}
}
