/*
 * Holds the inspector-configured level chunks and collider prefabs and picks among them at random.
 * Level data is indexed lazily: the first GetLevelAsset or GetLevelTransitionAsset call runs
 * Initialize. Initialize builds a name lookup, per-terrain lists of "random" assets with weights
 * normalized within each terrain, a list of "transition" assets, and a list of all "random" assets
 * normalized across terrains. RebuildCollections splits the colliders into aggressive and normal
 * lists per type, keeping only those whose scoreToOpen is below a given level. The type-based
 * GetCollider reads those lists and returns null until they have been built.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class AssetCollider
{
    public enum ColliderType
    {
        OTHER,
        FENCES,
        TREES,
        BUILDING,
        HUMAN,
        ANIMAL,
        COINS,
        BOOSTERS
    }

    public string name;
    public ColliderType colliderType;
    public bool aggressive;
    public GameObject prefab;
    public Sprite icon;
    public AudioClip idleSound;
    public AudioClip[] collisionSound;
    public AudioClip[] destructionSound;
    public AudioClip[] specialSound;

    public int scoreToOpen;
}

[System.Serializable]
public class AssetLevel
{
    public string name;
    public string tag;
    public float weight;
    /// <summary>
    /// This asset's share of the total weight of all "random" assets, filled in by Initialize.
    /// </summary>
    public float NormalizedWeight { get; set; }
    /// <summary>
    /// This asset's share of the weight among the "random" assets with the same terrain value,
    /// filled in by Initialize.
    /// </summary>
    public float RankedNormalizedWeight { get; set; }
    /// <summary>
    /// Used as the rank index: assets are grouped by this value, and transitions are matched
    /// against it.
    /// </summary>
    public int terrain;
    public GameObject prefab;
}

public class AssetsHolder : ScriptableObject
{
    /// <summary>
    /// Set only at the end of Initialize, after every lookup below has been built.
    /// </summary>
    [System.NonSerialized]
    private bool initialized;
    public List<AssetLevel> levelAssets = new List<AssetLevel>();
    private Dictionary<string,AssetLevel> levelAssetsLookup = new Dictionary<string, AssetLevel>();
    private List<AssetLevel> randomLevelAssets = new List<AssetLevel>();
    /// <summary>
    /// Indexed by terrain value from 0 up to the highest terrain; each entry holds that terrain's
    /// "random" assets, and it can be empty.
    /// </summary>
    private List<List<AssetLevel>> rankedLevels = new List<List<AssetLevel>>();
    private List<AssetLevel> rankTransitionLevels = new List<AssetLevel>();

    public List<AssetCollider> colliders = new List<AssetCollider>();
    private Dictionary<AssetCollider.ColliderType, List<AssetCollider>> normalColliders = new Dictionary<AssetCollider.ColliderType, List<AssetCollider>>();
    private Dictionary<AssetCollider.ColliderType, List<AssetCollider>> agressiveColliders = new Dictionary<AssetCollider.ColliderType, List<AssetCollider>>();

    public AssetLevel GetLevelAsset(string name)
    {
        if (!initialized)
            Initialize();

        // An unknown name gives null rather than throwing.
        if (!levelAssetsLookup.ContainsKey(name))
            return null;

        return levelAssetsLookup[name];
    }

    public AssetLevel GetLevelAsset()
    {
        if (!initialized)
            Initialize();

        // Null when no asset is tagged "random".
        if (levelAssets.Count == 0 || randomLevelAssets.Count == 0)
            return null;

        // Roulette pick over cumulative shares. With weights 1 and 3, the shares are 0.25 and
        // 0.75. A rand of 0.6 misses [0, 0.25], current becomes 0.25, and it falls in [0.25, 1.0],
        // so the second asset is returned.
        float rand = Random.value;
        float current = 0;

        for (int i = 0; i < randomLevelAssets.Count; ++i)
        {
            if (rand >= current && rand <= (current + randomLevelAssets[i].NormalizedWeight))
                return randomLevelAssets[i];

            current += randomLevelAssets[i].NormalizedWeight;
        }

        // Reached when the shares add up to less than rand, for example when every weight is zero:
        // total was forced to 1, so every share is 0.
        return randomLevelAssets[0];
    }

    public AssetLevel GetLevelAsset(int rank)
    {
        if (!initialized)
            Initialize();

        // An out-of-range rank, or a terrain with no "random" assets, gives null.
        if (rank < 0 ||  rank > rankedLevels.Count - 1 || rankedLevels[rank].Count == 0)
            return null;

        var levels = rankedLevels[rank];
        float rand = Random.value;
        float current = 0;

        for (int i = 0; i < levels.Count; ++i)
        {
            if (rand >= current && rand <= (current + levels[i].RankedNormalizedWeight))
                return levels[i];
            current += levels[i].RankedNormalizedWeight;
        }

        return levels[0];
    }

    /// <summary>
    /// Returns the first "transition" asset, in levelAssets order, whose terrain equals rank; null
    /// if there is none.
    /// </summary>
    public AssetLevel GetLevelTransitionAsset(int rank)
    {
        if (!initialized)
            Initialize();

        for (int i = 0; i < rankTransitionLevels.Count; ++i)
            if (rankTransitionLevels[i].terrain == rank)
                return rankTransitionLevels[i];

        return null;
    }

    /// <summary>
    /// Needs an exact scoreToOpen match and returns the first one in list order. It does not use
    /// the rebuilt collections.
    /// </summary>
    public AssetCollider GetCollider(int level)
    {
        for (int i = 0; i < colliders.Count; ++i)
        {
            if (colliders[i].scoreToOpen == level)
                return colliders[i];
        }

        return null;
    }

    public AssetCollider GetCollider(AssetCollider.ColliderType colliderType, bool aggressive)
    {
        var currentColliders = (aggressive) ? (agressiveColliders) : (normalColliders);
        if (currentColliders.ContainsKey(colliderType) && currentColliders[colliderType].Count > 0)
            return currentColliders[colliderType][Random.Range(0, currentColliders[colliderType].Count)];

        return null;
    }

    /// <summary>
    /// Counts with the same strict scoreToOpen &lt; level test that RebuildCollections uses to
    /// unlock colliders.
    /// </summary>
    public int GetColliders(int level)
    {
        int countOpenned = 0;

        for (int i = 0; i < colliders.Count; ++i)
        {
            if (colliders[i].scoreToOpen < level)
                countOpenned++;
        }

        return countOpenned;
    }

    public void RebuildCollections(int level)
    {
        normalColliders.Clear();
        agressiveColliders.Clear();
        
        for (int i = 0; i < colliders.Count; ++i)
        {
            // Locked colliders are skipped. Callers pass the global level + 1, so at global level
            // 3 colliders with scoreToOpen 0 to 3 are kept.
            if (colliders[i].scoreToOpen >= level)
                continue;

            if (colliders[i].aggressive)
            {
                if (!agressiveColliders.ContainsKey(colliders[i].colliderType))
                    agressiveColliders.Add(colliders[i].colliderType, new List<AssetCollider>());

                agressiveColliders[colliders[i].colliderType].Add(colliders[i]);
            }
            else
            {
                if (!normalColliders.ContainsKey(colliders[i].colliderType))
                    normalColliders.Add(colliders[i].colliderType, new List<AssetCollider>());

                normalColliders[colliders[i].colliderType].Add(colliders[i]);
            }
        }
    }

    void Initialize()
    {
        // rank info
        int maxRank = 0;
        levelAssetsLookup.Clear();
        for (int i = 0; i < levelAssets.Count; ++i)
        {
            // A duplicate name makes Dictionary.Add throw, which leaves initialized false.
            levelAssetsLookup.Add(levelAssets[i].name, levelAssets[i]);
            if (levelAssets[i].terrain > maxRank)
                maxRank = levelAssets[i].terrain;
        }

        rankedLevels.Clear();
        rankTransitionLevels.Clear();
        // Covers every terrain from 0 to maxRank, so rankedLevels[rank] exists for each of them.
        // Assets with a negative terrain are never placed in a rank.
        for (int i = 0; i < maxRank + 1; ++i)
        {
            var listOfLevels = new List<AssetLevel>();
            rankedLevels.Add(listOfLevels);

            float total = 0f;
            for (int j = 0; j < levelAssets.Count; ++j)
            {
                if (levelAssets[j].terrain != i)
                    continue;

                // Assets with any other tag only appear in the name lookup.
                switch(levelAssets[j].tag)
                {
                    case "random":
                        listOfLevels.Add(levelAssets[j]);
                        total += levelAssets[j].weight;
                        break;

                    case "transition":
                        rankTransitionLevels.Add(levelAssets[j]);
                        break;
                }                
            }

            // normalize weights
            if (total == 0f)
                total = 1f;

            for (int j = 0; j < listOfLevels.Count; ++j)
            {
                // Example: weights 2 and 6 in one terrain give 0.25 and 0.75.
                listOfLevels[j].RankedNormalizedWeight = listOfLevels[j].weight / total;
            }
        }

        // A second normalization over all terrains together, independent of the per-terrain shares
        // above.
        float totalRandom = 0f;
        randomLevelAssets.Clear();
        for (int i = 0; i < levelAssets.Count; ++i)
        {
            if (levelAssets[i].tag != "random")
                continue;

            randomLevelAssets.Add(levelAssets[i]);
            totalRandom += levelAssets[i].weight;
        }

        // normalize weights
        if (totalRandom == 0f)
            totalRandom = 1f;

        for (int i = 0; i < randomLevelAssets.Count; ++i)
        {
            randomLevelAssets[i].NormalizedWeight = randomLevelAssets[i].weight / totalRandom;
        }

        Debug.LogFormat("Level assets lookup count {0}, random level assets count {1}", levelAssetsLookup.Count, randomLevelAssets.Count);

        // Unlocks colliders from the saved score. The +1 makes colliders whose scoreToOpen equals
        // the current global level available.
        RebuildCollections(PlayerController.GetGlobalLevel(Configuration.Score, false) + 1);

        initialized = true;
    }
}
