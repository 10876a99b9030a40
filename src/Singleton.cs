/*
 * Gives each MonoBehaviour type T one reachable instance through the Instance property. Each
 * access first searches the scene for any T. If none is found, it looks for a GameObject named "_"
 * plus singletonName, then for a prefab under Prefabs/ loaded through ObjectManager, and finally
 * builds a new GameObject with T added. Once any T receives OnApplicationQuit, Instance returns
 * null.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{   
    /// <summary>
    /// Static fields are separate for each closed type T, so the quit flag and name of one
    /// singleton leave the others untouched.
    /// </summary>
    private static bool mIsApplicationQuitting = false;
    public static string singletonName = string.Empty;
    private static T mInstance = null;

    public static T Instance
    {
        get
        {
			if ( singletonName == string.Empty )
			{
				singletonName = typeof(T).ToString();
			}
			
			string name = "_" + singletonName;
			
            // Once the application is quitting this returns null for good, so callers after
            // teardown must check for null.
            if (mIsApplicationQuitting) 
            {
                Debug.LogError("Singleton '" + name + "' has already been destroyed and won't be created again. Returning null.");
                return null;
            }
            
            // Runs on every access, not only the first, so the cached field is replaced each time.
            mInstance = FindObjectOfType<T>();
            if ( mInstance == null )
            {
                GameObject go = GameObject.Find ( name );
                if ( go == null )
                {
                    // With the default name, a T called Foo loads Resources path Prefabs/Foo, and
                    // the copy is renamed _Foo.
                    UnityEngine.Object prefab = ObjectManager.LoadResource("Prefabs/", singletonName);
                    if( prefab != null )
                    {
                        GameObject go2 = Instantiate(prefab) as GameObject;
                        go2.name = name;
                        mInstance = go2.GetComponent<T>();
                    }
                    else
                    {
                        GameObject newGo = new GameObject ( name );
                        newGo.transform.position = Vector3.zero;
                        newGo.AddComponent<T> ();
                        mInstance = newGo.GetComponent <T> ();
                    }
                }
                else
                {
                    // Gives null if the object with that name carries no T.
                    mInstance = go.GetComponent <T> ();
                }
            }
            else
            {
                // A found instance is renamed, so later name searches for "_" plus the name find
                // it.
                mInstance.name = name;
            }
            
            return mInstance;
        }
    }

    virtual protected void OnDestroy()
    {
    }

    // Set on quit only, so an instance destroyed with its scene is made again on the next access.
    void OnApplicationQuit()
    {
        mIsApplicationQuitting = true;
    }
}
