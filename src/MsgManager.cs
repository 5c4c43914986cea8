/*
 * Shows a modal text message through a static instance. One overload controls the sound, the other
 * registers an object that hide notifies with "Ok".
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgManager : MonoBehaviour
{
    public GameObject screen;
    public Text text;
    public AudioSource sound;
    private static MsgManager m;
    private GameObject obj;

    private void Awake()
    {
        m = this;
    }

    public static void show(string text, bool playSound = true)
    {
        m.screen.SetActive(true);
        m.text.text = text;
        // The object overload does not touch sound.enabled, so it keeps the setting from the last
        // call.
        m.sound.enabled = playSound;
    }

    public static void show(string text, GameObject obj)
    {
        m.screen.SetActive(true);
        m.text.text = text;
        m.obj = obj;
    }

    public void hide()
    {
        screen.SetActive(false);

        // The object is notified once and then cleared. forceHide skips this, so a registered
        // object stays set for the next hide.
        if (m.obj != null)
        {
            m.obj.SendMessage("Ok");
            m.obj = null;
        }
    }

    public static void forceHide()
    {
        m.screen.SetActive(false);
    }
}
