/*
 * Context-menu tests for the RandomNumbers noise providers and generator. A timing run logs min,
 * max and average ticks over repeated 512 by 512 grids. Determinism checks create providers from
 * random seeds, sample a fixed sequence, call Restart, and throw if any later pass differs from
 * the first.
 */
using UnityEngine;

public class RandomNumbersTests : MonoBehaviour
{

	[ContextMenu("Test Noises Speed")]
	public void TestNoisesSpeed()
	{
		RandomNumbers.NoiseProvider perlin = RNG.GetNoise<RandomNumbers.PerlinProvider>(1);
		RandomNumbers.NoiseProvider simplex = RNG.GetNoise<RandomNumbers.SimplexProvider>(2);

		TestNoiseSpeed("Perlin", perlin, 10);
		TestNoiseSpeed("Simplex", simplex, 10);
	}

	void TestNoiseSpeed(string name, RandomNumbers.NoiseProvider noise, int tries)
	{
		long min = long.MaxValue, max = long.MinValue, total = 0;

		for (int i = 0; i < tries; ++i)
		{
			var date = System.DateTime.Now;
			// Each try makes 512 × 512 = 262,144 Evaluate calls.
			for (float x = 0; x < 512; ++x)
				for (float y = 0; y < 512; ++y)
				{
					noise.Evaluate(x, y);
				}

			long ticks = date.GetTicksSince();
			total += ticks;
			max = ticks > max ? ticks : max;
			min = ticks < min ? ticks : min;
		}

		// Integer division truncates the average.
		total /= tries;
		Debug.Log($"{name} 512x512 x {tries} min ticks: {min}");
		Debug.Log($"{name} 512x512 x {tries} max ticks: {max}");
		Debug.Log($"{name} 512x512 x {tries} avg ticks: {total}");
	}

	[ContextMenu("Test Noises Determinity")]
	public void TestNoisesDeterminity()
	{
		TestNoiseDeterminity<RandomNumbers.PerlinProvider>("Perlin", 50, 50, 50);
		TestNoiseDeterminity<RandomNumbers.SimplexProvider>("Simplex", 50, 50, 50);
	}
	/// <summary>
	/// T needs a public constructor taking one int, since Activator.CreateInstance passes the seed
	/// as its only argument.
	/// </summary>
	void TestNoiseDeterminity<T>(string name, int seeds, int restarts, int numbers) where T : RandomNumbers.NoiseProvider
	{
		float[] results = new float[numbers];
		for (int seed = 0; seed < seeds; ++seed)
		{
			// The upper bound of the int Range overload is exclusive, so int.MaxValue itself is
			// never a seed.
			int newSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
			RandomNumbers.NoiseProvider provider = System.Activator.CreateInstance(typeof(T), newSeed) as RandomNumbers.NoiseProvider;
			for (int r = 0; r < restarts; ++r)
			{
				for (int n = 0; n < numbers; ++n)
				{
					// The y coordinate is the hash of n's string form; it only has to stay the
					// same within this call, since every pass runs in it.
					float result = provider.Evaluate(n, n.ToString().GetHashCode());
					// Pass 0 records the values and later passes compare exact floats; results
					// carries over between seeds, but pass 0 overwrites each entry before any
					// comparison.
					if (r != 0 && result != results[n])
						throw new System.Exception($"After restart, provider didn't repeat it's results! s {seed} r {r} x {n} value {result} vs value {results[n]}");
					results[n] = result;
				}
				// Every later pass depends on Restart returning the provider to its seeded state.
				provider.Restart();
			}
		}

		UnityEngine.Debug.Log("Test passed!");
	}

	[ContextMenu("Test Randoms Determinity")]
	public void TestRandomsDeterminity()
	{
		TestRandomDeterminity<RandomNumbers.DeterministicRNGGenerator>("DeterministincRNG", 5, 5, 5);
	}

	void TestRandomDeterminity<T>(string name, int seeds, int restarts, int numbers) where T : RandomNumbers.RandomNumbersGenerator
	{
		float[] results = new float[numbers];
		for (int seed = 0; seed < seeds; ++seed)
		{
			int newSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
			RandomNumbers.RandomNumbersGenerator provider = System.Activator.CreateInstance(typeof(T), newSeed) as RandomNumbers.RandomNumbersGenerator;
			for (int r = 0; r < restarts; ++r)
			{
				for (int n = 0; n < numbers; ++n)
				{
					// Same pattern with NextFloat: after each Restart, the sequence of five values
					// must repeat exactly.
					float result = provider.NextFloat();
					if (r != 0 && result != results[n])
						throw new System.Exception($"After restart, provider didn't repeat it's results! s {seed} r {r} x {n} value {result} vs value {results[n]}");
					results[n] = result;
				}
				provider.Restart();
			}
		}

		UnityEngine.Debug.Log("Test passed!");
	}
}
