/*
 * Caches one shared random generator and one noise provider per seed in a lazily created
 * singleton, so every caller asking for the same seed gets the same instance and advances its
 * state.
 */
using System;
using System.Collections.Generic;
using Common.Utils;
using RandomNumbers;

public class RNG
{
    private static RNG instance;

    public Dictionary<int, RandomNumbersGenerator> numberGenerators = new Dictionary<int, RandomNumbersGenerator>();
    public Dictionary<int, NoiseProvider> noiseProviders = new Dictionary<int, NoiseProvider>();

    public static RandomNumbersGenerator GetRandom(int seed)
    {
        return GetRandom<DeterministicRNGGenerator>(seed);
    }

    /// <summary>
    /// The type parameter only matters on the first request for a seed; later calls return the
    /// cached object whatever T is. T needs a public constructor taking the int seed.
    /// </summary>
    public static RandomNumbersGenerator GetRandom<T>(int seed) where T : RandomNumbersGenerator
    {
        if (!GetInstance().numberGenerators.TryGetValue(seed, out var generator))
        {
            generator = Activator.CreateInstance(typeof(T), seed) as RandomNumbersGenerator;
            GetInstance().numberGenerators.Add(seed, generator);
        }

        return generator;
    }

    public static NoiseProvider GetNoise(int seed)
    {
        return GetNoise<SimplexProvider>(seed);
    }

    public static NoiseProvider GetNoise<T>(int seed) where T : NoiseProvider
    {
        if (!GetInstance().noiseProviders.TryGetValue(seed, out var noiseProvider))
        {
            noiseProvider = Activator.CreateInstance(typeof(T), seed) as NoiseProvider;
            GetInstance().noiseProviders.Add(seed, noiseProvider);
        }

        return noiseProvider;
    }

    private static RNG GetInstance()
    {
        if (instance == null) instance = new RNG();
        return instance;
    }
}
