/*
 * Settings for Destroyer; lifeTime is the delay in seconds before the object is hidden.
 */
using UnityEngine;

[System.Serializable]
public class DestroyerData : BehaviourData
{
    public float lifeTime = 10;
}
