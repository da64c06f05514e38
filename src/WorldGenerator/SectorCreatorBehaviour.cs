/*
 * Editor component that turns inspector settings into a SectorConfig, runs SectorGenerator on it,
 * and either shows the result as a sprite or saves it as an asset. GeneratePreview and Save both
 * build a fresh config through CreateSectorConfig. That method picks the points generator and land
 * assigner from the two enums and fixes the chain of map assigners. Save renders one sector twice,
 * as the WORLD image and as the HEIGHT_MAP image, and hands both to SectorAssetFiles together with
 * the seeds.
 */
using System;
using UnityEngine;
using WorldGenerator.LandAssigners;
using WorldGenerator.MapAssigners;
using WorldGenerator.PointsGenerators;


namespace WorldGenerator
{
    /// <summary>
    /// Settings handed to SectorGenerator. The defaults only matter for fields the object
    /// initializer leaves unset, and CreateSectorConfig sets nearly all of them.
    /// </summary>
    public class SectorConfig
    {
        public int width = 64;
        public int height = 64;
        public int minDistanceBetweenBiomes = 10;
        public PointsGenerator pointsGenerator = new HaltonSequencePointsGenerator();
        public int pointsRelaxationIterations = 1;

        public LandAssigner landAssigner = new IslandSineWavesLandAssigner();
        public float normalizedWaterHeight = 0.3f;

        public MapAssigner[] biomesAssigners;

        /// <summary>
        /// Every new SectorConfig draws fresh seeds from Unity's global random state unless its
        /// initializer overrides them, as CreateSectorConfig does with the inspector seeds.
        /// </summary>
        public int landSeed = UnityEngine.Random.Range(0, int.MaxValue);
        public int detailsSeed = UnityEngine.Random.Range(0, int.MaxValue);

        public PixelColorsProvider biomesProvider = new PixelColorsProvider();
    }
    
    [RequireComponent(typeof(SpriteRenderer))]
    public class SectorCreatorBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Selects the generator CreatePointsGenerator builds. An undefined value falls to RANDOM.
        /// </summary>
        public enum PointsGeneratorType
        {
            GRID, HEX, HALTON, RANDOM
        }
        
        /// <summary>
        /// Selects the assigner CreateLandAssigner builds. An undefined value falls to sine waves.
        /// </summary>
        public enum LandAssignerType
        {
            SINE_WAVES, NOISE_WAVES
        }
        
        
        /// <summary>
        /// Folder and file name that Save passes to SectorAssetFiles.Save.
        /// </summary>
        public string pathToSave = "Resources/";
        public string fileName = string.Empty;
        public int landSeed;
        public int detailsSeed;

        [Header("Points Generation")] 
        public PointsGeneratorType pointsGeneratorType;

        public LandAssignerType landAssignerType;
        
        public int width = 1024;
        public int height = 1024;
        /// <summary>
        /// GRID uses both xCells and yCells, while HEX reads only xCells and builds xCells-1 rows
        /// itself.
        /// </summary>
        public int xCells = 100;
        public int yCells = 100;
        /// <summary>
        /// Site count for the HALTON and RANDOM generators only.
        /// </summary>
        public int howManyBiomes = 100;
        public int minDistanceBetweenBiomes = 10;
        public int relaxationIterations = 1;

        [Header("Assigning Land")] 
        public float oceanNormalizedHeight = 0.3f;

        public IslandSineWavesLandAssignerConfig sineWavesConfig;
        public IslandNoiseWavesLandAssignerConfig noiseWavesConfig;

        [Header("Other Assigners")] 
        public RiversBasedOnDownslopesMapAssignerConfig riversConfig;
        public MoistureByWaterDistanceMapAssignerConfig moistureConfig;
        public WhittakerBiomesMapAssigerConfig whittakerConfig;

        [Header("Optional redistribution")]
        public AnimationCurve elevationRedistribution = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        
        public AnimationCurve moistureRedistribution = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
               

        [Header("Editor Preview")] 
        public SectorDrawer.RenderMode renderMode;


        /// <summary>
        /// Writes the new seeds into the inspector fields before previewing, so a later Save
        /// regenerates the same map from them.
        /// </summary>
        public void GenerateRandomSeedPreview()
        {
            landSeed = UnityEngine.Random.Range(0, Int32.MaxValue);
            detailsSeed = UnityEngine.Random.Range(0, Int32.MaxValue);
            GeneratePreview();
        }


