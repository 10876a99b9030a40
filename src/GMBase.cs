/*
 * A singleton game manager that tracks scene root objects, loads scenes additively by name, and
 * returns to the menu on Escape or a controller quit. Scene roots register through AddScene, and
 * the delete methods destroy matching roots and drop them from the list. It also sets up menu
 * buttons to show a controller or keyboard image, and it unpacks parameter components passed
 * through BetterButton's object array.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[AddComponentMenu("Ixrebex/Utils/Management/GMBase")]
public class GMBase : Singleton<GMBase>
{
	public static string	MENU = "Menu";
	public static string	END = "End";

	public AudioListener	listener;
	public Camera			bgCamera;
	public bool				skipMenuIntro;
	public bool				overrideAlpha;
	public bool				canQuit = true;
	public float			fActiveAlpha = 1.0f;

	private List<GameObject> mScenes = new List<GameObject>();
	private string	mVersion = "0.0.0";
	/// <summary>
	/// This flag makes Begin name and initialise the singleton only once per run.
	/// </summary>
	private static bool loaded = false;

	#region getters & setters

	public List<GameObject>	scenes { get { return mScenes; } }

	/// <summary>
	/// Treats the first registered root as the current scene; reading it throws when the list is
	/// empty.
	/// </summary>
	public string	CurrentScene { get { return mScenes[0].name; } }
	public string	Version { get { return mVersion; } set { mVersion = value; } }


	#endregion

	#region methods

	public static void	Begin()
	{
		if (loaded)
			return;
		loaded = true;
        Singleton<GMBase>.singletonName = "GameManager";
        // Calls Awake directly, which starts ControlsBase.
        Singleton<GMBase>.Instance.Awake();
	}

	public void	Awake()
	{
		ControlsBase.Begin();
	}

	protected virtual void Update()
	{
		if(canQuit)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				QuitToMainMenu();
			}				
			else if(Singleton<ControlsBase>.Instance.ControllerQuit())
			{
				QuitToMainMenu();
			}
		}
	}
		
	protected virtual void QuitToMainMenu()
	{
		SoundManager.Instance.ClearAllSources();
		skipMenuIntro = true;
		// Because loading is additive, the old roots are destroyed before the menu loads so that
		// the two scenes do not stack.
		DeleteAll();
		LoadScene(MENU);
	}
							
    public void LoadScene(string name)
    {
		// Additive loading keeps every existing object; removing old scenes is left to the delete
		// methods.
		Application.LoadLevelAdditive(name);
    }

    public void LoadAndDelete(string name, string toDelete)
    {
		DeleteScene(toDelete);
        LoadScene(name);
    }


    public void AddScene(GameObject scene)
    {
		mScenes.Add(scene);
    }

    public void DeleteScene(string name)
    {
		for(int i = 0; i < mScenes.Count; i++)
		{
			if(mScenes[i] != null)
			{
				if(name == mScenes[i].name)
				{
					Destroy(mScenes[i]);
					mScenes.RemoveAt(i);
					// Stepping back after RemoveAt stops the element that shifted into index i
					// from being skipped, so every root with that name is removed.
					i--;
				}
			}
		}
    }

    public void DeleteAll()
    {
		// Null entries, meaning roots already destroyed elsewhere, are skipped and remain in the
		// list.
		for(int i = 0; i < mScenes.Count; i++)
			if(mScenes[i] != null)
			{
				Destroy(mScenes[i]);
				mScenes.RemoveAt(i);
				i--;
			}
    }

    public void DeleteAllExcept(string scene)
    {
		for(int i = 0; i < mScenes.Count; i++)
		{
			if(mScenes[i] != null)
			{
				if(mScenes[i].name != scene)
				{
					Destroy(mScenes[i]);
					mScenes.RemoveAt(i);
					i--;
				}
			}
		}
    }

    public void ReloadScene(string name)
    {
		DeleteScene(name);
		LoadScene(name);
    }

    public void	SetButtonMethod(BetterButton button, MonoBehaviour script, string method)
    {
        if(button != null)
        {
            button.scriptWithMethod = script;
            button.methodToInvoke = method;
            button.UpdateInvoke();
        }
    }

	public void	SetMenuButtonState(BetterButton button, bool state)
	{
		if(button != null)
		{
			// Active text takes fActiveAlpha when overrideAlpha is set and is fully opaque
			// otherwise; inactive text uses 0.5.
			float fAlpha = (overrideAlpha) ? fActiveAlpha : 1.0f;
			float inactiveAlpha = 0.5f;
			Image controller = null;
            Image keyboard = null;

			Text text = button.GetComponentInChildren<Text>();
			Color col = (text != null) ? text.color : Color.white;
			Image[] images = button.GetComponentsInChildren<Image>();
			// Child images are matched by name, and the last match of each name wins.
			for(int i = 0; images.Length > 0 && i < images.Length; i++)
			{
				if(images[i] != null)
				{
					if(images[i].name == "Btn_Controller")
						controller = images[i];
					if(images[i].name == "Btn_Keyboard")
						keyboard = images[i];
				}
			}

			// With a controller connected, the keyboard image is hidden and the controller image
			// becomes the button image; otherwise the reverse. If an image is missing, null is
			// passed.
			if(Singleton<ControlsBase>.Instance.AnyControllerConnected)
			{
				if(keyboard != null)
					ObjectManager.Set_Active(keyboard.gameObject, false);
				button.UpdateButtonImage(controller); 
			}
			else
			{
				if(controller != null)
					ObjectManager.Set_Active(controller.gameObject, false);
				button.UpdateButtonImage(keyboard); 
			}

			if(text != null)
				text.color = new Color(col.r, col.g, col.b, (state) ? fAlpha : inactiveAlpha);

			button.IsInteractable = state;
		}
	}

	public static int GetInt(object[] parameters)
    { return GetInt(parameters, 0); }

	public static int GetInt(object[] parameters, int index)
    {
		// A null or empty array returns 0. Otherwise the cast throws when the entry at index is
		// not an IntParameter.
		if(parameters == null || parameters.Length == 0)
			return 0;

		IntParameter param = (IntParameter)parameters[index];

		return param.number;
	}

	public static float	GetFloat(object[] parameters)
	{ return GetFloat(parameters, 0); }

	public static float	GetFloat(object[] parameters, int index)
    {
        if(parameters == null || parameters.Length == 0)
			return 0;

        FloatParameter param = (FloatParameter)parameters[index];

        return param.number;
    }

	public static string GetString(object[] parameters)
	{ return GetString(parameters, 0); }

	public static string GetString(object[] parameters, int index)
	{
		if(parameters == null || parameters.Length == 0)
			return string.Empty;
		
		StringParameter param = (StringParameter)parameters[index];
		
		return param.text;
	}

	public static bool GetBool(object[] parameters)
	{ return GetBool(parameters, 0); }

	public static bool GetBool(object[] parameters, int index)
	{
		if(parameters == null || parameters.Length == 0)
			return false;
		
		BoolParameter param = (BoolParameter)parameters[index];
		
		return param.state;
	}

	protected override void OnDestroy()
	{
		// Clears cached resources, then destroys every tracked scene root along with the manager.
		ObjectManager.ClearResources();
		DeleteAll();
	}

	#endregion
}
