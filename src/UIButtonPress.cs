/*
 * Gives a tk2d button a pressed look. On down it swaps to the down sprite and shifts by the
 * offset. On up or release it restores the up sprite and the position saved in Awake.
 */
using UnityEngine;

public class UIButtonPress : tk2dUIBaseItemControl 
{
    public string _buttonUpSprite;
    public string _buttonDownSprite;
    public Vector3 _buttonDownOffset = new Vector3(0f, -0.01f, 0f);
    private Vector3 mInitialPosition;
    [SerializeField] private bool useOnReleaseInsteadOfOnUp;
    public bool UseOnReleaseInsteadOfOnUp { get { return useOnReleaseInsteadOfOnUp; } }
    /// <summary>
    /// When false, only the down handler is attached, so ButtonUp is never called.
    /// </summary>
    public bool canButtonBeHeldDown = true;

    void Awake()
    {
        mInitialPosition = this.transform.localPosition;
    }
    
    void OnEnable()
    {
        if (uiItem)
        {
            uiItem.OnDown += ButtonDown;
            if (canButtonBeHeldDown) {
        	    if (useOnReleaseInsteadOfOnUp) uiItem.OnRelease += ButtonUp;
            	else uiItem.OnUp += ButtonUp;    	
            }
        }
    }
    
    /// <summary>
    /// Unsubscribes under the same flags OnEnable used, so both flags are expected to stay
    /// unchanged while the component is enabled.
    /// </summary>
    void OnDisable()
    {
        if (uiItem)
        {
            uiItem.OnDown -= ButtonDown;
        	if (canButtonBeHeldDown) {
         	   if (useOnReleaseInsteadOfOnUp) uiItem.OnRelease -= ButtonUp;
          	  else uiItem.OnUp -= ButtonUp;               
            }
        }
    }

    private void ButtonDown()
    {
        // A plain tk2dSprite takes priority, and the sliced sprite is used only when there is
        // none.
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        tk2dSlicedSprite sliced_sprite = GetComponent<tk2dSlicedSprite>();
        
        if( sprite != null )
        {
	        sprite.SetSprite(_buttonDownSprite);
        }
        else if( sliced_sprite != null )
        {
        	sliced_sprite.SetSprite(_buttonDownSprite);
        }
        
        this.transform.localPosition = mInitialPosition + _buttonDownOffset;
    }
    
    private void ButtonUp()
    {
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        tk2dSlicedSprite sliced_sprite = GetComponent<tk2dSlicedSprite>();
        
        if( sprite != null )
        {
	        sprite.SetSprite(_buttonUpSprite);
        }
        else if( sliced_sprite != null )
        {
        	sliced_sprite.SetSprite(_buttonUpSprite);
        }
        
        // Returning to the Awake position overwrites any move made to the button since then.
        this.transform.localPosition = mInitialPosition;
    }

    /// <summary>
    /// Do not use this. This is used internally.
    /// </summary>
    public void InternalSetUseOnReleaseInsteadOfOnUp( bool state ) {
        useOnReleaseInsteadOfOnUp = state;
    }
}
