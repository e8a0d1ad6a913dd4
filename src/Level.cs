/*
 * Holds a level's placed objects as serializable data and rates a count of saved cubes in stars.
 * PrepareForSerialize rebuilds dataObjects from the live scene and copies each object's behaviour
 * data into its record. The star rating adds up spawner counts in dataObjects plus a bonus
 * estimate, then sets thresholds at two thirds and one third of that total.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Level
{
    public Level()
    {
    }

    public void PrepareForSerialize()
    {
        // Starts a fresh list, so earlier contents are dropped, and keeps only children that carry
        // a WorldObjectController.
        dataObjects = new List<WorldObjectData>();
        foreach (Transform child in GameController.instance.WorldObjectParent.transform)
        {
            WorldObjectController woController = child.GetComponent<WorldObjectController>();
            if (woController != null)
            {
                //Rebuild
                List<BehaviourData> newBehaviours = new List<BehaviourData>();
                // Behaviour lists are rebuilt from the components present now, so added or removed
                // behaviours appear in the saved data.
                foreach (Behaviour behaviour in child.GetComponents<Behaviour>())
                {
                    newBehaviours.Add(behaviour.data);
                }
                woController.data.behaviourDatas = newBehaviours;
                //Add to the collection
                dataObjects.Add(woController.data);
            }
        }
    }

    private int CountMaxCubes()
    {
        // The cap is the sum of numberToSpawn over every spawner in dataObjects, plus
        // EstimateBonusCubes. dataObjects must already be filled.
        int ret = 0;
        foreach (WorldObjectData obj in dataObjects)
        {
            foreach (BehaviourData behaviourData in obj.behaviourDatas)
            {
                if (behaviourData is SpawnerData)
                {
                    SpawnerData spawnerData = behaviourData as SpawnerData;
                    ret += spawnerData.numberToSpawn;
                }
            }
        }

        //Estimate bonus
        ret += EstimateBonusCubes();

        return ret;
    }

    private int EstimateBonusCubes()
    {
        int ret = 0;
        if (GameController.instance.currentLevel == null || GameController.instance.currentLevel.dataObjects == null)
            return ret;

        // Reads the current level on GameController, not this instance. Example: 20 to spawn with
        // pyramidPercent 25 and spherePercent 10 gives 5 plus (40 × 0.1) 4, so 9. Each part is
        // truncated.
        foreach (WorldObjectData obj in GameController.instance.currentLevel.dataObjects)
        {
            foreach (BehaviourData behaviourData in obj.behaviourDatas)
            {
                if (behaviourData is SpawnerData)
                {
                    var sd = behaviourData as SpawnerData;

                    int bonusEst = 0;
                    bonusEst += (int)(sd.numberToSpawn * (sd.pyramidPercent / 100f));
                    bonusEst += (int)((sd.numberToSpawn * 2) * (sd.spherePercent / 100f));//Twice, once for each direction

                    ret += bonusEst;
                }
            }
        }

        return ret;
    }

    public int GetStarLevel(int cubeSaves)
    {
        int currentMax = CountMaxCubes();

        // Example with currentMax 30: 30 or more gives 3, 20 to 29 gives 2, and 10 to 19 gives 1.
        // With currentMax 0, every count returns 3.
        if (cubeSaves >= currentMax)
            return 3;
        if (cubeSaves >= Mathf.Max(2, (int)(currentMax * 0.6667f)))
            return 2;
        if (cubeSaves >= Mathf.Max(1, (int)(currentMax * 0.3334f)))
            return 1;
        return 0;
    }

    public List<WorldObjectData> dataObjects;
    public int TimeLimit = 15;
    public int OneStarCubesRequired = 25;
    public int TwoStarCubesRequired = 50;
    public int ThreeStarCubesRequired = 75;
}
