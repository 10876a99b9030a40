/*
 * Starts the game manager in Awake. When loadState is LoadMenu it also loads the menu scene
 * additively; None only starts the manager.
 */
using UnityEngine;

[AddComponentMenu("Ixrebex/Utils/Other/GameStarter")]
public class GameStarter : MonoBehaviour 
{
    public enum LoadState { None, LoadMenu }

    public LoadState loadState = LoadState.LoadMenu;

    void Awake()
    {
        // Call begin singletons
        GMBase.Begin();

        switch(loadState)
        {
            case LoadState.None:            break;
            case LoadState.LoadMenu:        GMBase.Instance.LoadScene(GMBase.MENU); break;
        }
    }
}
