/*
 * Builds the editor sidebar for the selected world object. Selection events from
 * WorldObjectSelector set selectedObject and call RefreshUI, which destroys the previous panels.
 * It then stacks a world-object panel and one panel per enabled Behaviour beneath it. The two
 * templates are hidden at Start and only ever cloned. Adding and removing behaviours go through
 * the object's WorldObjectController and do not rebuild the panels themselves.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class UIBehaviourBar : MonoBehaviour {
    public GameObject BaseWorldObjectPanel;
    public GameObject BaseBehaviourPanel;

    private List<GameObject> behaviourPanels = new List<GameObject>();
    GameObject selectedObject;
    GameObject worldObjectPanel;

    void Start () {
        WorldObjectSelector.WorldObjectSelected += WorldObjectSelector_WorldObjectSelected;
        WorldObjectSelector.WorldObjectDeSelected += WorldObjectSelector_WorldObjectDeSelected;

        BaseWorldObjectPanel.SetActive(false);
        BaseBehaviourPanel.SetActive(false);
    }

    void OnDestroy()
    {
        WorldObjectSelector.WorldObjectSelected -= WorldObjectSelector_WorldObjectSelected;
        WorldObjectSelector.WorldObjectDeSelected -= WorldObjectSelector_WorldObjectDeSelected;   
    }

    private void WorldObjectSelector_WorldObjectSelected(GameObject worldObject)
    {

        // Selecting the same object again keeps the existing panels instead of rebuilding them.
        if (selectedObject == worldObject)
        {
            return;
        }

        selectedObject = worldObject;
        RefreshUI();
    }

    private void WorldObjectSelector_WorldObjectDeSelected(GameObject worldObject)
    {
        
    }

    public void RefreshUI()
    {
        // Panels are cleared first, so a null, controller-less or disabled selection leaves the
        // bar empty.
        ClearPanels();
        
        if (selectedObject == null)
        {
            return;
        }

        WorldObjectController woc = selectedObject.GetComponent<WorldObjectController>();
        if (woc == null)
        {
            Debug.LogError("Missing world object controller! Cannot generate UI.");
            return;
        }

        //Return if disabled
        if (!woc.enabled)
        {
            return;
        }

        float panelGap = 5f;
        worldObjectPanel = Instantiate(BaseWorldObjectPanel);
        worldObjectPanel.transform.SetParent(transform, false);
        worldObjectPanel.GetComponent<UIWorldObjectPanel>().Init(woc);
        worldObjectPanel.SetActive(true);

        RectTransform rect = worldObjectPanel.GetComponent<RectTransform>();
        // Layout runs downward from the world-object panel. For example, an anchored y of -10 and
        // a height of 100 put the first behaviour panel at y -115; each later panel sits its own
        // height plus 5 further down.
        float currentY = rect.anchoredPosition.y - rect.sizeDelta.y - panelGap;

        // Disabled components are skipped, which also drops a behaviour that
        // RemoveBehaviourFromWorldObject has disabled but Unity has not yet destroyed.
        foreach (Behaviour behav in selectedObject.GetComponents<Behaviour>().Where(b => b.enabled))
        {
            GameObject go = Instantiate(BaseBehaviourPanel);
            go.transform.SetParent(transform, false);
            go.GetComponent<UIBehaviourPanel>().Init(behav);
            go.SetActive(true);

            RectTransform rectan = go.GetComponent<RectTransform>();
            rectan.anchoredPosition = new Vector2(rectan.anchoredPosition.x, currentY);
            currentY -= (rectan.sizeDelta.y + panelGap);

            behaviourPanels.Add(go);
        }
    }

    public void DeSelectAndClear()
    {
        selectedObject = null;
        ClearPanels();
    }

    private void ClearPanels()
    {
        if (worldObjectPanel != null)
        {
            Destroy(worldObjectPanel);
            // The reference is cleared so that later calls skip an already destroyed panel.
            worldObjectPanel = null;
        }

        foreach (GameObject g in behaviourPanels)
        {
            Destroy(g);
        }
        behaviourPanels.Clear();
    }
    
    public void AddBehaviourToWorldObjectByName(string behaviourName)
    {
        if (selectedObject != null)
        {
            Debug.Log("adding behaviour " + behaviourName);
            selectedObject.AddComponent(Type.GetType(behaviourName));
            // The component is added before OnAddBehavior runs, so the controller already sees the
            // new behaviour.
            selectedObject.GetComponent<WorldObjectController>().OnAddBehavior();
            return;

        }
        
    }

    public void RemoveBehaviourFromWorldObject(Behaviour behaviour)
    {
        if (selectedObject != null)
        {
            Debug.Log("removing behaviour " + behaviour);
            // Destroy only takes effect at the end of the frame. Disabling first lets an immediate
            // rebuild, which filters on enabled, leave this behaviour out.
            behaviour.enabled = false;
            Destroy(behaviour);
            selectedObject.GetComponent<WorldObjectController>().OnRemoveBehavior();
            return;
        }
    }

}
