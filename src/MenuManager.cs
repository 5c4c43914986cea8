using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Opens one menu of the game (the others are closed) and one of its submenus.
public class MenuManager : MonoBehaviour {
	[System.Serializable]
	public class Menu {
		public GameObject root;
		public GameObject[] submenus;
	}

	public static MenuManager instance;
	public Menu[] menus;
	public int mapMenu; // index of the menu that shows the maps
	public Transform mapsRoot;

	void Awake() {
		instance = this;
	}

	// path: "menu,submenu,pos" with pos the scroll position 0-1 of the submenu.
	public void goDirect(string path) {
		string[] p = path.Split(',');
		int menu = int.Parse(p[0]);
		// A menu without that submenu opens alone.
		int sub = p.Length > 1 && int.Parse(p[1]) < menus[menu].submenus.Length ? int.Parse(p[1]) : -1;
		open(menu, sub);
		if (p.Length > 2 && sub >= 0) {
			// A comma decimal separator splits pos in two parts.
			float pos = float.Parse(string.Join(".", p, 2, p.Length - 2), CultureInfo.InvariantCulture);
			ScrollRect s = menus[menu].submenus[sub].GetComponentInChildren<ScrollRect>(true);
			if (s != null)
				s.normalizedPosition = new Vector2(pos, pos);
		}
	}

	public void goMapMenu(string mapName) {
		open(mapMenu, -1);
		foreach (Map m in mapsRoot.GetComponentsInChildren<Map>(true))
			m.gameObject.SetActive(m.name == mapName);
	}

	public void goMainMenu() {
		open(0, -1);
	}

	void open(int menu, int sub) {
		for (int i = 0; i < menus.Length; i++)
			menus[i].root.SetActive(i == menu);
		if (sub < 0)
			return;
		GameObject[] s = menus[menu].submenus;
		for (int i = 0; i < s.Length; i++)
			s[i].SetActive(i == sub);
	}
}
