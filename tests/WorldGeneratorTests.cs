/*
 * Exercises the sector generator on a headless game host. Creator starts a fresh host on a new
 * data folder, finds the SectorCreator object and sets its map size and biome spacing. Preview
 * renders the map into the object's sprite and reads the pixels back, and Generate calls the
 * private GenerateSector to get the sector graph itself. The tests use these to compare maps
 * across seeds, run each points generator with a land assigner, walk the links between polygons,
 * edges and corners, round-trip a saved asset, and drive the random-number determinism checks and
 * the asset reader object.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using WorldGenerator;
using Xunit;

public class WorldGeneratorTests
{
    private static SectorCreatorBehaviour Creator(int size = 256)
    {
        // The host is not kept: the test only needs the scene objects its construction creates,
        // which are then found by name.
        new GameHost(TestWorld.NewData(), true, TextWriter.Null);
        SectorCreatorBehaviour creator = GameHost.Find("SectorCreator", false).GetComponent<SectorCreatorBehaviour>();
        creator.width = creator.height = size;
        creator.howManyBiomes = 120;
        creator.minDistanceBetweenBiomes = 8;
        return creator;
    }

    private static Color[] Preview(SectorCreatorBehaviour creator)
    {
        creator.GeneratePreview();
        // Reading the sprite's texture compares the drawn map, not the generator's internal data.
        return creator.GetComponent<SpriteRenderer>().sprite.texture.GetPixels();
    }

    private static Sector Generate(SectorCreatorBehaviour creator)
    {
        // GenerateSector is non-public, so it is reached by reflection and its object result is
        // cast; if the method is renamed, GetMethod returns null and the call throws.
        return (Sector)typeof(SectorCreatorBehaviour)
            .GetMethod("GenerateSector", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(creator, null);
    }

    [Fact]
    public void TheSameSeedsGiveTheSameMapAndOtherSeedsAnother()
    {
        SectorCreatorBehaviour creator = Creator();
        Color[] first = Preview(creator);
        // Two previews with unchanged seeds must give identical pixels, so generation cannot
        // depend on leftovers from an earlier run.
        Assert.Equal(first, Preview(creator));

        // Changing only the land seed, by one, must already change the map.
        creator.landSeed++;
        Assert.NotEqual(first, Preview(creator));
    }

    [Theory]
    [InlineData(SectorCreatorBehaviour.PointsGeneratorType.GRID, SectorCreatorBehaviour.LandAssignerType.SINE_WAVES)]
    [InlineData(SectorCreatorBehaviour.PointsGeneratorType.HEX, SectorCreatorBehaviour.LandAssignerType.NOISE_WAVES)]
    [InlineData(SectorCreatorBehaviour.PointsGeneratorType.HALTON, SectorCreatorBehaviour.LandAssignerType.NOISE_WAVES)]
    [InlineData(SectorCreatorBehaviour.PointsGeneratorType.RANDOM, SectorCreatorBehaviour.LandAssignerType.SINE_WAVES)]
    public void EveryPointsGeneratorAndLandAssignerMakesAnIslandInTheOcean(
        SectorCreatorBehaviour.PointsGeneratorType points, SectorCreatorBehaviour.LandAssignerType land)
    {
        SectorCreatorBehaviour creator = Creator();
        creator.pointsGeneratorType = points;
        creator.landAssignerType = land;
        creator.xCells = creator.yCells = 20;
        Sector sector = Generate(creator);

        Assert.Contains(sector.polygons, p => p.land);
        // Polygons with a border corner lie on the map's edge, and at least one of them must be
        // water.
        Assert.Contains(sector.polygons.Where(p => p.corners.Any(c => c.border)), p => !p.land);
        // More than three distinct colours means the preview shows more than just water and land.
        Assert.True(Preview(creator).Distinct().Count() > 3);
    }

    [Fact]
    public void TheGraphLinksBackAndRiversRunDownslope()
    {
        Sector sector = Generate(Creator());

        foreach (Polygon polygon in sector.polygons)
        {
            // Every link must hold in both directions: corner to polygon, edge to polygon, and
            // neighbour to neighbour.
            Assert.All(polygon.corners, c => Assert.Contains(polygon, c.touchingPolygons));
            Assert.All(polygon.edges, e => Assert.True(e.polygon1 == polygon || e.polygon2 == polygon));
            Assert.All(polygon.neighbors, n => Assert.Contains(polygon, n.neighbors));
        }
        foreach (Edge edge in sector.edges)
        {
            // Both end corners of each edge must list the edge's first polygon; the second polygon
            // is not checked.
            Assert.Contains(edge.polygon1, edge.corner1.touchingPolygons);
            Assert.Contains(edge.polygon1, edge.corner2.touchingPolygons);
        }
        Assert.All(sector.corners.Where(c => c.type == CornerType.OCEAN), c => Assert.All(c.touchingPolygons, p => Assert.False(p.land)));
        Assert.All(sector.corners.Where(c => c.type == CornerType.LAND), c => Assert.All(c.touchingPolygons, p => Assert.True(p.land)));
        Edge[] rivers = sector.edges.Where(e => e.type == EdgeType.RIVER).ToArray();
        Assert.NotEmpty(rivers);
        // One river edge may fail the check. For example, with 10 river edges, at least 9 must
        // join a corner to its downslope corner.
        Assert.True(rivers.Count(e => e.corner1.downslope == e.corner2 || e.corner2.downslope == e.corner1) >= rivers.Length - 1);
        // A corner's downslope, where set, must have the lowest elevation among its neighbours;
        // since elevations are compared, a tie with another neighbour also passes.
        Assert.All(sector.corners.Where(c => c.downslope != null), c => Assert.Equal(c.neighbors.Min(n => n.elevation), c.downslope.elevation));
    }

    [Fact]
    public void TheSavedAssetLoadsBackAsGenerated()
    {
        SectorCreatorBehaviour creator = Creator();
        // The asset is written to a fresh temporary folder and loaded back under the same name.
        creator.pathToSave = TestWorld.NewData();
        creator.fileName = "Saved";
        creator.Save();
        SectorAsset asset = SectorAssetFiles.Load(creator.pathToSave, "Saved");

        // The render mode selects what the preview draws: the height map is compared with
        // heightmaps[0] and the world view with biomesTextures[0].
        creator.renderMode = SectorDrawer.RenderMode.HEIGHT_MAP;
        Assert.Equal(Preview(creator), asset.heightmaps[0].GetPixels());
        creator.renderMode = SectorDrawer.RenderMode.WORLD;
        Assert.Equal(Preview(creator), asset.biomesTextures[0].GetPixels());
        // The saved sector holds as many polygons as the generated sector has land polygons.
        Assert.Equal(Generate(creator).polygons.Count(p => p.land), asset.sector.polygons.Count);
        Assert.Equal(creator.detailsSeed, asset.detailsSeed);
    }

    /// <summary>
    /// Restart does nothing, so after a restart the generator continues its sequence instead of
    /// repeating it, and a determinism check run on it must fail.
    /// </summary>
    private class NonRepeatingGenerator : RandomNumbers.RandomNumbersGenerator
    {
        private readonly System.Random random;

        public NonRepeatingGenerator(int seed) : base(seed) { random = new System.Random(seed); }
        public override float NextFloat() { return (float)random.NextDouble(); }
        public override float Range(float min, float max) { return min + NextFloat() * (max - min); }
        public override int Range(int min, int max) { return random.Next(min, max); }
        public override void Restart() { }
    }

    [Fact]
    public void TheDeterminismChecksPassAndFailOnAGeneratorThatDoesNotRepeat()
    {
        new GameHost(TestWorld.NewData(), true, TextWriter.Null);
        RandomNumbersTests checks = GameHost.Find("RandomNumbersTests", false).GetComponent<RandomNumbersTests>();
        checks.TestRandomsDeterminity();
        checks.TestNoisesDeterminity();

        // The check is private and generic; MakeGenericMethod binds it to the non-repeating
        // generator before it is invoked.
        MethodInfo check = typeof(RandomNumbersTests).GetMethod("TestRandomDeterminity", BindingFlags.NonPublic | BindingFlags.Instance)
            .MakeGenericMethod(typeof(NonRepeatingGenerator));
        // Invoke wraps whatever the check throws in a TargetInvocationException, so the message is
        // read from InnerException.
        TargetInvocationException failure = Assert.Throws<TargetInvocationException>(() => check.Invoke(checks, new object[] { "broken", 2, 2, 3 }));
        Assert.Contains("didn't repeat", failure.InnerException.Message);
    }

    [Fact]
    public void TestReadSectorAssetShowsTheBlockOfTheAsset()
    {
        GameHost host = new GameHost(TestWorld.NewData(), true, TextWriter.Null);
        // One frame lets the reader object build the sprite it shows.
        host.Frames(1);
        Texture2D shown = GameHost.Find("TestReadSectorAsset", false).GetComponent<SpriteRenderer>().sprite.texture;
        TestReadSectorAsset reader = GameHost.Find("TestReadSectorAsset", false).GetComponent<TestReadSectorAsset>();

        // The shown texture is twice the block width, and its pixel at column w, row 0 must equal
        // the asset's biome pixel at (x, y).
        Assert.Equal(2 * reader.w, shown.width);
        Assert.Equal(reader.asset.biomesTextures[0].GetPixel(reader.x, reader.y), shown.GetPixel(reader.w, 0));
    }
}
