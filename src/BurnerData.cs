/*
 * Settings type for Burner; it adds no fields to BehaviourData.
 */
using UnityEngine;

public class BurnerData : BehaviourData
{
    
}
