/*
 * Settings type for Freezer; it adds no fields to BehaviourData.
 */
using UnityEngine;

public class FreezerData : BehaviourData
{
    
}
