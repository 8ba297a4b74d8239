/*
 * Sets a button's count and price text; only the count label, which is a tk2dTextMesh, needs
 * Commit.
 */
using UnityEngine;

public class InappButton : MonoBehaviour
{
	public tk2dTextMesh _countLabel;
	public TextMesh _priceLabel;

	public void setCount (int count)
	{
		_countLabel.text = count.ToString ();
		_countLabel.Commit ();
	}

	public void setPrice (string price)
	{
		_priceLabel.text = price;
	}
}
