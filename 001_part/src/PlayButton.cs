using System;

[Serializable]
public class playButton : UnityEngine.MonoBehaviour
{
    public playButton()
    {
    }

    public UnityEngine.GameObject gameplayPanel;
    public UnityEngine.GameObject puppeteerObject;
    public UnityEngine.GameObject freePlayObject;
    public bool onTriggerScreen;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Hides the panel holding this button, shows gameplay, sets the trigger type and starts the
    /// game.
    /// </summary>
    public virtual void Press()
    {
        // This compares against the board's flag: free play takes the trigger from the free-play
        // screen, otherwise from the current save slot.
        // On the trigger screen the button is nested three levels below its panel; elsewhere its
        // direct parent is the panel.
        if (onTriggerScreen)
        {
            ((UIpanel)transform.parent.transform.parent.transform.parent.gameObject.GetComponent(typeof(UIpanel))).transitionOut();
        }
        else
        {
            ((UIpanel)transform.parent.gameObject.GetComponent(typeof(UIpanel))).transitionOut();
        }
        ((UIpanel)gameplayPanel.GetComponent(typeof(UIpanel))).transitionIn();
        if (((prototypeBoard)gameplayPanel.GetComponent(typeof(prototypeBoard))).isFreePlay)
        {
            ((prototypeBoard)gameplayPanel.GetComponent(typeof(prototypeBoard))).triggerType = ((freePlayScreen)freePlayObject.GetComponent(typeof(freePlayScreen))).triggerType;
        }
        else
        {
            ((prototypeBoard)gameplayPanel.GetComponent(typeof(prototypeBoard))).triggerType = ES2.Load<int>("currentTrigger" + ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).currentSaveData);
        }
        ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).BeginGame();
    }

    public virtual void Main()
    {
    }
}
