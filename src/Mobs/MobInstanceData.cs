/*
 * Serializable record of one placed mob, saved through JsonUtility in MobDataKeeper's chunk files.
 * The place position lives in a serialized private field behind a property because JsonUtility
 * stores fields, not properties. ProvideInfo looks up the matching MobInfo by prefabID through the
 * global supervisor.
 */
using System;
using UnityEngine;
using WorldGenerator;

namespace Mobs
{
	[Serializable]
	public class MobInstanceData
	{
		public string prefabID;
		[SerializeField] private Vector2 _placePosition;
		public PixelColorsProvider.PixelType biom;
		public Vector3 positionOffset;
		public float yRot;

		public float yPosition = -3000;

		public MobInstanceData(string name, Vector2 placePosition, Vector3 positionOffset, float yRot, 	PixelColorsProvider.PixelType biom)
		{
			this.prefabID = name;
			this.placePosition = placePosition;
			this.positionOffset = positionOffset;
			this.yRot = yRot;
			this.biom = biom;
		}

		public Vector2 placePosition
		{
			get
			{
					return _placePosition;
			}
			set { _placePosition = value; }
		}

		public MobInfo ProvideInfo()
		{
			return WorldSupervisor.instance.mobSupervisor.GetInfoByName(prefabID);
		}
	}
}
