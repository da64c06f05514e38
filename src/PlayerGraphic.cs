/*
 * Applies skins to the player model by body part. Each part has opaque renderers and overlay
 * renderers, collected once on the first skin change. SetSkin assigns a skin's opaque and alpha
 * materials to one part or to all parts. NextSkin, NextHead, NextBody and NextLegs step separate
 * indices through SkinManager, so parts can show different skins. After every change, textures
 * from the legs material are copied into the second material slot of the torso and torso overlay.
 */
using System.Collections.Generic;
using Common.Managers;
using Skins;
using UnityEngine;

public class PlayerGraphic : MonoBehaviour
{
	/// <summary>
	/// These values are the dictionary keys, and SetSkin(Skin) walks over all of them.
	/// </summary>
	public enum BodyPart
	{
		Head = 0,
		Torso = 1,
		Legs = 2
	}


	public Skin.Gender currentGender;
	public int skinIndex;

	/// <summary>
	/// Per-part indices used by NextHead, NextBody and NextLegs. NextSkin resets all three to
	/// skinIndex, but SetSkin(Skin) does not.
	/// </summary>
	private int headIndex;
	private int bodyIndex;
	private int legsIndex;

	public Transform graphicRoot;
	
	public GameObject wholeBody;
	
	public GameObject leftArm;
	public GameObject rightArm;
	public GameObject leftHand;
	public GameObject rightHand;
	
	public GameObject leftItem;
	public GameObject rightItem;
	
	public GameObject torso;
	
	public GameObject leftLeg;
	public GameObject rightLeg;
	public GameObject leftFoot;
	public GameObject rightFoot;

	public GameObject head;
	public GameObject headOverlay;

	public GameObject leftArmOverlay;
	public GameObject rightArmOverlay;
	public GameObject leftHandOverlay;
	public GameObject rightHandOverlay;

	public GameObject torsoOverlay;

	public GameObject leftLegOverlay;
	public GameObject rightLegOverlay;
	public GameObject leftFootOverlay;
	public GameObject rightFootOverlay;

	public GameObject toolRightParent;
	public GameObject toolLeftParent;

	/// <summary>
	/// Keyed by body part. Opaque lists get a skin's opaque material and alpha lists get its alpha
	/// material. Both stay null until SetRenderers runs.
	/// </summary>
	private Dictionary<BodyPart, List<Renderer>> opaqueRenderers;
	private Dictionary<BodyPart, List<Renderer>> alphaRenderers;
	/// <summary>
	/// Cached apart from the lists for the texture copy at the end of SetSkin. legsRenderer is the
	/// left leg's opaque renderer.
	/// </summary>
	private Renderer torsoRenderer;
	private Renderer torsoOverlayRenderer;
	private Renderer legsRenderer;
	private bool renderersSet = false;

	/// <summary>
	/// Hands and feet are optional. Only the left object is checked, and the right one is expected
	/// whenever the left one exists. Head gets only the head renderer in each dictionary.
	/// </summary>
	private void SetRenderers()
	{
		opaqueRenderers = new Dictionary<BodyPart, List<Renderer>>();
		opaqueRenderers.Add(BodyPart.Head, new List<Renderer>{head.GetComponent<Renderer>()});
		opaqueRenderers.Add(BodyPart.Torso,
			new List<Renderer>
			{
				leftArm.GetComponent<Renderer>(), rightArm.GetComponent<Renderer>(), torso.GetComponent<Renderer>()
			});

		if (leftHand)
		{
			opaqueRenderers[BodyPart.Torso].AddRange(new List<Renderer>()
				{leftHand.GetComponent<Renderer>(), rightHand.GetComponent<Renderer>()});
		}

		torsoRenderer = torso.GetComponent<Renderer>();
		opaqueRenderers.Add(BodyPart.Legs,
			new List<Renderer>{leftLeg.GetComponent<Renderer>(), rightLeg.GetComponent<Renderer>()});

		if (leftFoot)
		{
			opaqueRenderers[BodyPart.Legs].AddRange(new List<Renderer>()
				{leftFoot.GetComponent<Renderer>(), rightFoot.GetComponent<Renderer>()});
		}

		alphaRenderers = new Dictionary<BodyPart, List<Renderer>>();
		alphaRenderers.Add(BodyPart.Head, new List<Renderer>{headOverlay.GetComponent<Renderer>()});
		alphaRenderers.Add(BodyPart.Torso,
			new List<Renderer>
			{
				leftArmOverlay.GetComponent<Renderer>(), rightArmOverlay.GetComponent<Renderer>(), torsoOverlay.GetComponent<Renderer>()
			});
		
		if (leftHandOverlay)
		{
			alphaRenderers[BodyPart.Torso].AddRange(new List<Renderer>()
				{leftHandOverlay.GetComponent<Renderer>(), rightHandOverlay.GetComponent<Renderer>()});
		}

		torsoOverlayRenderer = torsoOverlay.GetComponent<Renderer>();
		legsRenderer = leftLeg.GetComponent<Renderer>();
		alphaRenderers.Add(BodyPart.Legs,
			new List<Renderer>{leftLegOverlay.GetComponent<Renderer>(), rightLegOverlay.GetComponent<Renderer>()});
		
		if (leftFootOverlay)
		{
			alphaRenderers[BodyPart.Legs].AddRange(new List<Renderer>()
				{leftFootOverlay.GetComponent<Renderer>(), rightFootOverlay.GetComponent<Renderer>()});
		}

		renderersSet = true;
	}

