/*
 * Describes a track chunk by its start and end markers and, on Awake, chooses which child
 * ColliderSpawner components spawn. Spawners are drawn at random without repetition until the
 * count reaches the spawner count times SceneRunner.CHUNK_FILL_COEFF. Drawing a spawner that has a
 * group name also takes every remaining spawner of that group, so a group spawns together even
 * past that limit. Spawn is called on the chosen spawners only after selection has finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChunkObject : MonoBehaviour
{
	public GameObject startPoint;
	public GameObject endPoint;

	public float GetDistanceToEndPoint(GameObject node)
	{
		return Vector3.Distance(endPoint.transform.position, node.transform.position);
	}

	public float GetChunkLength()
	{
		return Vector3.Distance(endPoint.transform.position, startPoint.transform.position);
	}

    public void Awake()
    {
        // Includes spawners on inactive children.
        var spawners = new List<ColliderSpawner>(GetComponentsInChildren<ColliderSpawner>(true));
        var spawnList = new List<ColliderSpawner>();
        int spawnedObjects = 0, maximumChunkFill = spawners.Count;

        // randomly
        while (spawners.Count > 0 && spawnedObjects < maximumChunkFill * SceneRunner.CHUNK_FILL_COEFF)
        {
            int index = Random.Range(0, spawners.Count);
            var spawner = spawners[index];
            spawners.RemoveAt(index);
            spawnList.Add(spawner);

            ++spawnedObjects;

            // if grouped
            if (!string.IsNullOrEmpty(spawner.group))
                SpawnGroupObjects(spawner.group, spawners, spawnList, ref spawnedObjects);
        }

        // spawn colliders
        for (int i = 0; i < spawnList.Count; ++i)
            spawnList[i].Spawn();
    }

    void SpawnGroupObjects(string groupName, List<ColliderSpawner> spawnersList, List<ColliderSpawner> listToSpawn, ref int spawnedObjects)
    {
        // i advances only when nothing is removed, because RemoveAt shifts the next spawner into
        // slot i.
        for (int i = 0; i < spawnersList.Count;)
        {
            if (spawnersList[i].group != groupName)
            {
                ++i;
                continue;
            }
            else
            {
                listToSpawn.Add(spawnersList[i]);
                spawnersList.RemoveAt(i);
                ++spawnedObjects;
            }
        }
    }
}
