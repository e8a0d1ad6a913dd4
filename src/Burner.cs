/*
 * Marks an object as burning. On Awake it adds a BurnerCollision to each child with the object
 * child tag that lacks one, so no child gets two, and it removes those components again on
 * destroy. As a material override it supplies no physics material, and supplies the "Burn" texture
 * material only while the component is enabled.
 */
using UnityEngine;

public class Burner : Behaviour, IOverwriteMaterial
{

    private void Awake()
    {
        data = new BurnerData();
        foreach(Transform child in transform)
        {
            if (child.tag == GameDefinitions.OBJECT_CHILD_TAG && child.gameObject.GetComponent<BurnerCollision>() == null)
            {
                child.gameObject.AddComponent<BurnerCollision>();
            }
        }
    }

    private void OnDestroy()
    {
        foreach (Transform child in transform)
        {
            if (child.tag == GameDefinitions.OBJECT_CHILD_TAG)
            {
                BurnerCollision collider = child.gameObject.GetComponent<BurnerCollision>();
                if (collider != null)
                {
                    Destroy(collider);
                }
            }
        }
    }

    public string GetPhysicsMaterial()
    {
        return string.Empty; //No physics material for this one
    }

    public string GetTextureMaterial()
    {
        // Set decal/particle only if still attached to us.
        return enabled ? "Burn" : string.Empty;
    }
}
