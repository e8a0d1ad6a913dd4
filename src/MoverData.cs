/*
 * Serializable waypoint settings for Mover. Each MoverPoint has a position and its own speed,
 * which is used only when useUniformSpeed is false; otherwise the shared speed applies.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MoverPoint
{

    public float xPosition;
    public float yPosition;
    public float speed = 1;
}

[System.Serializable]
public class MoverData : BehaviourData
{
    public bool pingPong = false;
    public float delayBeforeMove = 0;
    public float speed = 2;
    public bool useUniformSpeed = true;
    public bool repeat = true;
    public List<MoverPoint> moverPoints = new List<MoverPoint>();
}
