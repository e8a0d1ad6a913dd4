/*
 * Shows one list field of a BehaviourData object as a titled group of child panels, reading and
 * writing the list through reflection. Init stores the field and its owner, finds the element type
 * and builds the children. The add and remove handlers change the list in place and then rebuild.
 * Each rebuild destroys the panels it made before and clones the hidden template once per element,
 * so the UI follows the list's current contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel to display a category of behaviour.
/// </summary>
public class UIBehaviourDataContainerPanel : MonoBehaviour
{
    public Text titleText;

    public GameObject BaseBehaviourDataPanel;
    public Button AddButton;
    public Button RemoveButton;

    private FieldInfo fieldInfo;
    private BehaviourData data;
    private Type elementType;
    private List<GameObject> behaviourDataPanels = new List<GameObject>();

    private void Awake()
    {
        // Hide the template so only its clones show.
        BaseBehaviourDataPanel.gameObject.SetActive(false);
    }

    public void Init(FieldInfo fieldInfo, BehaviourData data)
    {
        titleText.text = fieldInfo.Name;
        this.fieldInfo = fieldInfo;
        this.data = data;

        // The field must hold a non-null generic list, such as a List<T>; its first type argument
        // is the type of new entries.
        elementType = fieldInfo.GetValue(data).GetType().GetGenericArguments()[0];
        Debug.Log(elementType.ToString());

        RefreshPanel();
    }

    public void OnClickAdd()
    {
        Debug.Log(fieldInfo.GetValue(data).GetType().ToString());
        var l = (IList)fieldInfo.GetValue(data);
        // New entries are built with the element type's parameterless constructor.
        l.Add(Activator.CreateInstance(elementType));
        RefreshPanel();
    }

    public void OnClickRemove()
    {
        Debug.Log(fieldInfo.GetValue(data).GetType().ToString());
        var l = (IList)fieldInfo.GetValue(data);

        // An empty list is left as is, so Remove then only rebuilds.
        if (l.Count > 0)
        {
            l.RemoveAt(l.Count - 1);
        }

        RefreshPanel();
    }

    private void RefreshPanel()
    {
        foreach (var item in behaviourDataPanels)
        {
            Destroy(item);
        }
        behaviourDataPanels.Clear();

        var l = (IList)fieldInfo.GetValue(data);
        for (int i = 0; i < l.Count; i++)
        {
            var goPanel = Instantiate(BaseBehaviourDataPanel);
            goPanel.transform.SetParent(transform, false);
            goPanel.GetComponent<UIBehaviourDataPanel>().Init(l[i]);
            goPanel.SetActive(true);

            behaviourDataPanels.Add(goPanel);
        }

        // Moving both buttons last keeps them after the rebuilt panels in the layout.
        AddButton.transform.SetAsLastSibling();
        RemoveButton.transform.SetAsLastSibling();
    }
}
