/*
 * Holds a sprite and a Spine slot name set in the inspector; Start fetches the SkeletonRenderer.
 */
using UnityEngine;
using Spine.Unity;

public class SpriteExample : MonoBehaviour 
{
	public Sprite sprite;

	[SpineSlot]
	public string slot;

	// Use this for initialization
	void Start () {
		SkeletonRenderer renderer = GetComponent<SkeletonRenderer>();
	}
}
