/*
 * Builds a popup with one cloned button for each concrete class deriving from Behaviour in that
 * class's assembly, labelled with the type's full name. A clicked button's name goes to the level
 * builder's behaviour bar, then the builder UI refreshes and the popup hides.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIAddBehaviourPanel : MonoBehaviour
{
    public GameObject AddBehaviourButton;

	void Awake()
    {
        if(gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        // The template stays hidden, and only its clones are activated.
        AddBehaviourButton.SetActive(false);

        var behaviorList = new List<string>();

        var assembly = System.Reflection.Assembly.GetAssembly(typeof(Behaviour));

        foreach (var behaviorType in assembly.GetTypes().Where(myType => myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf(typeof(Behaviour))))
        {
            behaviorList.Add(behaviorType.FullName);
        }

        float buttonSizeY = AddBehaviourButton.GetComponent<RectTransform>().sizeDelta.y;

        for (int i = 0; i < behaviorList.Count; i++)
        {
            GameObject button = Instantiate(AddBehaviourButton);
            button.transform.SetParent(this.gameObject.transform, false);
            // The button name carries the type name that OnClickAddBehavior forwards.
            button.name = behaviorList[i];

            var text = button.GetComponentInChildren<Text>();
            if(text != null)
            {
                text.text = behaviorList[i];
            }

            button.SetActive(true);

            // Rows stack one button height apart; with height 30, i=0 gives 3+15+30=48 and i=1
            // gives 78.
            float y = buttonSizeY * 0.1f + buttonSizeY * (i + 0.5f) + buttonSizeY;

            button.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, - y);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickAddBehavior(GameObject button)
    {
        // Relies on the button's name still matching a Behaviour type name.
        MonoSingleton<UILevelBuilderPanel>.instance.BehaviourBar.AddBehaviourToWorldObjectByName(button.name);
        MonoSingleton<UILevelBuilderPanel>.instance.RefreshUI();
        Hide();
    }
    public void OnClickClose()
    {
        Hide();
    }
}
