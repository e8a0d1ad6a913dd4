/*
 * Spawns decorative cubes in the background while no level is being played. Spawning starts on
 * game end, cancel and launch events and stops when spawning for a level begins. Stopping also
 * passes every existing background cube to its CleanUp. No spawning starts while in edit mode.
 */
using UnityEngine;

public class BackgroundController : MonoSingleton<BackgroundController>
{
    public GameObject[] CubeSpawnPoints;
    public GameObject CubeParent;
    public float CubeSpawnRate = 1;

    protected override void Awake()
    {
        base.Awake();
        GameController.EndGame += StartSpawning;
        GameController.CancelGame += StartSpawning;
        GameController.StartSpawnEvent += StopSpawning;
        GameController.StartLaunchEvent += StartSpawning;
    }

    protected override void OnDestroy()
    {
        GameController.EndGame -= StartSpawning;
        GameController.CancelGame -= StartSpawning;
        GameController.StartSpawnEvent -= StopSpawning;
        GameController.StartLaunchEvent -= StartSpawning;
        base.OnDestroy();
    }

    void StartSpawning()
    {
        if (!GameController.instance.InEditMode)
        {
            // Runs SpawnCubes at once and then every CubeSpawnRate seconds, so the field is an
            // interval: 0.5 spawns two cubes per second.
            InvokeRepeating("SpawnCubes", 0, CubeSpawnRate);
        }
    }

    void StopSpawning()
    {
        CancelInvoke();
        foreach (Transform child in CubeParent.transform)
        {
            child.GetComponent<CubeController>().CleanUp(Random.Range(0, 0.5f));
        }
    }

    void SpawnCubes()
    {
        if (CubeSpawnPoints.Length > 0)
        {
            Transform target = CubeSpawnPoints[Random.Range(0, CubeSpawnPoints.Length)].transform;
            // x and z come from the chosen point, while y is drawn from a band centred on 0 whose
            // height is the point's local y scale, e.g. scale 4 gives y between -2 and 2.
            Vector3 targetPosition = new Vector3(target.position.x, Random.Range(-target.localScale.y / 2, target.localScale.y / 2), target.position.z);

            GameObject cube = ObjectPool.instance.Borrow("Cubes/"+CubeType.Cube.ToString(), CubeParent.transform);
            cube.transform.position = targetPosition;
            // Passes true when the cube starts to the right of x = 0.
            cube.GetComponent<CubeController>().SetToDisplayModeAndMoveDirection(targetPosition.x > 0);
        }
    }
}
