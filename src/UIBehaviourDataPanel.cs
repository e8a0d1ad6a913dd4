/*
 * Builds one editor row per public field of a data object by cloning a hidden template and passing
 * the field and object to UIInputField. Rows are added to any already present, so each object
 * needs a fresh panel.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Panel that displays a behaviour data object.
/// </summary>
public class UIBehaviourDataPanel : MonoBehaviour
{
    public GameObject EditInputFieldPanel;    

    private void Awake()
    {
        EditInputFieldPanel.SetActive(false);
    }

    public void Init(object dataObject)
    {
        var infos = dataObject.GetType().GetFields();
        for (int i = 0; i < infos.Length; i++)
        {
            var goPanel = Instantiate(EditInputFieldPanel);
            goPanel.transform.SetParent(transform, false);
            goPanel.GetComponent<UIInputField>().Init(infos[i], dataObject);
            goPanel.SetActive(true);
        }
    }
}
