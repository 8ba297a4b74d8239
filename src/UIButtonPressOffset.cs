/*
 * Moves a tk2d button by _downOffset while it is pressed and back to its Awake position on up or
 * release, with no sprite change. Its subscription follows the same flag rules as UIButtonPress.
 */
using UnityEngine;

public class UIButtonPressOffset : tk2dUIBaseItemControl 
{
    public Vector3 _downOffset;
    private Vector3 mNormalPosition;
    [SerializeField] private bool useOnReleaseInsteadOfOnUp;
    public bool UseOnReleaseInsteadOfOnUp { get { return useOnReleaseInsteadOfOnUp; } }
    public bool canButtonBeHeldDown = true;

    void Awake()
    {
        mNormalPosition = this.transform.localPosition;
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
    
    void OnDisable()
    {
        if (uiItem)
        {
            uiItem.OnDown -= ButtonDown;
        	// Mirrors OnEnable's conditions, so the flags should not change while the component is
        	// enabled, or a handler stays attached.
        	if (canButtonBeHeldDown) {
        	    if (useOnReleaseInsteadOfOnUp) uiItem.OnRelease -= ButtonUp;
            	else uiItem.OnUp -= ButtonUp;              	
            }
        }
    }

    private void ButtonDown()
    {
        // The offset is added to the saved position, not the current one, so repeated downs never
        // accumulate.
        this.transform.localPosition = mNormalPosition + _downOffset;
    }
    
    private void ButtonUp()
    {
        this.transform.localPosition = mNormalPosition;
    }

    /// <summary>
    /// Do not use this. This is used internally.
    /// </summary>
    public void InternalSetUseOnReleaseInsteadOfOnUp( bool state ) {
        useOnReleaseInsteadOfOnUp = state;
    }
}
