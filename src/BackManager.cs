/*
 * Runs the most recently registered back handler when Escape is released; one instance survives
 * scene loads and any later copy destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(mInstance == null)
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
			
			mTargets = new List<Action>();
		}
		else
			Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape) && mTargets.Count > 0)
		{
			// Only index 0 runs, which is the newest target since AddTarget inserts at the front;
			// older targets wait until it is removed.
			mTargets[0]();
		}
	}
	
	public static BackManager getInstance()
	{
		return mInstance;
	}
	
	public static void AddTarget(Action target)
	{
		BackManager bm = getInstance();
		if(bm != null)
			bm.mTargets.Insert(0, target);
	}
	
	public static void RemoveTarget(Action target)
	{
		BackManager bm = getInstance();
		if(bm != null)
			bm.mTargets.Remove(target);
	}
	
	private List<Action> mTargets;
	private static BackManager mInstance = null;
}
