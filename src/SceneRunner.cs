/*
 * Builds and runs an endless track from chunk prefabs, keeping at most three chunks alive
 * (previous, current, next). Start subscribes to the player controller's play and reset events and
 * builds the first layout through OnReset, which parks a kinematic player on the start chunk.
 * PlayRun launches CoPlayRun, which plays a short intro, releases the player to physics and
 * finally sets isRunning. From then on Update pushes the player each frame, swaps in a new chunk
 * when the current one is nearly done, and shifts the whole scene back so the player sits at the
 * origin.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;

public class SceneRunner : MonoBehaviour
{
    /// <summary>
    /// Rank passed to GetLevelAsset to pick ordinary chunks; set to 0 on reset and raised by Update
    /// only when a transition chunk is found for the current rank.
    /// </summary>
    public int terrainRank = 0;
    public ChunkObject prevChunk;
    public ChunkObject currentChunk;
    public ChunkObject nextChunk;
    public static float CHUNK_FILL_COEFF = 0.5f;
    public CameraHelperFollower followNode;
    public CameraFlow cameraFlow;
    public GameObject playerNode;
    /// <summary>
    /// Scene objects that CorrectPositionOfScene moves by the same offset as the chunks, so they
    /// keep their place relative to the track.
    /// </summary>
    public GameObject[] objectsToCorrectPosition;
    public Vector3 playerStartPosition;
    public bool isRunning = false;
    public SpriteRenderer backgroundSprite;
    public SpriteRenderer deathStarSprite;

    void Start()
    {
        followerDefaultOffset = followNode.offset;
        // Camera offset used only during the first two seconds after the player is released;
        // CoPlayRun switches back to the default offset afterwards.
        followerStartOffset = new Vector3(0, 1.5f, -0.4f);
        GameCore.instance.playerController.OnPlay += PlayRun;
        GameCore.instance.playerController.OnReset += OnReset;

        // Called here so a scene exists before the first play; the same method also runs on every
        // later reset.
        OnReset();
    }

    void OnReset()
    {
        terrainRank = 0;
        isRunning = false;

        // On the first call all three fields are null, so nothing is destroyed; on later calls the
        // old track is removed before a new one is built.
        if (prevChunk != null)
        {
            Destroy(prevChunk.gameObject);
        }
        if (currentChunk != null)
        {
            Destroy(currentChunk.gameObject);
        }
        if (nextChunk != null)
        {
            Destroy(nextChunk.gameObject);
        }

        // The start chunk is placed from the player's position, and the first level chunk is then
        // chained to the start chunk's endPoint.
        currentChunk = SpawnChunk(playerNode, GameCore.instance.assetsHolder.GetLevelAsset("chunkStart"));
        nextChunk = SpawnChunk(currentChunk, GameCore.instance.assetsHolder.GetLevelAsset(terrainRank));

        // The player is placed 0.18 units above the start chunk's start point.
        playerStartPosition = currentChunk.startPoint.transform.position + Vector3.up * 0.18f;
        playerNode.transform.position = playerStartPosition;

        Rigidbody playerBody = playerNode.GetComponent<Rigidbody>();
        playerBody.velocity = Vector3.zero;
        playerBody.angularVelocity = Vector3.zero;

        // Kinematic keeps physics from moving the player until CoPlayRun turns it off.
        playerBody.isKinematic = true;

        // Both sprites start fully transparent; CoPlayRun fades them in after the run begins.
        backgroundSprite.color = new Color(0, 0, 0, 0);
        deathStarSprite.color = new Color(0, 0, 0, 0);
    }
    float MAX_VELOCITY = 0;

    void Update()
    {
        if (!isRunning)
        {
            return;
        }

        Rigidbody playerBody = playerNode.GetComponent<Rigidbody>();
        // Fraction of progress through the level table, e.g. playerLevel 3 with 10 entries gives
        // 0.3, which speedCurve turns into a speed multiplier.
        float expiriencePresent = (float)GameCore.instance.playerController.playerLevel / PlayerController.LEVEL_EXPIRIENCE.Length;
        float speedLevel = speedCurve.Evaluate(expiriencePresent);
        // Falls as forward velocity nears 6 × speed × speedLevel: with speed 1, speedLevel 1 and
        // velocity.z 3 it is 0.5, at 6 it is 0 so the forward push stops, and above 6 it turns
        // negative and brakes.
        float eval = 1 - (playerBody.velocity.z / (6 * GameCore.instance.playerController.playerCollider.speed * speedLevel));

        // Sideways force follows only the X part of the camera's force vector; both forces are
        // scaled by deltaTime.
        playerBody.AddForce(new Vector3(cameraFlow.forceVector.x, 0, 0) * 600 * Time.deltaTime);
        playerBody.AddForce(transform.forward * 400 * Time.deltaTime * eval * GameCore.instance.playerController.playerCollider.speed * speedLevel);

        float chunkLength = currentChunk.GetChunkLength();
        // Advances once less than 30% of the chunk is left, e.g. a 20-unit chunk advances when the
        // player is within 6 units of its end point.
        if (currentChunk.GetDistanceToEndPoint(playerNode) < chunkLength * 0.3)
        {
            if (prevChunk != null)
            {
                Destroy(prevChunk.gameObject);
            }
            prevChunk = currentChunk;
            currentChunk = nextChunk;
            AssetLevel level = null;

            // At playerLevel above 3 on rank 0, or above 6 on rank 1, a transition chunk is
            // requested; if one exists the rank goes up so later chunks come from the next rank,
            // otherwise an ordinary chunk of the same rank is used.
            if ((GameCore.instance.playerController.playerLevel > 3 && terrainRank == 0) ||
                (GameCore.instance.playerController.playerLevel > 6 && terrainRank == 1))
            {
                level = GameCore.instance.assetsHolder.GetLevelTransitionAsset(terrainRank);
                if (level != null)
                {
                    terrainRank++;
                }
                else
                {
                    level = GameCore.instance.assetsHolder.GetLevelAsset(terrainRank);
                }
            }
            else
            {
                level = GameCore.instance.assetsHolder.GetLevelAsset(terrainRank);
            }

            nextChunk = SpawnChunk(currentChunk, level);
            // Rebasing after every new chunk keeps world coordinates close to the origin.
            CorrectPositionOfScene();
        }
    }

    /// <summary>
    /// firstOffset is the vector from the prefab's start point to its root, so adding it to a
    /// target puts the start point on that target; here the target is one unit below and one unit
    /// behind the player.
    /// </summary>
    private ChunkObject SpawnChunk(GameObject playerNode, AssetLevel assetLevel)
    {
        GameObject chunkNode = Instantiate(assetLevel.prefab, Vector3.zero, assetLevel.prefab.transform.rotation) as GameObject;
        chunkNode.transform.parent = transform;
        ChunkObject chunkObject = chunkNode.GetComponent<ChunkObject>();
        Vector3 firstOffset = chunkObject.transform.position - chunkObject.startPoint.transform.position;
        chunkNode.transform.position = playerNode.transform.position + firstOffset - Vector3.up - Vector3.forward;
        return chunkObject;
    }

    /// <summary>
    /// Places the new chunk's start point exactly on the given chunk's end point, so chunks join
    /// end to start.
    /// </summary>
    private ChunkObject SpawnChunk(ChunkObject currentChunk, AssetLevel assetLevel)
    {
        GameObject chunkNode = Instantiate(assetLevel.prefab, Vector3.zero, assetLevel.prefab.transform.rotation) as GameObject;
        chunkNode.transform.parent = transform;
        ChunkObject chunkObject = chunkNode.GetComponent<ChunkObject>();
        Vector3 firstOffset = chunkObject.transform.position - chunkObject.startPoint.transform.position;
        chunkNode.transform.position = currentChunk.endPoint.transform.position + firstOffset;
        return chunkObject;
    }

    /// <summary>
    /// Subtracts the player's position from the player, all three chunks and the listed objects,
    /// leaving the player at the origin; the camera gets the same offset through SetOffset.
    /// </summary>
    private void CorrectPositionOfScene()
    {
        Vector3 offset = playerNode.transform.position;

        for (int i = 0; i < objectsToCorrectPosition.Length; i++)
        {
            objectsToCorrectPosition[i].transform.position = objectsToCorrectPosition[i].transform.position - offset;
        }

        cameraFlow.SetOffset(offset);

        playerNode.transform.position = playerNode.transform.position - offset;

        if (prevChunk != null)
        {
            prevChunk.transform.position = prevChunk.transform.position - offset;
        }

        if (currentChunk != null)
        {
            currentChunk.transform.position = currentChunk.transform.position - offset;
        }

        if (nextChunk != null)
        {
            nextChunk.transform.position = nextChunk.transform.position - offset;
        }
    }

    /// <summary>
    /// Stopping by name first means a second play restarts the intro rather than running two copies
    /// at once.
    /// </summary>
    void PlayRun()
    {
        StopCoroutine("CoPlayRun");
        StartCoroutine("CoPlayRun");
    }
    Vector3 followerDefaultOffset;
    Vector3 followerStartOffset;

    /// <summary>
    /// Intro sequence: the viking start animation, 1.5 s, release of the player with a small
    /// forward push and X frozen, 2 s with the start camera offset, then isRunning so Update takes
    /// over, 2 s more, then the background fade.
    /// </summary>
    IEnumerator CoPlayRun()
    {
        followNode.offset = followerDefaultOffset;

        // Expects the current chunk to be the start chunk, with a StarterVikingController among
        // its children.
        StarterVikingController starterViking = currentChunk.GetComponentInChildren<StarterVikingController>();
        starterViking.PlayerStart();
        yield return new WaitForSeconds(1.5f);

        Rigidbody playerBody = playerNode.GetComponent<Rigidbody>();
        playerBody.isKinematic = false;

        playerBody.AddForce(Vector3.forward * 10);
        playerBody.constraints = RigidbodyConstraints.FreezePositionX;

        followNode.offset = followerStartOffset;

        GameCore.instance.playerController.playerCollider.playerSounds.StartPlaying();

        yield return new WaitForSeconds(2);

        followNode.offset = followerDefaultOffset;

        isRunning = true;
        playerBody.constraints = RigidbodyConstraints.None;

        GameCore.instance.playerController.SetGuiVisible(true);

        yield return new WaitForSeconds(2f);
        

        // True in roughly one run in ten.
        bool showDeathStar = UnityEngine.Random.value > 0.9f;

        while (backgroundSprite.color.a < 1)
        {
            // Alpha rises by deltaTime per frame, so the fade takes about one second.
            float newAlpha = Mathf.Min(1, backgroundSprite.color.a + Time.deltaTime);
            backgroundSprite.color = new Color(1, 1, 1, newAlpha);
            if (showDeathStar)
            {
                deathStarSprite.color = backgroundSprite.color;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Maps the player's level fraction to a speed multiplier used in Update.
    /// </summary>
    public AnimationCurve speedCurve;
}
