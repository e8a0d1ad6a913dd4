/*
 * Base component holding a behaviour's settings; LoadBehaviourData replaces them with loaded data.
 */
using UnityEngine;

public class Behaviour : MonoBehaviour {

    public BehaviourData data;

    public virtual void LoadBehaviourData(BehaviourData data)
    {
        this.data = data;
    }

}
