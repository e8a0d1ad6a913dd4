/*
 * Keeps three UI counters in step with the cube events that CubeController raises. The saved and
 * lost counts are kept locally here. The remaining figure is recomputed on each spawn by summing
 * cubesRemaining over every Spawner under the object named CubeParent. Handlers are attached in
 * Awake and detached in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreDisplay : MonoBehaviour {

    GameObject Spawners;

    int saved;
    int lost;

    public Text SavedText;
    public Text LostText;
    public Text RemainingText;

    private void Awake()
    {
        CubeController.CubeSpawned += CubeController_CubeSpawned;
        CubeController.CubeLost += CubeController_CubeLost;
        CubeController.CubeSaved += CubeController_CubeSaved;
        // Found once by name; the spawn handler depends on this object existing.
        Spawners = GameObject.Find("CubeParent");
    }

    void OnDestroy()
    {
        CubeController.CubeSpawned -= CubeController_CubeSpawned;
        CubeController.CubeLost -= CubeController_CubeLost;
        CubeController.CubeSaved -= CubeController_CubeSaved;
    }

    /// <summary>
    /// The event's int argument is ignored, so each event adds exactly one to the count.
    /// </summary>
    private void CubeController_CubeSaved(int val)
    {
        saved++;
        SavedText.text = "Saved: " + saved.ToString();
    }

    private void CubeController_CubeLost(int val)
    {
        lost++;
        LostText.text = "Lost: " + lost.ToString();
    }
    
    private void CubeController_CubeSpawned(int val)
    {
        // The total is recounted from the spawners instead of decremented, so it matches their
        // cubesRemaining at the moment of each spawn.
        int total = 0;
        foreach (Spawner s in Spawners.GetComponentsInChildren<Spawner>())
        {
            total += s.cubesRemaining;
        }
        RemainingText.text = "Remaining: " + total.ToString();
    }
}
