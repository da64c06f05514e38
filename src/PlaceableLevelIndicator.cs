/*
 * Shows a level as stars: each star's first child is its filled state, switched on or off by
 * SetLevel, while SetMaxLevel hides stars beyond the maximum.
 */
using UnityEngine;

public class PlaceableLevelIndicator : MonoBehaviour
{
	public GameObject[] stars = new GameObject[5];
	private GameObject[] fullStars;
	private bool setFullStars = false;

	/// <summary>
	/// Caches the first children once; every star needs at least one child, since GetChild(0)
	/// throws otherwise.
	/// </summary>
	private void GetFullStars()
	{
		if (setFullStars)
			return;

		fullStars = new GameObject[stars.Length];

		for (int i = 0; i < stars.Length; ++i)
		{
			fullStars[i] = stars[i].transform.GetChild(0).gameObject;
		}

		setFullStars = true;
	}

	public void SetLevel(int level)
	{
		GetFullStars();

		level--;

		for (int i = 0; i < fullStars.Length; ++i)
		{
			// After the decrement, level 3 fills stars 0 to 2, and level 0 or less fills none.
			if (i <= level)
			{
				fullStars[i].SetActive(true);
			}
			else
			{
				fullStars[i].SetActive(false);
			}
		}
	}

	public void SetMaxLevel(int maxLevel)
	{
		for (int i = 0; i < stars.Length; ++i)
		{
			// Stars are only ever hidden here, so a larger maxLevel later does not bring them
			// back.
			if (i + 1 > maxLevel)
			{
				stars[i].SetActive(false);
			}
		}
	}
}
