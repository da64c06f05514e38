/*
 * Builds a construction site sized to the footprint of the spawned placeable's current world
 * representation. It sets a box collider and scales the ground object to that size. It places four
 * corner posts joined by a closed tape loop at half post height, and fits the dust emitter's shape
 * and rate to the footprint. It then spawns a warning sign plus random decorations, whose
 * footprints are laid out by RectRandomizer and then settled onto terrain by a downward raycast.
 * SpawningStructure runs SetSize once, on the first Place that has a placeable.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConstructionSiteSpawningStructure : SpawningStructure
{
	public GameObject	      groundObject;
	public ParticleSystem     particles;
	public List<GameObject>   possibleDecorations;
	public int                numberOfDecorations = 3;
	public GameObject         cornerObject;
	public GameObject warningSignObject;
	public LineRenderer tapeRenderer;

	public override void SetSize()
	{
		Vector3 size = runtimeData.spawnedPlaceable.GetCurrentWorldRep().GetSize();

		BoxCollider boxCollider = gameObject.GetOrAddComponent<BoxCollider>();
		boxCollider.size = size;

		groundObject.transform.localScale = boxCollider.size;

		// Corners run (-x,+z), (-x,-z), (+x,-z), (+x,+z) at local height 0; for a 4×2 footprint
		// that is (-2,0,1), (-2,0,-1), (2,0,-1), (2,0,1).
		List<Vector3> cornerLocalPositions = new List<Vector3>()
		{
			new Vector3(-boxCollider.size.x / 2, 0, boxCollider.size.z / 2),
			new Vector3(-boxCollider.size.x / 2, 0, -boxCollider.size.z / 2),
			new Vector3(boxCollider.size.x / 2, 0, -boxCollider.size.z / 2),
			new Vector3(boxCollider.size.x / 2, 0, boxCollider.size.z / 2)
		};
		
		float cornerHeight = Common.Utils.RenderersBounds.MaximumBounds(cornerObject).size.y / 2;
		for (int i = 0; i < cornerLocalPositions.Count; i++ )
		{
			GameObject cornerObj = Instantiate(cornerObject, transform);
			cornerObj.transform.localPosition = cornerLocalPositions[i];

			tapeRenderer.SetPosition(i, cornerLocalPositions[i] + Vector3.up * cornerHeight);
		}
		// Index 4 repeats index 0 to close the tape loop, so the line renderer needs at least five
		// positions set up in advance.
		tapeRenderer.SetPosition(cornerLocalPositions.Count, tapeRenderer.GetPosition(0));


		ParticleSystem.ShapeModule shape = particles.shape;
		// The footprint's x and z go into the shape box's x and y, with a depth of 1.
		shape.box = new Vector3(boxCollider.size.x, boxCollider.size.z, 1);

		particles.emissionRate = boxCollider.size.BiggestAxis();

		SpawnDecorations(boxCollider.size);
	}

	private void SpawnDecorations(Vector3 boxSize)
	{
		// The layout area spans half the footprint on each axis from the origin, and the returned
		// rect positions are used directly as local x and z.
		Rect availableRect = new Rect(0, 0, boxSize.x / 2, boxSize.z / 2);

		List<IndexedRect> sizeRects = new List<IndexedRect>();
		List<GameObject> usedObjects = new List<GameObject>();

		usedObjects.Add(warningSignObject);
		Vector3 warningSize = Common.Utils.RenderersBounds.MaximumBounds(warningSignObject).size;
		// The warning sign is always index 0 and reserves twice its footprint on each axis.
		sizeRects.Add(new IndexedRect(0, new Rect(0, 0, warningSize.x * 2, warningSize.z * 2)));

		// Index i matches the object's slot in usedObjects, so rect.index maps back to the prefab
		// when spawning.
		for (int i = 1; i <= numberOfDecorations; i++)
		{
			GameObject obj	  = possibleDecorations.GetRandomItem();
			int		   counter = 0;
			int		   max     = 3;
			// Up to three rerolls avoid a repeat; after that, a duplicate is accepted.
			while (usedObjects.Contains(obj) && counter < max)
			{
				obj = possibleDecorations.GetRandomItem();
				counter++;
			}
			usedObjects.Add(obj);
			Vector3 size = Common.Utils.RenderersBounds.MaximumBounds(obj).size;
			// A 10% margin on each axis keeps neighbouring decorations apart.
			sizeRects.Add(new IndexedRect(i, new Rect(0, 0, size.x * 1.1f, size.z * 1.1f)));
		}
		
		List<IndexedRect> sizedRects = RectRandomizer.RandomizeRectPositions(availableRect, sizeRects);
		
		
		foreach (IndexedRect rect in sizedRects)
		{
			if (!rect.toRemove)
			{
				GameObject decoration = Instantiate(usedObjects[rect.index], transform);
				decoration.transform.localPosition = new Vector3(rect.rect.position.x, 0, rect.rect.position.y);
				RaycastHit hit;
				// The ray starts one box height above the decoration and spans twice that height
				// on terrain layers; on a hit it snaps to the hit height and tilts to the surface
				// normal, and on a miss it stays at local height 0.
				if (Physics.Raycast(decoration.transform.position + Vector3.up * boxSize.y, Vector3.down, out hit, boxSize.y * 2, LayerConst.GetTerrainLayerMask()))
				{
					decoration.transform.position = new Vector3(decoration.transform.position.x, hit.point.y, decoration.transform.position.z);
					decoration.transform.rotation = Quaternion.FromToRotation(decoration.transform.up, hit.normal) * decoration.transform.rotation;
				}
			}
		}
	}
}
