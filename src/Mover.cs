/*
 * Moves an object along the waypoints in its MoverData once a game starts, and shows editable
 * gizmo handles for them while it is selected in the editor. StartGame clears the handles and
 * calls Reset, which arms movement after an optional delay; EndGame and CancelGame halt it. Update
 * steps toward the current target each frame and picks the next one from the signed moveIndex,
 * following the pingPong and repeat settings. mData must refer to the same object as data, which
 * is why LoadBehaviourData sets both.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mover : Behaviour, IReset, IRequireRigidbody
{
    /// <summary>
    /// True while handles for this object are shown; Update then rebuilds them whenever the
    /// waypoint count changes.
    /// </summary>
    bool inEditMode = false;

    #region move values
    private bool moving = false;
    /// <summary>
    /// Signed target index: 0 means no target yet, n &gt; 0 means heading forward to waypoint n-1,
    /// and -n means heading back to waypoint n-1, so the sign carries the direction.
    /// </summary>
    private int moveIndex = 0;
    private const float DIST_THRESHOLD = 0.01f;
    private float currentSpeed = 0;
    private Vector3 targetPoint;
    /// <summary>
    /// Counts down the start delay; only Reset sets it, so the delay comes before the first move
    /// only.
    /// </summary>
    private float delayTimer = 0;
    #endregion

    MoverData mData;

    GameObject GizmoPrefab;

    List<GameObject> moverPoints = new List<GameObject>();

    private void Awake()
    {
        WorldObjectSelector.WorldObjectSelected += WorldObjectSelector_WorldObjectSelected;
        GameController.StartGame += GameController_StartGame;
        GameController.EndGame += GameController_EndGame;
        GameController.CancelGame += GameController_EndGame;
        data = new MoverData();
        mData = data as MoverData;
        mData.moverPoints.Add(new MoverPoint()); // add the first target, that cant be removed
    }

    public override void LoadBehaviourData(BehaviourData data)
    {
        base.LoadBehaviourData(data);
        mData = data as MoverData;
    }

    private void OnDestroy()
    {
        ClearMoverPoints();
        WorldObjectSelector.WorldObjectSelected -= WorldObjectSelector_WorldObjectSelected;
        GameController.StartGame -= GameController_StartGame;
        GameController.EndGame -= GameController_EndGame;
        GameController.CancelGame -= GameController_EndGame;
    }

    private void Update()
    {
        if (moving)
        {
            if(delayTimer > 0)
            {
                delayTimer -= Time.deltaTime;
                return;
            }

            // Aims at waypoint 0 once the delay is over; with no waypoints moveIndex stays 0 and
            // nothing moves.
            if(moveIndex == 0 && mData.moverPoints.Count > 0)
            {
                SetTargetToIndex(mData, 1); // +1 as index 0 is default position
            }

            if (moveIndex != 0)
            {
                gameObject.transform.position = Vector3.MoveTowards(transform.position, targetPoint, Time.deltaTime * currentSpeed);
                // within stop distance
                if (Vector3.Distance(gameObject.transform.position, targetPoint) < DIST_THRESHOLD)
                {
                    // set next target
                    if(mData.moverPoints.Count == 1)
                    {
                        moving = false;
                    } else if(moveIndex > 0)
                    {
                        // The last waypoint is reached going forward. With 3 waypoints, index 3
                        // becomes -2 under pingPong, heading back to waypoint 1; without pingPong
                        // but with repeat it becomes 1, so the object goes straight back to
                        // waypoint 0.
                        if (moveIndex >= mData.moverPoints.Count)
                        {
                            if (mData.pingPong)
                            {
                                SetTargetToIndex(mData, -moveIndex+1);
                            } else if (!mData.repeat)
                            {
                                moving = false;
                            } else
                            {
                                SetTargetToIndex(mData, 1);
                            }
                        }
                        else
                            SetTargetToIndex(mData, moveIndex+1);
                    } else if (moveIndex < 0)
                    {
                        // Back at waypoint 0 on the return leg: with repeat it heads for index 2
                        // (waypoint 1), not 1, because it already stands on waypoint 0; otherwise
                        // it stops.
                        if (moveIndex == -1)
                        {
                            if (!mData.repeat)
                            {
                                moving = false;
                            }
                            else
                            {
                                SetTargetToIndex(mData, 2);
                            }
                        } else
                        {
                            SetTargetToIndex(mData, moveIndex + 1);
                        }
                    }
                }
            }
        }

        if (inEditMode && moverPoints.Count != mData.moverPoints.Count)
        {
            CreateMoverPoints();
        }
    }

    void SetTargetToIndex(MoverData mData, int index)
    {
        moveIndex = index;
        // Turns the signed index into a list position, e.g. 2 or -2 gives waypoint 1; the target's
        // z is always 0.
        int pointIndex = Mathf.Abs(moveIndex) - 1;
        currentSpeed = mData.useUniformSpeed ? mData.speed : mData.moverPoints[pointIndex].speed;
        targetPoint = new Vector3(mData.moverPoints[pointIndex].xPosition, mData.moverPoints[pointIndex].yPosition);
    }

    /// <summary>
    /// Shows handles only when this object is picked while editing; picking any other object hides
    /// them.
    /// </summary>
    private void WorldObjectSelector_WorldObjectSelected(GameObject gameObject)
    {
        if(this.gameObject == gameObject)
        {
            if (GameController.instance.InEditAndEditing)
            {
                CreateMoverPoints();
                inEditMode = true;
            }
        }
        else if(inEditMode)
        {
            ClearMoverPoints();
            inEditMode = false;
        }
    }

    public void CreateMoverPoints()
    {
        if(GizmoPrefab == null)
        {
            GizmoPrefab = Resources.Load<GameObject>("Gizmos/GizmoMoverPoint");
        }

        // Old handles are destroyed first so each waypoint ends up with exactly one handle.
        ClearMoverPoints();

        // Add new ones
        foreach(MoverPoint point in mData.moverPoints)
        {
            GameObject handle = GameObject.Instantiate(GizmoPrefab);
            handle.transform.SetParent(GameController.instance.GizmoParent.transform);
            handle.GetComponent<GizmoMoverPoint>().moverPoint = point;
            moverPoints.Add(handle);
        }
    }

    public void ClearMoverPoints()
    {
        foreach (GameObject obj in moverPoints)
        {
            Destroy(obj);
        }
        moverPoints.Clear();
    }

    void GameController_StartGame()
    {
        ClearMoverPoints();
        Reset();
    }

    void GameController_EndGame()
    {
        moving = false;
    }

    public void Reset()
    {
        moving = true;
        moveIndex = 0;
        currentSpeed = mData.speed;
        delayTimer = mData.delayBeforeMove;
    }
}
