/*
 * Editor helper, run from the component's context menu, that turns each child into a
 * ColliderSpawner and configures it from the child's name. The name is upper-cased and searched
 * for the aggressive flag, a collider type and a group part.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class SpawnPlacer : MonoBehaviour
{
    /// <summary>
    /// When true, every run of the menu rotates each child 90° about X and then 180° about Y, so
    /// running it twice applies the rotation twice.
    /// </summary>
    public bool rexpectAxis = true;

    [ContextMenu("PlaceSpawners")]
	public void PlaceSpawners()
    {
        for(int i= 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            ColliderSpawner spawner = child.GetComponent<ColliderSpawner>();
            if(spawner == null)
            {
                spawner = child.gameObject.AddComponent<ColliderSpawner>();
            }
            if(rexpectAxis)
            {
                child.Rotate(Vector3.right, 90);
                child.Rotate(Vector3.up, 180);
            }

            // Upper-casing makes every match below case-insensitive.
            string name = child.name.ToUpper();
            string[] nameParts = name.Split('_');
            spawner.aggressive = name.Contains("AGRESSIVE");

            // Every enum value whose name occurs in the child name overwrites colliderType, so if
            // several match, the last in enum order wins; if none match, the field is left as it
            // was.
            foreach(AssetCollider.ColliderType type in Enum.GetValues(typeof(AssetCollider.ColliderType)))
            {
                if(!name.Contains(type.ToString().ToUpper()))
                {
                    continue;
                } 
                spawner.colliderType = type;       
            }

            // The first underscore-separated part containing GROUP becomes the group, e.g.
            // "ROCK_GROUP2_AGRESSIVE" gives "GROUP2".
            foreach(string namePart in nameParts)
            {
                if(!namePart.Contains("GROUP"))
                {
                    continue;
                }
                spawner.group = namePart;
                break;
            }
        }
	}	
	
}
