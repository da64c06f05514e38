/*
 * Tests chunk terrain work. A mesh job that finishes for data a LOD change already replaced must
 * not overwrite the newer mesh. Downsampling of heights and colours must keep corners and order. A
 * structure part hidden past its last LOD mesh must show again closer. A grid mesh must record the
 * lowest vertex height per colour. Field reads private Chunk fields by reflection, so the test can
 * watch the chunk's mesh state between steps.
 */
using System.Linq;
using System.Reflection;
using System.Threading;
using Host;
using UnityEngine;
using Xunit;

public class ChunkTests
{
    /// <summary>
    /// The name must match a private instance field of Chunk exactly; otherwise GetField returns
    /// null and the GetValue call throws.
    /// </summary>
    private static object Field(Chunk chunk, string name)
    {
        return typeof(Chunk).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chunk);
    }

    [Fact]
    public void AMeshBuiltFromDataThatALodChangeReplacedIsNotShown()
    {
        GameHost host = TestWorld.Enter(TestWorld.NewData());
        TestWorld.WaitForMeshes(host, 1, 30);
        Chunk chunk = Object.FindObjectsOfType<Chunk>().First(c => c.currentLodNumber == 0);
        chunk.ChangeLod(5, false);
        // Waits up to ten seconds of real time for the LOD 5 data to be ready to mesh, then keeps
        // that data, its LOD info and its mesh info so they can be replayed after LOD 0 is back.
        Assert.True(SpinWait.SpinUntil(() => (bool)Field(chunk, "shouldCreateMesh"), 10000));
        object staleData = Field(chunk, "data"), staleLod = Field(chunk, "lodInfo"), staleMesh = Field(chunk, "meshInfo");
        chunk.ChangeLod(0, false);
        Assert.True(SpinWait.SpinUntil(() => Field(chunk, "meshInfo") != staleMesh, 10000));
        int vertices = ((MeshInformation)Field(chunk, "meshInfo")).vertices.Count;

        // The job of the replaced data finishes late, as a worker thread may.
        typeof(Chunk).GetMethod("GenerateMeshInstant", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(chunk, new[] { staleData, staleLod });
        host.Frames(1);
        Assert.Equal(vertices, chunk.GetComponent<MeshFilter>().mesh.vertexCount);
    }

    [Fact]
    public void DownsamplingToASizeTheSideDoesNotDivideKeepsTheCornersAndStaysInside()
    {
        float[,] heights = new float[100, 100];
        Color[] colors = new Color[100 * 100];
        for (int i = 0; i < 100; i++)
        {
            for (int j = 0; j < 100; j++)
            {
                // Each height is i * 1000 + j, so row and column can be read back from a value:
                // 99099 is row 99, column 99.
                heights[i, j] = i * 1000 + j;
                colors[i * 100 + j] = new Color(i / 100f, j / 100f, 0f);
            }
        }

        float[,] smallHeights = ChunkData.GetSmallerData(30, heights);
        Assert.Equal(0f, smallHeights[0, 0]);
        Assert.Equal(99099f, smallHeights[29, 29]);
        // Heights along row 5 must strictly increase, so the 30 samples taken from a side of 100
        // stay in order without repeating a column.
        Assert.All(Enumerable.Range(1, 29), j => Assert.True(smallHeights[5, j] > smallHeights[5, j - 1]));

        Color[,] smallColors = ChunkData.GetSmallerDataFlat(30, colors);
        // The colour grid comes back flipped on its first axis: flat index 0 lands at [29, 0] and
        // the last entry, 99 * 100 + 99, lands at [0, 29].
        Assert.Equal(colors[0], smallColors[29, 0]);
        Assert.Equal(colors[99 * 100 + 99], smallColors[0, 29]);
    }

    [Fact]
    public void AStructurePartHiddenPastItsLastLodShowsAgainCloser()
    {
        EngineLoop.Reset();
        GameObject part = new GameObject("part", typeof(MeshFilter));
        LodMeshChanger changer = part.AddComponent<LodMeshChanger>();
        changer.lodMeshes = new[] { new Mesh(), new Mesh() };
        changer.hideIfNoLod = true;

        // LOD 3 is past the two meshes at indexes 0 and 1, and hideIfNoLod is set, so the object
        // goes inactive; LOD 1 reactivates it and puts lodMeshes[1] on the MeshFilter.
        changer.ChangeLod(3);
        Assert.False(part.activeSelf);
        changer.ChangeLod(1);
        Assert.True(part.activeSelf);
        Assert.Same(changer.lodMeshes[1], part.GetComponent<MeshFilter>().mesh);
    }

    [Fact]
    public void AMeshKeepsTheLowestHeightOfEachColour()
    {
        EngineLoop.Reset();
        float[,] heights = new float[4, 4];
        Color[,] colors = new Color[4, 4];
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                // Heights i + j run from 0 to 6 over the 4 by 4 grid, and every cell is green, so
                // the green entry of minVertices must equal the lowest vertex y.
                heights[i, j] = i + j;
                colors[i, j] = Color.green;
            }
        }

        MeshInformation mesh = new GameObject("mesh").AddComponent<MeshCreator>().GetStandardGridMesh(8, heights, colors);
        Assert.Equal(mesh.vertices.Min(v => v.y), mesh.minVertices[Color.green]);
    }
}
