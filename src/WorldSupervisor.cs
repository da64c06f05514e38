/*
 * Builds and runs a procedurally generated world from child components and keeps global access to
 * it. InitializeWorldCreation fixes the random state from a persisted seed, collects the child
 * systems, and initializes the data, sector, structure and mob systems. It then creates the chunks
 * around the player, hands the first chunk to water, sets up the player and starts spawning a
 * frame later. Static helpers read the shared instance's config to convert world positions into
 * data-grid and texture coordinates.
 */
using Common.Managers;
using System.Collections;
using UnityEngine;
using WorldGenerator;

public class WorldSupervisor : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key holding the Random.State saved as JSON after the first seeding.
    /// </summary>
    private const string RANDOM_STATE_KEY = "random_init_state";
    private const string RANDOM_SEED_KEY = "random_init_seed";
    private static WorldSupervisor _supervisor = null;
    private static string _directory;
    public static ChunkDataProvider globalDataProvider;

    private StructureDataProvider _structureDataProvider;

    public string worldName = "Primordial";
    public WorldCreatorConfig worldConfig;
    private PlayerController _playerController;
    [HideInInspector]
    public ChunkCreator chunkCreator;
    [HideInInspector]
    public SectorKeeper sectorKeeper;
    [HideInInspector]
    public BiomMaterials biomMaterials;
    [HideInInspector]
    public StructureSupervisor structureSupervisor;
    [HideInInspector]
    public MobsSupervisor mobSupervisor;
    [HideInInspector]
    public WaterSolution waterSolution;

    private SunSupervisor _sunSupervisor;

    public static int seed
    {
        get
        {
            // A negative value means no seed is stored, because the fallback is -1.
            int seed = PlayerPrefs.GetInt(RANDOM_SEED_KEY, -1);
            if (seed < 0)
            {
                // The first read picks the seed and stores it, so later reads return the same
                // seed.
                seed = ReadSeedFromResources();
                PlayerPrefs.SetInt(RANDOM_SEED_KEY, seed);
            }

            return seed;
        }
    }

    private static int ReadSeedFromResources()
    {
        // Looks for a seed text asset in a folder named after the current game.
        var textAsset = Resources.Load<TextAsset>(string.Format("Data/SavedWorld/{0}/seed", Manager.Get<ConnectionInfoManager>().gameName));
        if (textAsset != null)
        {
            var seed = -1;
            if (int.TryParse(textAsset.text, out seed))
            {
                Debug.LogFormat("Read seed from resource: {0}", seed);
                return seed;
            }
        }

        // With no asset or an unparsable one, the seed comes from the clock's tick count.
        var newseed = Mathf.Abs((int)System.DateTime.Now.Ticks);
        Debug.LogFormat("Could not read seed from resource: {0}", newseed);
        return newseed;
    }

    public static WorldSupervisor instance
    {
        get
        {
            // Awake normally sets this field; the lookup covers access before Awake has run.
            if (_supervisor == null)
            {
                _supervisor = Object.FindObjectOfType<WorldSupervisor>();
            }
            return _supervisor;
        }
    }

    public static string directory
    {
        get
        {
            // Builds the same path that Awake stores, so callers get a value even before Awake
            // runs.
            return _directory.IsNullOrEmpty() ? string.Format("{0}/Data/SavedWorld/{1}/",
                                                Application.persistentDataPath,
                                                Manager.Get<ConnectionInfoManager>().gameName)
                                                : _directory;
        }
    }

    public StructureDataProvider structureDataProvider
    {
        get
        {
            // Created on first access. It uses structureSupervisor, so it should be read only
            // after GetChildComponents has filled that field.
            if (_structureDataProvider == null)
            {
                _structureDataProvider = GetStructureDataProvider();
            }

            return _structureDataProvider;
        }
    }

    public PlayerController playerController
    {
        get
        {
            if (_playerController == null)
            {
                _playerController = GetComponentInChildren<PlayerController>();
            }

            return _playerController;
        }
    }

    public SunSupervisor sunSupervisor
    {
        get
        {
            if (_sunSupervisor == null)
            {
                _sunSupervisor = FindObjectOfType<SunSupervisor>();
            }

            return _sunSupervisor;
        }
    }

    void Awake()
    {
        _supervisor = this;
        _directory = string.Format("{0}/Data/SavedWorld/{1}/",
                                    Application.persistentDataPath,
                                    Manager.Get<ConnectionInfoManager>().gameName);
    }

    /// <summary>
    /// Maps a world position to texture coordinates. For example, with sizeOfChunk 32, dataSize 16
    /// and sizeOfTexture 128, a rounded x of 10 is negated to -10, divided by 2 to -5, then shifted
    /// by 64 to 59.
    /// </summary>
    public Vector2i GetDataPosition(Vector3 position)
    {
        Vector2i posInChunks = Vector2i.RoundVec3(position);
        posInChunks.x = -posInChunks.x;
        posInChunks /= chunkCreator.worldConfig.sizeOfChunk / chunkCreator.worldConfig.dataSize;
        posInChunks += chunkCreator.worldConfig.sizeOfTexture / 2;
        return posInChunks;
    }

    public bool ForceAssetsRecolor()
    {
        return worldConfig.forceAssetsRecolor;
    }

    public void InitializeWorldCreation(WorldCreatorConfig worldConfig,
                                        SectorAsset sectorAsset,
                                        string worldName,
                                        Vector3? startPlayerPosition)
    {
        // A null config or an empty name keeps the values already set in the inspector.
        if (worldConfig != null)
        {
            this.worldConfig = worldConfig;
        }
        if (!string.IsNullOrEmpty(worldName))
        {
            this.worldName = worldName;
        }

        // Seeding comes first so that every later generation step draws from the same restored
        // random state.
        InitializeRandom();

        // Every Init call below uses the fields filled here, so this step must come before them.
        GetChildComponents();

        globalDataProvider.Init(GetInitProviderData());

        sectorKeeper.Init(sectorAsset, this.worldConfig.scaleY);

        structureSupervisor.Init();
        mobSupervisor.Init();

        // The followed object is set before chunkCreator.Init, so the first chunks are built
        // around the player.
        chunkCreator.followedObject = playerController.playerObject;

        var initialChunkDto = chunkCreator.Init(globalDataProvider, structureDataProvider, structureSupervisor, biomMaterials, sectorKeeper, this.worldConfig, GetMobDataProvider(), mobSupervisor);

        // Water needs the mesh creator and data of the first chunk, which exist only after
        // chunkCreator.Init returns.
        waterSolution.Init(initialChunkDto.meshCreator, initialChunkDto);
        TryToInitPlayerScripts(startPlayerPosition);

        StartCoroutine(StartGameplay());
    }

    private void InitializeRandom()
    {
        var rState = PlayerPrefs.GetString(RANDOM_STATE_KEY, string.Empty);
        // The state is stored only on the first run. Later runs restore that saved state instead
        // of reseeding.
        if (string.IsNullOrEmpty(rState))
        {
            Random.InitState(seed);
            PlayerPrefs.SetString(RANDOM_STATE_KEY, JsonUtility.ToJson(Random.state));
        }
        else
        {
            Random.state = JsonUtility.FromJson<Random.State>(rState);
        }
    }

    private IEnumerator StartGameplay()
    {
        // Uses real time, so a zero time scale does not stall the start. Chunk spawning begins
        // only after this short pause.
        yield return new WaitForSecondsRealtime(0.05f);
        
        chunkCreator.StartSpawning();

        // The notification is skipped when no SaveTransformManager is registered.
        if (Manager.Contains<SaveTransformManager>())
        {
            Manager.Get<SaveTransformManager>().OnGameplayStarted();
        }
    }

    void TryToInitPlayerScripts(Vector3? startingPosition)
    {
        // Without a start position, the controller keeps its existing default.
        if (startingPosition.HasValue)
        {
            playerController.defaultStartPosition = startingPosition.Value;
        }

        playerController.InitController(worldConfig.limitHeight);
        GameObject playerObject = GetPlayerObject();
        // With no player object, the biome checker and experience loading are skipped.
        if (playerObject == null)
        {
            return;
        }

        BiomChecker biomChecker = playerObject.GetComponent<BiomChecker>();
        if (biomChecker != null)
        {
            biomChecker.Init(sectorKeeper);
        }

        Manager.Get<ExperienceManager>().LoadAndUpdate();
    }

    public Vector3 GetPlayerPositionNormalized()
    {
        // Divides by the chunk-to-data ratio. With sizeOfChunk 32 and dataSize 16, a position of
        // (10, 4, 6) becomes (5, 2, 3).
        return GetPlayerPosition() / GetDataSizeDifference();
    }

    public Vector3 GetStartPositionNormalized()
    {
        return playerController.defaultStartPosition / GetDataSizeDifference();
    }

    public Vector3 GetPlayerPosition()
    {
        return playerController.playerObject.gameObject.transform.position;
    }

    public GameObject GetPlayerObject()
    {
        return playerController.playerObject.gameObject;
    }

    public PlayerController GetPlayerScript()
    {
        return playerController;
    }

    StructureDataProvider GetStructureDataProvider()
    {
        GridRandomStructureProvider gridRandomStructureProvider = new GridRandomStructureProvider();
        // The grid resolution is fixed here; only the per-type probabilities come from the config.
        gridRandomStructureProvider.resolution = 8;
        gridRandomStructureProvider.probability = worldConfig.probabilityByType;
        gridRandomStructureProvider.Init(new StructureDataKeeper(), structureSupervisor);
        return gridRandomStructureProvider;
    }

    Mobs.MobDataProvider GetMobDataProvider()
    {
        Mobs.RandomMobData mobData = new Mobs.RandomMobData();
        mobData.randMin = chunkCreator.worldConfig.randomMobsMin;
        mobData.randMax = chunkCreator.worldConfig.randomMobsMax;
        mobData.Init(new Mobs.MobDataKeeper(), mobSupervisor);
        return mobData;
    }

    void GetChildComponents()
    {
        // The static field is overwritten on each initialization, so it always points at the
        // latest supervisor's provider.
        globalDataProvider = GetComponentInChildren<ChunkDataProvider>();
        sectorKeeper = GetComponentInChildren<SectorKeeper>();
        chunkCreator = GetComponentInChildren<ChunkCreator>();
        biomMaterials = GetComponentInChildren<BiomMaterials>();
        structureSupervisor = GetComponentInChildren<StructureSupervisor>();
        mobSupervisor = GetComponentInChildren<MobsSupervisor>();
        waterSolution = GetComponentInChildren<WaterSolution>();
    }

    InitializationProviderData GetInitProviderData()
    {
        return new SectorDataInitialization(chunkCreator.worldConfig.dataSize,
                                                        sectorKeeper);
    }

    public TeleportInfo GetTeleportationToBase()
    {
        // Teleporting to base returns the player to the default start position and rotation.
        return new TeleportInfo(playerController.defaultStartPosition, playerController.defaultRot);
    }

    public static Vector2i GetPlayerGridPosition()
    {
        var playerPos = WorldSupervisor.instance.GetPlayerPosition();
        return GetGridPosition(playerPos);
    }

    public static float GetDataSizeDifference()
    {
        return (float)WorldSupervisor.instance.worldConfig.sizeOfChunk / (float)WorldSupervisor.instance.worldConfig.dataSize;
    }

    public static Vector2i GetTextureSize()
    {
        return new Vector2i(WorldSupervisor.instance.worldConfig.sizeOfTexture, WorldSupervisor.instance.worldConfig.sizeOfTexture);
    }

    public static Vector2i GetGridPosition(Vector3 input)
    {
        // Finds the chunk that holds the position, takes that chunk's origin on the grid, and adds
        // the rounded cell offset inside the chunk.
        var chunkIndex = ChunkIndex.GetFromPosition(input, WorldSupervisor.instance.worldConfig.sizeOfChunk);
        var gridPosition = chunkIndex.GetGridPosition(WorldSupervisor.instance.worldConfig.sizeOfChunk);
        var positionInChunk = chunkIndex.RealPositionToGridRound(input, WorldSupervisor.instance.worldConfig.sizeOfChunk, WorldSupervisor.instance.worldConfig.dataSize);
        return gridPosition + positionInChunk;
    }
}
