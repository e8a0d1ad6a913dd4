/*
 * Makes an object freezing. Awake adds a FreezerCollision to each child with the object child tag
 * that lacks one, and OnDestroy removes them. While the component is enabled it reports the
 * "Slippery" physics material and the "Freeze" texture material; once it is disabled, both come
 * back empty.
 */
using UnityEngine;

public class Freezer : Behaviour, IOverwriteMaterial
{
    private void Awake()
    {
        data = new FreezerData();
        foreach (Transform child in transform)
        {
            if (child.tag == GameDefinitions.OBJECT_CHILD_TAG && child.gameObject.GetComponent<FreezerCollision>() == null)
            {
                child.gameObject.AddComponent<FreezerCollision>();
            }
        }
    }

    private void OnDestroy()
    {
        foreach (Transform child in transform)
        {
            if (child.tag == GameDefinitions.OBJECT_CHILD_TAG)
            {
                FreezerCollision collider = child.gameObject.GetComponent<FreezerCollision>();
                if (collider != null)
                {
                    Destroy(collider);
                }
            }
        }
    }

    public string GetPhysicsMaterial()
    {
        // Set physics value only if still attached to object.
        return enabled ? "Slippery" : string.Empty;
    }

    public string GetTextureMaterial()
    {
        // Set decal/particle only if still attached to object.
        return enabled ? "Freeze" : string.Empty;
    }
}
