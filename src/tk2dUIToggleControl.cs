using UnityEngine;

/// <summary>
/// Inherit from tk2dUIToggleButton to add features
/// such as a description text object
/// that will contain childButton.Text oif the currently selected button
/// </summary>
[AddComponentMenu("2D Toolkit/UI/tk2dUIToggleControl")]
public class tk2dUIToggleControl : tk2dUIToggleButton
{
    /// <summary>
    /// Assigned in the Inspector; stays null if nothing is set there.
    /// </summary>
    public tk2dTextMesh descriptionTextMesh;
}
