/*
 * Fills one behaviour's panel with an editor row for each public field of behaviour.data, found by
 * reflection. Generic List fields get a container-panel clone, and every other type gets an
 * input-field clone; each clone is bound to its field on the data object. Rows stack downward from
 * below the title. The panel's height is then set to cover them, so UIBehaviourBar can place the
 * next panel underneath.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class UIBehaviourPanel : MonoBehaviour {
    public GameObject EditInputFieldPanel;
    public GameObject BehaviourDataContainerPanel;
    public Text titleText;

    Behaviour behaviour;

    private void Awake()
    {
        EditInputFieldPanel.SetActive(false);
        BehaviourDataContainerPanel.SetActive(false);
    }

    public void Init(Behaviour behaviour)
    {
        this.behaviour = behaviour;
        titleText.text = behaviour.GetType().FullName;

        RectTransform titleTextRect = titleText.gameObject.GetComponent<RectTransform>();
        float panelGap = 5f;
        float xPos = 0f;
        // Rows start 20 units below the title's height, and each row moves the cursor down by its
        // own height plus 5.
        float currentY = -titleTextRect.sizeDelta.y - panelGap * 4;
       
        FieldInfo[] fields = behaviour.data.GetType().GetFields();

        float editInputFieldHeight = EditInputFieldPanel.GetComponent<RectTransform>().sizeDelta.y;
        xPos = EditInputFieldPanel.GetComponent<RectTransform>().anchoredPosition.x;

        for(int i = 0; i < fields.Length; i++)
        {
            // Generic type names carry a backtick and an arity, as in List`1, so splitting at the
            // backtick reduces any List<T> to List.
            switch (fields[i].FieldType.Name.Split('`')[0])
            {
                case "List":
                    GameObject go = Instantiate(BehaviourDataContainerPanel);
                    go.transform.SetParent(transform, false);
                    go.GetComponent<UIBehaviourDataContainerPanel>().Init(fields[i], behaviour.data);
                    go.SetActive(true);

                    float containerSizeY = go.GetComponent<RectTransform>().sizeDelta.y;
                    float containerXPos = go.transform.GetComponent<RectTransform>().anchoredPosition.x;
                    go.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(containerXPos, currentY);
                    currentY -= (containerSizeY + panelGap);
                    break;

                // These three labels fall through to default, so they share the input-field path
                // with every other non-List type.
                case "Single":
                case "Int32":
                case "Boolean":

                default:

                    GameObject ginput = Instantiate(EditInputFieldPanel);
                    ginput.transform.SetParent(transform, false);
                    ginput.GetComponent<UIInputField>().Init(fields[i], behaviour.data);
                    ginput.SetActive(true);

                    ginput.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPos, currentY);
                    currentY -= (editInputFieldHeight + panelGap);
                    break;

            }
        }

        RectTransform panelTrans = GetComponent<RectTransform>();
        // currentY is negative after layout, so its negation is the height used. For example, a
        // title of 30 and one row of 40 give -30 - 20 - 45 = -95, so the height is 95.
        panelTrans.sizeDelta = new Vector2(panelTrans.sizeDelta.x, -currentY);
    }
    

    public void OnClickDelete()
    {
        MonoSingleton<UILevelBuilderPanel>.instance.BehaviourBar.RemoveBehaviourFromWorldObject(behaviour);
        MonoSingleton<UILevelBuilderPanel>.instance.RefreshUI();
    }
}
