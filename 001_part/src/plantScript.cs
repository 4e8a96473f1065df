/*
 * Grows a procedural plant made of a stem line, side branches, leaves, flowers and scattered
 * background plants. NewStem builds a fresh stem and picks leaf, flower and colour mods, either
 * from the free-play screen or from the mods unlocked at the save slot's player level. GrowthSpurt
 * adds seconds to a growth budget, and FixedUpdate spends that budget, extending the stem toward
 * the sun and growing each branch on a shared time beat. KillPlant destroys the grown geometry,
 * and when cheap plants are cleared too, it starts a new stem through NewStem. Start must run
 * first so that the puppeteer reference and the look-target object exist.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class plantScript : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Sets the defaults. With resolution 1, a new line point is started once per second of growth;
    /// lastPointTime starts at -10 but NewStem resets it to 0.
    /// </summary>
    public plantScript()
    {
        branches = new UnityScript.Lang.Array();
        branchesDirection = new UnityScript.Lang.Array();
        branchesLength = new UnityScript.Lang.Array();
        branchesNextLeaf = new UnityScript.Lang.Array();
        resolution = 1f;
        lastPointTime = -10f;
        growthPerSecond = 0.1f;
        branchGrowthPerSecond = 0.1f;
        stemDrift = 1f;
        branchDrift = 1f;
        branchVariation = 90f;
        branchSpawnMin = 0.5f;
        branchSpawnMax = 3f;
        minBranchLength = 4;
        maxBranchLength = 15;
        leaves = new UnityScript.Lang.Array();
        leafScaleMin = 0.1f;
        leafScaleMax = 0.5f;
        leafSpawnGapMin = 0.1f;
        leafSpawnGapMax = 0.5f;
        lifeDuration = 10f;
        cheapPlants = new UnityScript.Lang.Array();
    }

    public UnityEngine.GameObject leafPrefab;
    public UnityEngine.GameObject flowerPrefab;
    public UnityScript.Lang.Array leaves;
    public UnityEngine.Texture lineTex;
    public float growthDuration;
    public float growthSpurtLeft;
    public UnityEngine.GameObject puppeteerObject;
    private puppeteer puppeteerScript;
    public surfaceScript surfaceScriptRemote;
    public UnityEngine.GameObject freePlayObject;
    public UnityEngine.GameObject leafColourObject;
    public UnityEngine.GameObject stemColourObject;
    public UnityEngine.GameObject leafShapeObject;
    public UnityEngine.GameObject flowerShapeObject;
    public UnityEngine.GameObject flowerColourObject;
    public UnityEngine.Material stemMaterial;
    public UnityEngine.Vector2 cheapPlantDist;
    public UnityEngine.GameObject cheapPlantPrefab;
    public UnityScript.Lang.Array cheapPlants;
    private float timeOfLastCheapPlant;
    public float cheapPlantGap;
    public UnityEngine.Vector2 cheapPlantGaps;
    public AudioController audioControllerScript;
    /// <summary>
    /// Four parallel arrays with one entry per branch: the line, its Vector3 direction, its int
    /// target point count and its float next leaf time. They are pushed together when a branch
    /// spawns and replaced together in KillPlant, so an index refers to the same branch in all
    /// four.
    /// </summary>
    private UnityScript.Lang.Array branches;
    private UnityScript.Lang.Array branchesDirection;
    private UnityScript.Lang.Array branchesLength;
    private UnityScript.Lang.Array branchesNextLeaf;
    private Vectrosity.VectorLine stem;
    public float resolution;
    private float lastPointTime;
    private UnityEngine.Vector3 currentGrowthDirection;
    public float growthPerSecond;
    public float branchGrowthPerSecond;
    public float stemDrift;
    public float branchDrift;
    public float branchVariation;
    public float branchSpawnMin;
    public float branchSpawnMax;
    private float nextBranchTime;
    public UnityEngine.Transform sunTransform;
    public int minBranchLength;
    public int maxBranchLength;
    /// <summary>
    /// A scene object used only as a LookAt target, placed one unit along a wanted direction before
    /// each LookAt call.
    /// </summary>
    private UnityEngine.GameObject lookTowards;
    public float leafScaleMin;
    public float leafScaleMax;
    public float leafSpawnGapMin;
    public float leafSpawnGapMax;
    public float lifeDuration;
    public bool isDebug;
    /// <summary>
    /// Caches the puppeteer before NewStem(false), because the non-free-play path of NewStem reads
    /// its save slot and mod list.
    /// </summary>
    public virtual void Start()
    {
        puppeteerScript = (puppeteer)puppeteerObject.GetComponent(typeof(puppeteer));
        lookTowards = new UnityEngine.GameObject();
        lookTowards.name = "lookTowards";
        NewStem(false);
    }

    /// <summary>
    /// Adds seconds to the growth budget that FixedUpdate counts down, so spurts stack. For
    /// example, a remaining 0.5 plus a new 2 gives 2.5 seconds of growth.
    /// </summary>
    public virtual void GrowthSpurt(float growthSpurtDuration)
    {
        int effectIndex = 0;
        // A null effects array counts as zero, so the loop simply plays nothing.
        int effectCount = ((surfaceScriptRemote.plantrEffects != null) ? surfaceScriptRemote.plantrEffects.Length : 0);
        for (; effectIndex < effectCount; ++effectIndex)
        {
            surfaceScriptRemote.plantrEffects[effectIndex].GetComponent<UnityEngine.ParticleSystem>().Play();
        }
        if (isDebug)
        {
            // Debug mode grants 1000 seconds, which is enough to run the plant past any normal
            // lifeDuration.
            growthSpurtLeft += 1000;
        }
        else
        {
            growthSpurtLeft += growthSpurtDuration;
        }
        AudioController.Play("Gameplay_AirRelease", new UnityEngine.Vector3(0, 0, 2), audioControllerScript.transform);
    }

    /// <summary>
    /// Destroys leaves, branches and the stem, then resets the per-branch arrays together so that
    /// their indices stay aligned.
    /// </summary>
    public virtual void KillPlant(bool isFreePlay, bool shouldKillCheapPlantsToo)
    {
        int leafIndex = 0;
        int leafCount = leaves.length;
        for (; leafIndex < leafCount; ++leafIndex)
        {
            UnityEngine.Object.Destroy((UnityEngine.Object)leaves[leafIndex]);
        }
        leaves = new UnityScript.Lang.Array();
        int branchIndex = 0;
        int branchCount = branches.length;
        for (; branchIndex < branchCount; ++branchIndex)
        {
            Vectrosity.VectorLine toBeKilled = (Vectrosity.VectorLine)branches[branchIndex];
            // Vectrosity's Destroy takes the line by ref, so a local copy is passed; the array is
            // replaced just after.
            Vectrosity.VectorLine.Destroy(ref toBeKilled);
        }
        branches = new UnityScript.Lang.Array();
        branchesNextLeaf = new UnityScript.Lang.Array();
        branchesDirection = new UnityScript.Lang.Array();
        branchesLength = new UnityScript.Lang.Array();
        Vectrosity.VectorLine.Destroy(ref stem);
        if (shouldKillCheapPlantsToo)
        {
            int cheapPlantIndex = 0;
            int cheapPlantCount = cheapPlants.length;
            for (; cheapPlantIndex < cheapPlantCount; ++cheapPlantIndex)
            {
                UnityEngine.Object.Destroy((UnityEngine.Object)cheapPlants[cheapPlantIndex]);
            }
            cheapPlants = new UnityScript.Lang.Array();
            // Only this path builds a new stem. When cheap plants are kept, no new stem is built
            // here, and the existing cheap plants are instead swung to a random angle around the
            // world Y axis.
            NewStem(isFreePlay);
        }
        else
        {
            int cheapPlantIndex = 0;
            int cheapPlantCount = cheapPlants.length;
            for (; cheapPlantIndex < cheapPlantCount; ++cheapPlantIndex)
            {
                UnityEngine.GameObject cheapPlant = (UnityEngine.GameObject)cheapPlants[cheapPlantIndex];
                cheapPlant.transform.RotateAround(UnityEngine.Vector3.zero, UnityEngine.Vector3.up, UnityEngine.Random.Range(0, 360));
            }
        }
    }

    public virtual void NewStem(bool isFreePlay)
    {
        // Every stem starts at (0,0,3), which is the same point the cheap plants are offset to in
        // FixedUpdate.
        transform.position = new UnityEngine.Vector3(0, 0, 3);
        if (isFreePlay)
        {
            leafColourObject = ((freePlayScreen)freePlayObject.GetComponent(typeof(freePlayScreen))).leafColour;
            stemColourObject = ((freePlayScreen)freePlayObject.GetComponent(typeof(freePlayScreen))).stemColour;
            leafShapeObject = ((freePlayScreen)freePlayObject.GetComponent(typeof(freePlayScreen))).leafShape;
            flowerShapeObject = ((freePlayScreen)freePlayObject.GetComponent(typeof(freePlayScreen))).flowerShape;
            flowerColourObject = ((freePlayScreen)freePlayObject.GetComponent(typeof(freePlayScreen))).flowerColour;
        }
        else
        {
            // The level stays 0 when the slot has no saved player name, so only mods with unlockAt
            // of 0 or less qualify.
            var currentPlayerLevel = 0;
            if (ES2.Exists("playerName" + puppeteerScript.currentSaveData))
                currentPlayerLevel = ES2.Load<int>("playerLevel" + puppeteerScript.currentSaveData);
            var availableModLeafShape = new UnityScript.Lang.Array();
            var availableModLeafColour = new UnityScript.Lang.Array();
            var availableModStemColour = new UnityScript.Lang.Array();
            var availableModFlowerShape = new UnityScript.Lang.Array();
            var availableModFlowerColour = new UnityScript.Lang.Array();
            int modIndex = 0;
            int modCount = ((puppeteerScript.modObjects != null) ? puppeteerScript.modObjects.Length : 0);
            for (; modIndex < modCount; ++modIndex)
            {
                // A mod counts as unlocked when unlockAt is at or below the player level. A single
                // mod can set several flags and then lands in several lists.
                if (((modItem)puppeteerScript.modObjects[modIndex].GetComponent(typeof(modItem))).unlockAt <= currentPlayerLevel)
                {
                    if (((modItem)puppeteerScript.modObjects[modIndex].GetComponent(typeof(modItem))).leafColourMod)
                        availableModLeafColour.Push(puppeteerScript.modObjects[modIndex]);
                    if (((modItem)puppeteerScript.modObjects[modIndex].GetComponent(typeof(modItem))).leafShapeMod)
                        availableModLeafShape.Push(puppeteerScript.modObjects[modIndex]);
                    if (((modItem)puppeteerScript.modObjects[modIndex].GetComponent(typeof(modItem))).flowerColourMod)
                        availableModFlowerColour.Push(puppeteerScript.modObjects[modIndex]);
                    if (((modItem)puppeteerScript.modObjects[modIndex].GetComponent(typeof(modItem))).flowerShapeMod)
                        availableModFlowerShape.Push(puppeteerScript.modObjects[modIndex]);
                    if (((modItem)puppeteerScript.modObjects[modIndex].GetComponent(typeof(modItem))).stemColourMod)
                        availableModStemColour.Push(puppeteerScript.modObjects[modIndex]);
                }
            }
            int colourIndex = UnityEngine.Random.Range(0, availableModLeafColour.length);
            leafColourObject = (UnityEngine.GameObject)availableModLeafColour[colourIndex];
            // The stem colour reuses the index drawn for the leaf colour, so the two lists are
            // paired by position.
            stemColourObject = (UnityEngine.GameObject)availableModStemColour[colourIndex];
            leafShapeObject = (UnityEngine.GameObject)availableModLeafShape[UnityEngine.Random.Range(0, availableModLeafShape.length)];
            flowerShapeObject = (UnityEngine.GameObject)availableModFlowerShape[UnityEngine.Random.Range(0, availableModFlowerShape.length)];
            flowerColourObject = (UnityEngine.GameObject)availableModFlowerColour[UnityEngine.Random.Range(0, availableModFlowerColour.length)];
        }
        leafPrefab = ((modItem)leafShapeObject.GetComponent(typeof(modItem))).leafObject;
        flowerPrefab = ((modItem)flowerShapeObject.GetComponent(typeof(modItem))).leafObject;
        // Writing sharedMaterial changes the prefab's material asset, so every renderer using that
        // material takes the new colour, including leaves already spawned.
        leafPrefab.GetComponent<UnityEngine.Renderer>().sharedMaterial.color = ((modItem)leafColourObject.GetComponent(typeof(modItem))).colour;
        flowerPrefab.GetComponent<UnityEngine.Renderer>().sharedMaterial.color = ((modItem)flowerColourObject.GetComponent(typeof(modItem))).colour;
        // Two equal points: the first is the fixed base and the second is the moving tip that
        // FixedUpdate pushes forward.
        var startingSegs = new System.Collections.Generic.List<UnityEngine.Vector3>
        {
            transform.position,
            transform.position
        };
        stem = new Vectrosity.VectorLine("Stem", startingSegs, lineTex, 20.0f, Vectrosity.LineType.Continuous, Vectrosity.Joins.Weld);
        stem.material = stemMaterial;
        stem.AddNormals();
        stem.color = ((modItem)stemColourObject.GetComponent(typeof(modItem))).colour;
        // The new stem starts out growing straight up.
        currentGrowthDirection = new UnityEngine.Vector3(0, 1, 0);
        nextBranchTime = UnityEngine.Random.Range(branchSpawnMin, branchSpawnMax);
        cheapPlantGap = UnityEngine.Random.Range(cheapPlantGaps.x, cheapPlantGaps.y);
        timeOfLastCheapPlant = 0;
        growthDuration = 0;
        growthSpurtLeft = 0;
        lastPointTime = 0;
        transform.rotation = UnityEngine.Quaternion.identity;
        // Rotating 270 degrees about X turns the transform's forward axis to +Y. This matches
        // currentGrowthDirection, which RotateTowards later starts from.
        transform.Rotate(270, 0, 0);
    }

    public virtual void FixedUpdate()
    {
        // Growth runs only while budget remains; deltaTime inside FixedUpdate is the fixed step
        // length.
        if (growthSpurtLeft > 0)
        {
            AudioController.Play("Gameplay_PlantGrow", new UnityEngine.Vector3(0, 0, 2), audioControllerScript.transform);
            growthSpurtLeft -= UnityEngine.Time.deltaTime;
            growthDuration += UnityEngine.Time.deltaTime;
            // Cheap plants appear only between a quarter of lifeDuration and its end, and no
            // sooner than cheapPlantGap after the last one. With lifeDuration 10, that window is
            // 2.5 to 10 seconds of growth.
            if (growthDuration > lifeDuration / 4 && growthDuration < lifeDuration && growthDuration > timeOfLastCheapPlant + cheapPlantGap)
            {
                timeOfLastCheapPlant = growthDuration;
                cheapPlantGap = UnityEngine.Random.Range(cheapPlantGaps.x, cheapPlantGaps.y);
                // The plant is placed at a random distance along Z, swung around the origin's Y
                // axis and then shifted 3 along Z. This puts it on a ring centred on the stem base
                // at (0,0,3).
                var newCheapPlant = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(cheapPlantPrefab, new UnityEngine.Vector3(0, 0, UnityEngine.Random.Range(cheapPlantDist.x, cheapPlantDist.y)), UnityEngine.Quaternion.identity);
                newCheapPlant.transform.RotateAround(UnityEngine.Vector3.zero, UnityEngine.Vector3.up, UnityEngine.Random.Range(0, 360));
                newCheapPlant.transform.position = newCheapPlant.transform.position + new UnityEngine.Vector3(0, 0, 3);
                AudioController.Play("Gameplay_OuterPlantsGrow", newCheapPlant.transform.position, audioControllerScript.transform);
                cheapPlants.Push(newCheapPlant);
                ((cheapPlantScript)newCheapPlant.GetComponent(typeof(cheapPlantScript))).realPlant = this.gameObject;
            }
            int branchIndex = 0;
            int branchCount = branches.length;
            for (; branchIndex < branchCount; ++branchIndex)
            {
                Vectrosity.VectorLine currentBranch = (Vectrosity.VectorLine)branches[branchIndex];
                UnityEngine.Vector3 currentDir = (UnityEngine.Vector3)branchesDirection[branchIndex];
                // Branch lengths are stored as ints from Random.Range's int overload, so they are
                // converted here. The target is a point count: with 4 and 15, it falls between 4
                // and 14, because the int maximum is exclusive.
                float currentLength = System.Convert.ToSingle(branchesLength[branchIndex]);
                float currentLeaf = (float)branchesNextLeaf[branchIndex];
                // A branch stops once its point count reaches its target. New branches start with
                // 2 points.
                if (!(currentBranch.points3.Count >= currentLength))
                {
                    // The branches share the stem's lastPointTime, so they add points on the same
                    // beat. That timer is updated after this loop, by the stem block while it grows.
                    if (growthDuration >= lastPointTime + resolution)
                    {
                        // On each beat the branch direction drifts by up to branchDrift degrees on
                        // each axis. Adding a copy of the tip then freezes the old tip and starts
                        // a new segment.
                        currentDir = UnityEngine.Quaternion.Euler(UnityEngine.Random.Range(-branchDrift, branchDrift), UnityEngine.Random.Range(-branchDrift, branchDrift), UnityEngine.Random.Range(-branchDrift, branchDrift)) * currentDir;
                        branchesDirection[branchIndex] = currentDir;
                        currentBranch.points3.Add(currentBranch.points3[currentBranch.points3.Count - 1]);
                    }
                    else
                    {
                        // Between beats the tip moves along the branch direction at
                        // branchGrowthPerSecond. At 0.1 per second with resolution 1, each segment
                        // ends up about 0.1 long.
                        currentBranch.points3[currentBranch.points3.Count - 1] = currentBranch.points3[currentBranch.points3.Count - 1] + currentDir * UnityEngine.Time.deltaTime * branchGrowthPerSecond;
                    }
                    if (growthDuration >= currentLeaf)
                    {
                        // Before half of lifeDuration a branch sprouts leaves; after that it
                        // sprouts flowers with doubled gaps. With lifeDuration 10 and gaps 0.1 to
                        // 0.5, leaves come until 5 seconds and then flowers every 0.2 to 1 second.
                        if (growthDuration < lifeDuration / 2)
                        {
                            branchesNextLeaf[branchIndex] = growthDuration + UnityEngine.Random.Range(leafSpawnGapMin, leafSpawnGapMax);
                            var newLeaf = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(leafPrefab, currentBranch.points3[currentBranch.points3.Count - 1], UnityEngine.Quaternion.identity);
                            newLeaf.transform.rotation = UnityEngine.Quaternion.Euler(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360));
                            float leafScale = UnityEngine.Random.Range(leafScaleMin, leafScaleMax);
                            newLeaf.transform.localScale = new UnityEngine.Vector3(leafScale, leafScale, leafScale);
                            // The leaf grows in from zero scale to its chosen size over one
                            // second.
                            iTween.ScaleFrom(newLeaf, new UnityEngine.Vector3(0, 0, 0), 1);
                            leaves.Push(newLeaf);
                        }
                        else
                        {
                            branchesNextLeaf[branchIndex] = growthDuration + UnityEngine.Random.Range(leafSpawnGapMin * 2, leafSpawnGapMax * 2);
                            var newFlower = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(flowerPrefab, currentBranch.points3[currentBranch.points3.Count - 1], UnityEngine.Quaternion.identity);
                            // The look target sits one unit along the branch direction from the
                            // flower, so LookAt points the flower along its branch before a random
                            // roll about that axis.
                            lookTowards.transform.localPosition = currentDir + newFlower.transform.localPosition;
                            newFlower.transform.LookAt(lookTowards.transform);
                            newFlower.transform.Rotate(new UnityEngine.Vector3(0, 0, UnityEngine.Random.Range(0, 360)));
                            float flowerScale = UnityEngine.Random.Range(leafScaleMin, leafScaleMax);
                            newFlower.transform.localScale = new UnityEngine.Vector3(flowerScale, flowerScale, flowerScale);
                            iTween.ScaleFrom(newFlower, new UnityEngine.Vector3(0, 0, 0), 1);
                            leaves.Push(newFlower);
                        }
                    }
                    currentBranch.Draw3D();
                }
            }

            // The stem grows only until lifeDuration, while branches keep extending until they
            // reach their own lengths.
            if (growthDuration < lifeDuration)
            {
                if (growthDuration >= lastPointTime + resolution)
                {
                    // On a beat the transform moves to the current tip, turns up to 0.05 radians
                    // toward a point far along the sun's position, and drifts by up to stemDrift
                    // degrees. The new point added at the transform's position then becomes the
                    // next moving tip.
                    transform.position = stem.points3[stem.points3.Count - 1];
                    lastPointTime = growthDuration;
                    currentGrowthDirection = UnityEngine.Vector3.RotateTowards(transform.forward, sunTransform.position * 100000 - stem.points3[stem.points3.Count - 1], 0.05f, 0);
                    currentGrowthDirection = UnityEngine.Quaternion.Euler(UnityEngine.Random.Range(-stemDrift, stemDrift), UnityEngine.Random.Range(-stemDrift, stemDrift), UnityEngine.Random.Range(-stemDrift, stemDrift)) * currentGrowthDirection;
                    lookTowards.transform.position = currentGrowthDirection + transform.position;
                    transform.LookAt(lookTowards.transform);
                    stem.points3.Add(transform.position);
                }
                else
                {
                    // Between beats the stem tip advances at growthPerSecond, and the transform
                    // follows it so that later branches start from the tip.
                    stem.points3[stem.points3.Count - 1] = stem.points3[stem.points3.Count - 1] + currentGrowthDirection * UnityEngine.Time.deltaTime * growthPerSecond;
                    transform.position = stem.points3[stem.points3.Count - 1];
                }
                // Branches spawn at random intervals, for example every 0.5 to 3 seconds of
                // growth, each starting as two equal points at the current stem tip.
                if (growthDuration > nextBranchTime)
                {
                    nextBranchTime = growthDuration + UnityEngine.Random.Range(branchSpawnMin, branchSpawnMax);
                    var startingSegs = new System.Collections.Generic.List<UnityEngine.Vector3>
                    {
                        stem.points3[stem.points3.Count - 1],
                        stem.points3[stem.points3.Count - 1]
                    };
                    var newBranch = new Vectrosity.VectorLine("Stem", startingSegs, lineTex, 10.0f, Vectrosity.LineType.Continuous, Vectrosity.Joins.Weld);
                    newBranch.material = stemMaterial;
                    newBranch.AddNormals();
                    newBranch.color = stem.color;
                    branches.Push(newBranch);
                    // The branch leaves the stem's direction by up to branchVariation degrees on
                    // each axis, up to 90 by default.
                    UnityEngine.Vector3 randomBranchDir = UnityEngine.Quaternion.Euler(UnityEngine.Random.Range(-branchVariation, branchVariation), UnityEngine.Random.Range(-branchVariation, branchVariation), UnityEngine.Random.Range(-branchVariation, branchVariation)) * currentGrowthDirection;
                    branchesDirection.Push(randomBranchDir);
                    branchesNextLeaf.Push(growthDuration + UnityEngine.Random.Range(leafSpawnGapMin, leafSpawnGapMax));
                    // This push keeps the fourth parallel array in step with the three pushes
                    // above.
                    branchesLength.Push(UnityEngine.Random.Range(minBranchLength, maxBranchLength));
                }
                stem.Draw3D();
            }
            else if (growthDuration >= lastPointTime + resolution)
            {
                // Once the stem has stopped, the beat timer still advances so that branches keep
                // adding points on schedule.
                lastPointTime = growthDuration;
            }
        }
        else
        {
            // When the budget runs out, the looping grow sound started above is stopped.
            AudioController.Stop("Gameplay_PlantGrow");
        }
    }

    public virtual void Main()
    {
    }
}
