/*
 * Keeps objects ordered by the fractional part of their number, largest first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecimalSorter {
	public struct Element {
		public float number;
		public float decimalPart;
		public UnityEngine.Object obj;
	}
	
	private List<Element> mList;
	
	public DecimalSorter() {
		mList = new List<Element>();
	}
	
	public void addObject(float number, UnityEngine.Object obj) {
		Element el = new Element();
		el.obj = obj;
		el.number = number;
		el.decimalPart = number - Mathf.Floor(number);
		
		int count = mList.Count;
		bool added = false;
		for(int i=0; i<count; ++i) {
			// Inserting before the first strictly smaller fraction keeps ties in arrival order:
			// adding 1.5, 0.75, then 2.5 yields 0.75, 1.5, 2.5.
			if(el.decimalPart > mList[i].decimalPart) {
				mList.Insert(i, el);
				added = true;
				break;
			}
		}
		
		if(!added)
			mList.Add(el);
	}
	
	public List<Element> getSortedList() {
		return mList;
	}
}
