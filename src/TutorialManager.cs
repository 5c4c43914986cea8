/*
 * Step is one tutorial step's data. It holds the text, a waitMode condition for advancing, an
 * arrow, the UI subtree left usable, and a RectTransform giving the panel's placement.
 * TutorialManager runs the steps in order. After delay unscaled seconds it shows the panel, then
 * disables every other Selectable, places the panel, and advances when the step's condition holds.
 * When finished, it restores the buttons and persists "Tutorial" = 1, which other code reads
 * through isFinish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Step
{
    public string name;
    public TextLang text;

    [Space]
    public GameObject waitActive;
    public GameObject waitDisable;
    public string waitCastle;
    public string waitItem;
    public string waitWeapon;
    /// <summary>
    /// 0 waits for the next button; 1 waits for an object to be active or inactive; 2 a castle, 3
    /// an item, 4 a weapon; 5 a map selection.
    /// </summary>
    public int waitMode;

    [Space]
    public bool stopBattle = false;

    [Space]
    public GameObject arrow;

    [Space]
    public GameObject onlyActive;
    /// <summary>
    /// -1 keeps onlyActive itself usable. Any other value keeps only that child of onlyActive
    /// usable, which then must not be null.
    /// </summary>
    public int onlyActiveChild = -1;

    /// <summary>
    /// The panel copies its anchors, position and size from here. When this is null, the panel is
    /// parked off-screen.
    /// </summary>
    [Space]
    public RectTransform rect;
}

public class TutorialManager : SaveLoad
{
    static TutorialManager t;

    public Manager manager;
    public Step[] steps;

    public GameObject screen;
    public Text text;
    public GameObject nextButton;
    public GameObject background;

    public float delay;
    public float arrowDelay;


    bool finished = false;
    int actual = 0;

    Vector3 startPos;
    Vector2 startSize;

    float time = 0f;
    /// <summary>
    /// Seconds the current panel has been shown, used for arrowDelay.
    /// </summary>
    float at = 0f;

    bool loaded = false;
    /// <summary>
    /// The Selectables this tutorial disabled, so it can re-enable them later.
    /// </summary>
    List<Selectable> buttons = new List<Selectable>();

    void Awake()
    {
        t = this;

        // tutorialOff marks the tutorial done before the check below, so prefs are kept.
        if (Globals.get().tutorialOff)
        {
            SecurePrefs.instance.set("Tutorial", 1);
        }

        // Until "Tutorial" is 1, all PlayerPrefs are wiped on every Awake, so data from an
        // unfinished tutorial does not carry over.
        if (SecurePrefs.instance.getInt("Tutorial", 0) != 1)
        {
            PlayerPrefs.DeleteAll();
        }
    }

    public override void Start()
    {
        base.Start();
        startPos = screen.transform.position;
        RectTransform r = screen.GetComponent<RectTransform>();
        startSize = r.sizeDelta;
    }

    public override void Update()
    {
        base.Update();

        if (MultiplayerSocial.instance.isView())
            return;

        // Once finished, it restores any buttons still disabled, then does nothing more.
        if (finished)
        {
            foreach (var b in buttons)
            {
                if (b != null)
                    b.interactable = true;
            }
            buttons.Clear();
            return;
        }

        if (actual >= steps.Length)
        {
            // Running past the last step counts as finished, which save then records.
            finished = true;
            hide();
            return;
        }

        if (!screen.activeSelf)
        {
            if (!finished)
            {
                time += Time.unscaledDeltaTime;
                // Between steps, time counts up after nextStep reset it, and the panel reappears
                // once it exceeds delay.
                if (time > delay)
                {
                    if (actual < steps.Length)
                    {
                        screen.SetActive(true);
                        at = 0f;

                        // The previous step's buttons stay disabled until here. Clearing the list
                        // makes the block below collect them again for the new step.
                        foreach (var b in buttons)
                        {
                            if (b != null)
                                b.interactable = true;
                        }
                        buttons.Clear();
                    }
                }
            }
            return;
        }

        Step step = steps[actual];
        text.text = step.text.get();
        at += Time.unscaledDeltaTime;

        if (at > arrowDelay && step.arrow != null)
        {
            if (!step.arrow.activeSelf)
            {
                step.arrow.SetActive(true);
            }
        }


        // Collected once per step. FindObjectsOfType returns only active objects, so Selectables
        // that appear later in the step stay usable.
        if (buttons.Count == 0)
        {
            Selectable[] bs = FindObjectsOfType<Selectable>();
            GameObject only = step.onlyActive;

            if (step.onlyActiveChild != -1)
            {
                only = step.onlyActive.transform.GetChild(step.onlyActiveChild).gameObject;
            }

            foreach (var b in bs)
            {
                // Kept usable: anything under only, which includes only itself, and anything
                // inside the tutorial's own hierarchy.
                if ((only == null || !b.gameObject.transform.IsChildOf(only.transform)) && b.GetComponentInParent<TutorialManager>() == null)
                {
                    b.interactable = false;
                    buttons.Add(b);
                }
            }
        }

        RectTransform r = screen.GetComponent<RectTransform>();
        if (step.rect == null)
        {
            // Far off-screen with zero size, so the panel is effectively hidden.
            r.anchoredPosition = Vector2.one*9999;
            r.sizeDelta = Vector2.zero;
        }
        else
        {
            r.anchoredPosition = step.rect.anchoredPosition;
            r.anchorMin = step.rect.anchorMin;
            r.anchorMax = step.rect.anchorMax;
            r.sizeDelta = step.rect.sizeDelta;
        }

        // Mode 0 never advances here; it only shows the next button and background.
        if (step.waitMode == 0)
        {
            // auto next
            nextButton.SetActive(true);
            background.SetActive(true);
        }
        else
        {

            // Other modes poll their condition every frame.
            if (valid(step))
            {
                nextStep();    
            }
        }
    }

    bool valid(Step s)
    {
        // In mode 1, either condition is enough: waitActive shown or waitDisable hidden. Unknown
        // modes always return false.
        if (s.waitMode == 1)
        {
            // wait enable or disable
            if (s.waitActive != null && s.waitActive.activeInHierarchy)
            {
                return true;
            }
            if (s.waitDisable != null && !s.waitDisable.activeInHierarchy)
            {
                return true;
            }
        }
        else if (s.waitMode == 2)
        {
            // wait castle
            if (CastleAttrs.get(s.waitCastle).avalible)
            {
                return true;
            }
        }
        else if (s.waitMode == 3)
        {
            // wait item
            if (ItemsAttrs.get(s.waitItem).count > 0)
            {
                return true;
            }
        }
        else if (s.waitMode == 4)
        {
            // wait weapon
            if (Globals.weapons.get(s.waitWeapon).available)
            {
                return true;
            }
        }
        else if (s.waitMode == 5)
        {
            // wait map select
            if (manager.getSelect() != null)
            {
                return true;
            }
        }

        return false;
    }

    public void nextStep()
    {
        Step s = steps[actual];
        // After this the panel stays hidden and the buttons stay disabled until delay elapses for
        // the next step.
        hide();
        actual++;
        time = 0f;
    }

    void hide()
    {
        screen.SetActive(false);
        nextButton.SetActive(false);
        background.SetActive(false);

        foreach (var s in steps)
        {
            // Every step's arrow is hidden, not only the current one.
            if (s.arrow != null && s.arrow.activeSelf)
                s.arrow.SetActive(false);
        }
    }

    public override void save()
    {
        if (!loaded)
            return;

        SecurePrefs.instance.set("Tutorial", finished?1:0);
    }

    public override void load()
    {
        finished = SecurePrefs.instance.getInt("Tutorial", 0) == 1;
        loaded = true;
    }

    public static bool isFinish()
    {
        return t.finished;
    }

    public static Step getStep()
    {
        // Returns null when finished or past the last step.
        if (t.finished || t.actual >= t.steps.Length) return null;
        return t.steps[t.actual];
    }

    void Yes()
    {
        // Ends the tutorial at once; the next Update re-enables the buttons.
        finished = true;
        hide();
    }

    void No()
    {

    }
}
