using System.Collections.Generic;
using UnityEngine;

// The list of BaseItem rows: rows in getOrder order, each shown only while visible().
public class ShowHideArea : MonoBehaviour {
	public float interval = 0.5f;
	float next;
	List<BaseItem> items = new List<BaseItem>();

	void OnEnable() {
		refresh();
	}

	void Update() {
		if (Time.unscaledTime >= next)
			refresh();
	}

	void refresh() {
		next = Time.unscaledTime + interval;
		items.Clear();
		foreach (Transform c in transform) {
			BaseItem b = c.GetComponent<BaseItem>();
			if (b != null) {
				b.area = this;
				items.Add(b);
			}
		}
		// Equal orders keep their current places.
		items.Sort((a, b) => a.CompareTo(b) != 0 ? a.CompareTo(b) : a.transform.GetSiblingIndex() - b.transform.GetSiblingIndex());
		for (int i = 0; i < items.Count; i++) {
			if (items[i].transform.GetSiblingIndex() != i)
				items[i].transform.SetSiblingIndex(i);
			bool v = items[i].visible();
			if (items[i].gameObject.activeSelf != v)
				items[i].gameObject.SetActive(v);
		}
	}
}
