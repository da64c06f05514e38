/*
 * Holds animator and glow image references and can destroy its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpBar : MonoBehaviour 
{

	public Animator			animator;
	public Image			glowStrip;

	public float time = 2f;

	public void DestroyMe()
	{
		DestroyUtil.DestroyIfNotNull(gameObject);
	}
	
}
