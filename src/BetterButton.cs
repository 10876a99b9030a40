/*
 * Connects a UI Button's click to a method named by string on another script. That method is
 * called through SendMessage with the parameter array. Start caches the Button and its child Text
 * and adds the click listener. Other methods swap the button image and size the button and its
 * text to match that image.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Ixrebex/Utils/UI/BetterButton")]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(Button))]
public class BetterButton : MonoBehaviour 
{
    public MonoBehaviour    scriptWithMethod;                // Script to grab our method from
    public string           methodToInvoke = string.Empty;   // Method we're grabbing

    public Object[]         methodParameters;                // Set off the first parameter

    private Button          uButton;
    private Text            uText;

    public bool             buttonIsInteractable = true;        // Button interactibility

    #region Getters And Setters

    /// <summary>
    /// Setting this also pushes the value to the Button. The Button is fetched first, so the setter
    /// works even before Start has run.
    /// </summary>
    public bool IsInteractable { get { return buttonIsInteractable; } set { buttonIsInteractable = value; getButton(); uButton.interactable = value; } }
    public Button uiButton { get { return uButton; } }

    public Text uiText { get { return uText; } set { uText = value; } }

    #endregion
	
    // Gets the Button and assigns it's methods.
    void Start()
    {        
        getButton();
        if(uButton != null)
        {
			uButton.interactable = buttonIsInteractable;           
			// InvokeMethod reads the target and the method name each time it is clicked, so
			// changing those fields later takes effect without re-adding the listener.
			uButton.onClick.AddListener(InvokeMethod);

            uText = uButton.GetComponentInChildren<Text>();
		}
    }

    public void InvokeMethod()
    {
        // Call the method in the scriptWithMethod variable.
        if(scriptWithMethod != null && methodToInvoke != string.Empty)
        {
            // The whole array goes to the method as one argument. GMBase.GetInt and the related
            // helpers cast its entries back to parameter components by index.
            scriptWithMethod.SendMessage(methodToInvoke, methodParameters);
        }
    }

    public void UpdateInvoke()
    {
        if(uButton != null)
        {
            // This clears every click listener, including any added elsewhere, and leaves exactly
            // one InvokeMethod call per click.
            uButton.onClick.RemoveAllListeners();
            uButton.onClick.AddListener(InvokeMethod);
        }
    }

    public void	UpdateButtonImage(Image image)
    {
		getButton();
		if(uButton != null)
		{									
			uButton.image = image;
		}
	}
	
	private void	getButton()
    {
        uButton = this.gameObject.GetComponent<Button>();
    }

    public void UpdateRectSize()
    {
        // The size stays at zero when there is no image or no RectTransform, which shrinks the
        // button and its text to zero size.
        Vector2 imageSize = new Vector2();

        getButton();
        if(uButton != null)
        {
            uText = uButton.GetComponentInChildren<Text>();
            Image image = uButton.image;
            if(image != null)
            {
                RectTransform rect = image.GetComponent<RectTransform>();
                if(rect != null)
                    imageSize = rect.sizeDelta;
            }

            RectTransform thisRect = uButton.GetComponent<RectTransform>();
            if(thisRect != null)
                thisRect.sizeDelta = imageSize;
        }

        // Uses the Text found above or the one cached by Start, and sizes it to the same
        // dimensions as the image.
        if(uText != null)
        {
            RectTransform textRect = uText.GetComponent<RectTransform>();
            if(textRect != null)
                textRect.sizeDelta = imageSize;
        }
    }
}
