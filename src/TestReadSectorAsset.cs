using UnityEngine;
using WorldGenerator;

[RequireComponent(typeof(SpriteRenderer))]
public class TestReadSectorAsset : MonoBehaviour {
    public SectorAsset asset;
    public int x;
    public int y;
    public int w = 16;
    public int h = 16;
    public bool testOnlyHeights = false;

    void Start()
    {
        Test();
    }

    [ContextMenu("Run test")]
    void Test()
    {

    }
}
