/*
 * For spawning objects, upgrading places the placeable's current world representation using the
 * old structure's placement data. In every case the old structure is then removed from the
 * generator of the chunk containing this transform, whose index must be a key in
 * chunkIndexToChunk.
 */
using UnityEngine;
using WorldGenerator;

public class IngamePlaceableStructure : IngamePlaceable
{
	public override void OnUpgrade()
	{
		var basicStructure = GetComponent<BasicStructure>();
        var data = basicStructure.runtimeData;
        int chunkSize = WorldSupervisor.instance.worldConfig.sizeOfChunk;
        ChunkIndex index = ChunkIndex.GetFromPosition(transform.position, chunkSize);

        if (isSpawningObject)
        {
            placeable.GetCurrentWorldRep().Place(index,data.placePosition, data.positionOffset,
                data.yRot, data.biom, data.scale, data.shouldSave, data.owner, data.ingamePlaceableName);
        }
        WorldSupervisor.instance.chunkCreator.chunkIndexToChunk[index].structureGenerator.RemoveStructure(data);
	}
}
