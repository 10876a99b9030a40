/*
 * Keeps one static cache of objects loaded with Resources.Load, matched by object name, which
 * Singleton and SoundManager both load through. ClearResources destroys everything in it. The
 * other static helpers wrap GameObject and Transform calls with null checks, so a null argument
 * gives no action, false or zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Ixrebex/Utils/Management/ObjectManager")]
public class ObjectManager : MonoBehaviour 
{ 
	/// <summary>
	/// Shared by every caller of LoadResource; assigning Resource replaces the cache for all of
	/// them.
	/// </summary>
	static List<UnityEngine.Object> mResources = new List<UnityEngine.Object>();
	
	public static List<UnityEngine.Object> Resource 
	{
		get 
		{
			return mResources;
		}
		set
		{
			mResources = value;
		}
	}
	
	/// <summary>
	/// Lookup uses the name only, and the folder matters only on a miss. If a clip named Hit was
	/// cached from "Sounds/", then "Prefabs/" with "Hit" returns that clip. The load result is
	/// cached even when null, and null entries never match, so a missing name is loaded again on
	/// every call.
	/// </summary>
	public static UnityEngine.Object LoadResource(string path, string prefabName)
	{
		UnityEngine.Object dataObject = null;
		bool isCreated = false;
	
		for(int i = 0; i < mResources.Count; i++)
		{
			if(mResources[i] != null && mResources[i].name == prefabName)
			{
				dataObject = mResources[i];
				isCreated = true;
			}
		}
	
		if(isCreated == false)
		{
		   	dataObject = Resources.Load(path  + prefabName);
			mResources.Add(dataObject);
		}
	
		if(dataObject == null)
		{
			Debug.LogWarning("Unable to load resource with the name " + prefabName);
		}
	
		return dataObject;
	}
	
	static public void ClearResources ()
	{
		for ( int i = 0 ; i < mResources.Count ; i++ )
		{
			if( mResources[i] != null )
			{
				UnityEngine.Object.Destroy(mResources[i]);
			}
		}
	
		// Null entries from failed loads are dropped with the rest.
		Debug.Log("Resources cleared.");
		mResources.Clear();
	}
	
	static public void Set_Active(GameObject obj, bool state)
	{
		if(obj != null)
		{
			obj.SetActive(state);
		}
	}
	
	/// <summary>
	/// Reads activeInHierarchy, so an active object under an inactive parent gives false.
	/// </summary>
	static public bool active_(GameObject obj)
	{
		bool result = false;
		if(obj != null)
		{
			result = obj.activeInHierarchy;
		}
		
		return result;
	}
	
	static public void active_(GameObject obj, bool state)
	{
		if(obj != null)
		{
			obj.SetActive(state);
		}
	}
	
	static public int GetChildCount(Transform obj)
	{
		int result = 0;
		
		if(obj != null)
		{
			result = obj.childCount;
		}
		
		return result;
	}
} 
