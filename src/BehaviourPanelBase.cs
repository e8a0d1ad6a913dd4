/*
 * An empty MonoBehaviour whose only member is a parameterless constructor, so it holds no state.
 */
using UnityEngine;

public class BehaviourPanelBase : MonoBehaviour {

    public BehaviourPanelBase()
    {
    }
}
