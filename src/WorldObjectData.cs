/*
 * Plain serializable record of one placed object: a 2D position, three rotation angles, a scale
 * defaulting to 1, visibility and interaction flags, and its behaviours.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WorldObjectData {
    public string worldObjectName;
    public float xPosition, yPosition;
    public float xRotation, yRotation, zRotation;
    public float xScale = 1, yScale = 1, zScale = 1;
    public bool playerInteractable = true;
    public bool playerVisible = true;
    public List<BehaviourData> behaviourDatas = new List<BehaviourData>();

}
