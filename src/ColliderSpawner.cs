/*
 * Places level obstacles at a marker. Spawn asks the game's asset holder for a collider asset of
 * the configured type and aggressiveness, instantiates its prefab as a child of the marker,
 * randomizes tree rotation and passes the asset on for sounds. PlaceIntoCollider snaps the marker
 * onto the surface below from the editor context menu, and OnDrawGizmos draws an icon per type.
 */
using UnityEngine;

public class ColliderSpawner : MonoBehaviour
{
    /// <summary>
    /// The type of the collider.
    /// </summary>
    public AssetCollider.ColliderType colliderType;

    /// <summary>
    /// The aggressive.
    /// </summary>
    public bool aggressive;

    /// <summary>
    /// The group.
    /// </summary>
    public string group = string.Empty;

    /// <summary>
    /// Spawn this instance.
    /// </summary>
    public void Spawn()
    {
        AssetCollider collider = GameCore.instance.assetsHolder.GetCollider(colliderType, aggressive);
        // When there is no asset for this type and aggressive flag, nothing spawns at this marker.
        if (collider == null)
            return;

        GameObject colliderGO = Instantiate(collider.prefab, transform.position, transform.rotation) as GameObject;
        // Because of this parenting, destroying the marker's hierarchy also removes the spawned
        // obstacle.
        colliderGO.transform.parent = transform;
        if (collider.colliderType == AssetCollider.ColliderType.TREES)
        {
            colliderGO.GetComponent<ColliderBaseObject>().RandomizeRotation();
        }

        // The prefab must carry a ColliderBaseObject; its Awake already ran during Instantiate, so
        // the audio sources InitAsset uses exist.
        colliderGO.GetComponent<ColliderBaseObject>().InitAsset(collider);
    }

    /// <summary>
    /// Places the into collider.
    /// </summary>
    [ContextMenu("Place to collider")]
    public void PlaceIntoCollider()
    {
        Vector3 foundPoint = Vector3.zero;
        float minDistance = float.MaxValue;
        // Every collider below counts here, and the closest hit wins; the marker is then sunk 0.05
        // below that point, and if nothing is hit it stays where it is.
        RaycastHit[] hits = Physics.RaycastAll(new Ray(transform.position, Vector3.down), float.MaxValue);
        for (int i = 0; i < hits.Length; i++)
        {
            float distance = Vector3.Distance(transform.position, hits[i].point);
            if (distance >= minDistance) continue;
            minDistance = distance;
            foundPoint = hits[i].point;
        }

        if (minDistance != float.MaxValue)
        {
            transform.position = foundPoint + Vector3.down * 0.05f;
        }
    }

    /// <summary>
    /// Raises the draw gizmos event.
    /// </summary>
    public void OnDrawGizmos()
    {
        // Aggressive markers show the spikes icon whatever their type.
        if (aggressive)
        {
            Gizmos.DrawIcon(transform.position + Vector3.up, "spikes.png", true);
            return;
        }

        switch (colliderType)
        {
            case AssetCollider.ColliderType.FENCES:
                Gizmos.DrawIcon(transform.position + Vector3.up, "fence.png", true);
                break;
            case AssetCollider.ColliderType.BUILDING:
                Gizmos.DrawIcon(transform.position + Vector3.up, "building.png", true);
                break;
            case AssetCollider.ColliderType.TREES:
                Gizmos.DrawIcon(transform.position + Vector3.up, "tree.png", true);
                break;
            case AssetCollider.ColliderType.COINS:
                Gizmos.DrawIcon(transform.position + Vector3.up, "coin.png", true);
                break;

            case AssetCollider.ColliderType.BOOSTERS:
                Gizmos.DrawIcon(transform.position + Vector3.up, "energy.png", true);
                break;
            default:
                Gizmos.DrawIcon(transform.position + Vector3.up, "other.png", true);
                break;
        }
    }
}