        /// <summary>
        /// Generates a new sector on every call and replaces the sprite. Vector2.one / 2 puts the
        /// sprite's pivot at its center.
        /// </summary>
        public void GeneratePreview()
        {
            Sector sector = GenerateSector();
            Debug.Log($"Sector: polygons {sector.polygons.Length} corners {sector.corners.Length} edges {sector.edges.Length}");
            Texture2D texture = GenerateTexture(sector, renderMode);

            GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one / 2.0f);
        }

        private Sector GenerateSector()
        {
            SectorConfig sectorConfig = CreateSectorConfig();
       
            SectorGenerator generator = new SectorGenerator(sectorConfig);
            return generator.GenerateSector();
        }

        /// <summary>
        /// Draws at the inspector width and height, the same size CreateSectorConfig gives the
        /// generator, so sector coordinates map one to one onto pixels.
        /// </summary>
        private Texture2D GenerateTexture(Sector sector, SectorDrawer.RenderMode renderMode)
        {
            SectorDrawerConfig config = new SectorDrawerConfig
            {
                renderMode = renderMode,
                biomesProvider = GetBiomesProvider(),
                width = width,
                height = height
            };
            SectorDrawer drawer = new SectorDrawer(sector, config);
            return drawer.Draw();
        }

        private PixelColorsProvider GetBiomesProvider()
        {
            return new PixelColorsProvider();
        }


        /// <summary>
        /// Assigners are listed in the order SectorGenerator receives them: elevation, its
        /// redistribution, downslopes, rivers, moisture, its redistribution, biomes, water-edge
        /// elevation and lakes. The two lambdas read the curve fields each time they are called, so
        /// they always use whatever curve is assigned at that moment.
        /// </summary>
        private SectorConfig CreateSectorConfig()
        {
         

            SectorConfig sectorConfig = new SectorConfig
            {
                width = width,
                height = height,
                minDistanceBetweenBiomes = minDistanceBetweenBiomes,
                pointsRelaxationIterations = relaxationIterations,
                biomesProvider = GetBiomesProvider(),
                pointsGenerator = CreatePointsGenerator(),
                normalizedWaterHeight = oceanNormalizedHeight,
                landAssigner = CreateLandAssigner(),
                biomesAssigners = new MapAssigner[]
                {
                    new ElevationByDistanceMapAssigner(), 

                    new ElevationRedistributionMapAssigner
                    {
                        elevationRedistribution = (value) => elevationRedistribution.Evaluate(value)
                    },
                    new CornerDownslopesAssigner(),
                    new RiversBasedOnDownslopesMapAssigner
                    {
                        config = riversConfig
                    },
                    new MoistureByWaterDistanceMapAssigner
                    {
                        config = moistureConfig
                    },
                    new MoistureRedistributionMapAssigner
                    {
                        moistureRedistribution = (value) => moistureRedistribution.Evaluate(value)
                    },
                    new WhittakerBiomesMapAssigner(),
                    new AssureWaterEdgesElevationMapAssigner(),
                    new LakesFinderAssigner()
                },
                landSeed = landSeed,
                detailsSeed = detailsSeed
            };
            return sectorConfig;
        }

        /// <summary>
        /// Copies over only the inspector fields each generator reads. GRID ignores howManyBiomes,
        /// and HEX ignores both yCells and howManyBiomes.
        /// </summary>
        private PointsGenerator CreatePointsGenerator()
        {
            switch (pointsGeneratorType)
            {
                case PointsGeneratorType.GRID:
                    return new GridPointsGenerator
                    {
                        xCells = xCells,
                        yCells = yCells
                    };
                case PointsGeneratorType.HEX:
                    return new HexPointsGenerator
                    {
                        xCells = xCells
                    };
                case PointsGeneratorType.HALTON:
                    return new HaltonSequencePointsGenerator
                    {
                        howManyPoints = howManyBiomes
                    };
                case PointsGeneratorType.RANDOM:
                // Undefined enum values land here too and get a random generator.
                default:
                    return new RandomPointsGenerator
                    {
                        howManyPoints = howManyBiomes
                    };
            }
        }
        
        private LandAssigner CreateLandAssigner()
        {
            switch (landAssignerType)
            {
                case LandAssignerType.SINE_WAVES:
                // SINE_WAVES and any undefined value share this branch, so a config reaches the
                // generator even if the enum holds an unexpected value.
                default:
                    
                    return new IslandSineWavesLandAssigner
                    {
                        config = sineWavesConfig, 
                    };
                case LandAssignerType.NOISE_WAVES:
                    
                    return new IslandNoiseWavesLandAssigner
                    {
                        config = noiseWavesConfig, 
                    };
           }

        }

        /// <summary>
        /// Generates the sector once and draws it twice, so the WORLD image and the HEIGHT_MAP
        /// image describe the same map. The inspector seeds are stored alongside them.
        /// </summary>
        public void Save()
        {
            Sector sector = GenerateSector();
            SectorAsset asset = SectorAssetFiles.Create(sector, GenerateTexture(sector, SectorDrawer.RenderMode.WORLD),
                GenerateTexture(sector, SectorDrawer.RenderMode.HEIGHT_MAP), landSeed, detailsSeed);
            SectorAssetFiles.Save(asset, pathToSave, fileName);
        }
    }
}