	/// <summary>
	/// Records skinIndex and applies the same skin to every part in enum order.
	/// </summary>
	public void SetSkin(Skin skin)
	{
		if (!renderersSet)
		{
			SetRenderers();
		}

		skinIndex = skin.index;
		foreach (var bodyPart in System.Enum.GetValues(typeof(BodyPart)))
		{
			SetSkin(skin, (BodyPart) bodyPart);
		}
	}

	public void SetSkin(int index)
	{
		var skinManager = Manager.Get<SkinManager>();
		// index is passed by reference. Whatever value the manager leaves in it is lost here,
		// because only the skin is used.
		SetSkin(skinManager.GetSkinByIndex(ref index));
	}

	public void SetSkin(Skin skin, BodyPart bodyPart)
	{
		if (!renderersSet)
		{
			SetRenderers();
		}

		// The gender comes from whichever skin was applied last. With mixed parts, it follows the
		// most recently changed part.
		currentGender = skin.gender;

		if (opaqueRenderers.ContainsKey(bodyPart))
		{
			foreach (var rend in opaqueRenderers[bodyPart])
			{
				rend.material = skin.opaqueMaterial;
			}
		}

		if (alphaRenderers.ContainsKey(bodyPart))
		{
			foreach (var rend in alphaRenderers[bodyPart])
			{
				rend.material = skin.alphaMaterial;
			}
		}

		// This runs after every part change, even head only. The legs material's _MainTex and
		// _BRDF textures are set on material slot 1 of the torso and torso overlay renderers, so
		// both need at least two materials.
		Material[] overlayMaterials = torsoOverlayRenderer.materials;
		overlayMaterials[1] = legsRenderer.material;
		torsoOverlayRenderer.materials = overlayMaterials;
		torsoOverlayRenderer.materials[1].SetTexture("_MainTex", legsRenderer.material.GetTexture("_MainTex"));
		torsoOverlayRenderer.materials[1].SetTexture("_BRDF", legsRenderer.material.GetTexture("_BRDF"));
		Material[] torsoMaterials = torsoRenderer.materials;
		torsoMaterials[1] = legsRenderer.material;
		torsoRenderer.materials = torsoMaterials;
		torsoRenderer.materials[1].SetTexture("_MainTex", legsRenderer.material.GetTexture("_MainTex"));
		torsoRenderer.materials[1].SetTexture("_BRDF", legsRenderer.material.GetTexture("_BRDF"));
	}

	/// <summary>
	/// Also syncs the three part indices, so later per-part stepping continues from the whole
	/// skin's index.
	/// </summary>
	public void NextSkin()
	{
		skinIndex += 1;
		headIndex = skinIndex;
		bodyIndex = skinIndex;
		legsIndex = skinIndex;
		var skinManager = Manager.Get<SkinManager>();
		SetSkin(skinManager.GetSkinByIndex(ref skinIndex));
	}
	 
	public void NextHead()
	{
		headIndex += 1;
		var skinManager = Manager.Get<SkinManager>();
		SetSkin(skinManager.GetSkinByIndex(ref headIndex), BodyPart.Head);
	}

	public void NextBody()
	{
		bodyIndex += 1;
		var skinManager = Manager.Get<SkinManager>();
		SetSkin(skinManager.GetSkinByIndex(ref bodyIndex), BodyPart.Torso);
	}

	public void NextLegs()
	{
		legsIndex += 1;
		var skinManager = Manager.Get<SkinManager>();
		SetSkin(skinManager.GetSkinByIndex(ref legsIndex), BodyPart.Legs);
	}

	/// <summary>
	/// Reads the left leg's material, so after NextHead or NextBody it may differ from the head or
	/// torso skin.
	/// </summary>
	public Texture GetCurrentTexture()
	{
		return legsRenderer.material.mainTexture;
	}

	/// <summary>
	/// Returns the first renderer's material: head for Head, the left arm for Torso and the left
	/// leg for Legs. This needs a SetSkin call first, or the dictionary is null.
	/// </summary>
	public Material GetMaterial(BodyPart part)
	{
		return opaqueRenderers[part][0].material;
	}

	public Material GetAlphaMaterial(BodyPart part)
	{
		return alphaRenderers[part][0].material;
	}
}
