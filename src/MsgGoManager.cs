/*
 * Shows a message box whose action button jumps to a menu location stored by show. A static
 * instance set in Awake serves the static show.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgGoManager : MonoBehaviour
{
    public GameObject screen;
    public Text text;

    private static MsgGoManager m;
    private int menu;
    private int submenu;
    private float pos;

    private void Awake()
    {
        m = this;
    }

    public void Start()
    {

    }

    public static void show(string text, int menu, int submenu, float pos = 1f)
    {
        m.menu = menu;
        m.submenu = submenu;
        m.pos = pos;

        m.screen.SetActive(true);
        m.text.text = text;
    }

    public void go()
    {
        // Builds the target as "menu,submenu,pos", e.g. show(text, 3, 2, 0.31f) leads here with
        // "3,2,0.31".
        MenuManager.instance.goDirect(menu + "," + submenu + "," + pos);
        screen.SetActive(false);
    }

    public void hide()
    {
        screen.SetActive(false);
    }
}
