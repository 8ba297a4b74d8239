/*
 * Holds references to a trophy's sprite, badge and level label.
 */
using UnityEngine;

public class TrophyItem : MonoBehaviour {
	public tk2dSprite _trophySprite;
	public GameObject _badge;
	public tk2dTextMesh _levelLabel;
}
